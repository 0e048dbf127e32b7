/*
 * Adds no members to ExportInformation and serves only as a distinct type.
 */
namespace BellaZo.IO.Datev.Lib
{
    public class ExportInformationImpersonalAccount : ExportInformation
    {
    }
}
