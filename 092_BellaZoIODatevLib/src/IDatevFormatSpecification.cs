/*
 * Describes one format type. It gives a name, a date format, the characters that separate fields,
 * decimals and thousands, and whether it can be used for import. It also holds field
 * specifications, some of them required, that are found by DatevField or by name.
 * HasFieldSpecifications tests a whole set of fields in one call.
 */
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public interface IDatevFormatSpecification : IIdObject, IPackageExecutionObject
    {
        string Name { get; }
        FormatType FormatType { get; }
        string DateFormat { get; }
        bool CanUseForImport { get; }
        int NumberOfRequiredFieldSpecifications { get; }
        char SeparatorDecimalPlaces { get; }
        char SeparatorFields { get; }
        char SeparatorThousands { get; }
        void Add(IDatevFieldSpecification datevFieldSpecification);
        IEnumerable<IDatevFieldSpecification> GetFieldSpecifications();
        IEnumerable<IDatevFieldSpecification> GetRequiredFieldSpecifications();
        IDatevFieldSpecification GetFieldSpecification(DatevField datevfield);
        IDatevFieldSpecification GetFieldSpecification(string name);
        bool HasFieldSpecification(string name);
        bool HasFieldSpecification(DatevField datevField);
        bool HasFieldSpecifications(IEnumerable<DatevField> datevFields);
        /// <summary>
        /// ToString is declared here again beside ToStringLong, which is the longer text form.
        /// </summary>
        string ToString();
        string ToStringLong();
    }
}
