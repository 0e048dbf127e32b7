/*
 * Declares a stored, user-deletable format built on an IDatevFormatSpecification. IDatevFormat
 * holds field mappings, and each mapping links one IDatevFieldSpecification to a byte Position.
 * IDatevFormatData is the format's versioned data and points back to the format through
 * DatevFormat. Mappings are looked up by DatevField, optionally bounded by a start and a maximum
 * position, or by field name.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public interface IDatevFormat : IVersionedDataObject<IDatevFormatData>, IUserDeletableObject, INumberNameDescriptionObject
    {
        IDatevFormatSpecification DatevFormatSpecification { get; }

        void Add(IDatevFormatFieldMapping datevFormatFieldMapping);
        IEnumerable<IDatevFormatFieldMapping> GetAvailableFieldMappings();
        IDatevFormatFieldMapping GetFieldMapping(DatevField datevField);
        IDatevFormatFieldMapping GetFieldMapping(DatevField datevField, byte startPosition);
        /// <summary>
        /// Positions are bytes, so start and maximum range from 0 to 255. Each GetFieldMapping
        /// overload has a GetHasFieldMapping twin that takes the same parameters.
        /// </summary>
        IDatevFormatFieldMapping GetFieldMapping(DatevField datevField, byte startPosition, byte maxPosition);
        IDatevFormatFieldMapping GetFieldMapping(string fieldName);
        bool GetHasFieldMapping(DatevField datevField);
        bool GetHasFieldMapping(DatevField datevField, byte startPosition);
        bool GetHasFieldMapping(DatevField datevField, byte startPosition, byte maxPosition);
        bool GetHasFieldMapping(string fieldName);
    }

    public interface IDatevFormatData : IUserCreatedObject, INumberNameDescriptionObject
    {
        IDatevFormat DatevFormat { get; }
    }

    public interface IDatevFormatFieldMapping : IUserDeletableObject
    {
        IDatevFormat DatevFormat { get; }
        IDatevFieldSpecification DatevFieldSpecification { get; }
        byte Position { get; }
    }
}
