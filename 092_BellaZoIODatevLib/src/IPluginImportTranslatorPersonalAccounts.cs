namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Translator of the rows of a file of personal accounts (debitors and creditors).
    /// </summary>
    public interface IPluginImportTranslatorPersonalAccounts : IPluginImportTranslator<IIORowDatevDebitorKreditorAccount>
    {
    }
}
