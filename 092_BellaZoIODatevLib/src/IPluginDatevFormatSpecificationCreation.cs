/*
 * Plugin that supplies format specifications: all of them, the one for a FormatType, or only those
 * usable for import.
 */
using MelnoFen.Kernel.Interfaces;
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginDatevFormatSpecificationCreation : IPlugin
    {
        IEnumerable<IDatevFormatSpecification> GetFormatSpecifications();
        IDatevFormatSpecification GetFormatSpecification(FormatType formatType);
        IEnumerable<IDatevFormatSpecification> GetImportableFormatSpecifications();
    }
}
