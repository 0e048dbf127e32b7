using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Die Entwürfe (dynamische Buchungsdaten): Buchungssätze und einfache Salden.
    /// </summary>
    public interface IPluginDrafts : IPlugin
    {
        AccountingCircleResult GetAccountingCircles(params QueryByDateFieldParameter[] queries);

        SimpleBalanceResult GetSimpleBalances(params QueryByDateParameter[] queries);
    }
}
