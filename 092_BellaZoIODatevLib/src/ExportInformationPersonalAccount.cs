/*
 * Extends ExportInformation with flags about how a person and a mapping were resolved for a row.
 * CanExport also blocks export when HasAmbiguousPerson is set. HasMappingToCreate tells whether
 * MappingToCreate holds a mapping.
 */
namespace BellaZo.IO.Datev.Lib
{
    public class ExportInformationPersonalAccount : ExportInformation, IExportInformationPersonalAccount
    {
        public override bool CanExport => base.CanExport && !HasAmbiguousPerson;

        public bool HasCreatedUnspecificContactRecipientType0 { get; set; }

        public bool HasAmbiguousPerson { get; set; }

        public bool HasMappingToCreate => MappingToCreate != null;

        public bool HasNonePerson { get; set; }

        public IDatevAccountMapping MappingToCreate { get; set; }

        public bool SkippedIsNotPersonalAccountFromDatevSide { get; set; }
    }
}
