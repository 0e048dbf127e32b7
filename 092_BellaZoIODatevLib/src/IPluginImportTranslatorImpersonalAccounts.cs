namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Translator of the rows of a file of impersonal accounts (account labels).
    /// </summary>
    public interface IPluginImportTranslatorImpersonalAccounts : IPluginImportTranslator<IIORowDatevImpersonalAccount>
    {
    }
}
