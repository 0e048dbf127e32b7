namespace BellaZo.Base.Lib
{
    /// <summary>
    /// A report view of circles that takes extra columns from column providers once, when it is
    /// first loaded.
    /// </summary>
    public interface IControlReportAccountingCircle
    {
        bool ColumnProxiesCreated { get; set; }

        void AddRange(ReportColumnProxy[] proxies);
    }
}
