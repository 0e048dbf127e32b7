/*
 * Import outcome for a personal account row, adding whether the gender is known.
 */
namespace BellaZo.IO.Datev.Lib
{
    public interface IImportInformationDebitorKreditorAccount : IImportInformation
    {
        bool IsGenderKnown { get; set; }
    }
}
