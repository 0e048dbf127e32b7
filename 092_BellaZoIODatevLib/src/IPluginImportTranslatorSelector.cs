/*
 * Returns the import translator for a FormatType, typed by IIORowDatev through covariance.
 */
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginImportTranslatorSelector : IPlugin
    {
        IPluginImportTranslator<IIORowDatev> GetTranslator(FormatType formatType);
    }
}
