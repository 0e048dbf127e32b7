/*
 * Adds a report column for accounting circles whose cell value comes from GetLastChange, which the
 * attribute below names by string.
 */
namespace BellaZo.Base.AccountingCircleColumnsProvider
{
    using global::MelnoFen.Kernel.Classes;
    using BellaZo.MelnoFen.Lib;
    using BellaZo.Base.Lib;
    using BellaZo.Base.AccountingCircleColumnsProvider.Properties;
    
    /// <summary>
    /// Using nameof keeps the column tied to the method and resource key if either is renamed.
    /// </summary>
    [ReportAccountingCircleColumn(
        nameof(Resources.DisplayNameColumnLastChange),
        nameof(GetLastChange),
        Width = 108,
        ResourceType = typeof(Resources),
        DefaultContextFunctionRank = "base-10_report_80_history_accounting_circle")]
    public sealed class PluginAccountingCircleColumnsProvider : Plugin
    {
        public object GetLastChange(AccountingCircle accountingCircle)
        {
            // When AreMultiple is false the cell stays empty rather than showing a time.
            if (accountingCircle.Data.AreMultiple() == false)
            {
                return string.Empty;
            }

            return accountingCircle.GetLast().TimeCreation.ToString();
        }
    }
}
