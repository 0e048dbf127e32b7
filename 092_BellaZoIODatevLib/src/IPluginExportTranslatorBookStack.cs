/*
 * Export translator that takes an array of accounting circles and an ExportParameter and turns
 * them into booking export records.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginExportTranslatorBookStack : IPluginDatevBaseTranslator
    {
        System.Collections.Generic.IEnumerable<IExportInformationBookStack> Translate(AccountingCircle[] accountingCircles, ExportParameter exportParameter);
    }
}
