/*
 * Export record for a personal account. It holds flags about the person behind the account and an
 * optional account mapping to create. HasMappingToCreate is read-only beside the settable
 * MappingToCreate.
 */
namespace BellaZo.IO.Datev.Lib
{
    public interface IExportInformationPersonalAccount : IExportInformation
    {
        bool HasCreatedUnspecificContactRecipientType0 { get; set; }
        bool HasNonePerson { get; set; }
        bool HasAmbiguousPerson { get; set; }

        bool HasMappingToCreate { get; }
        IDatevAccountMapping MappingToCreate { get; set; }
        bool SkippedIsNotPersonalAccountFromDatevSide { get; set; }
    }
}
