namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Eine Quelle dynamischer Buchungsdaten (Entwürfe, Vorschauen), im Unterschied zu den
    /// gebuchten Daten.
    /// </summary>
    public interface IPluginTransactionDataSourceDynamicData : IPluginTransactionDataSource
    {
    }
}
