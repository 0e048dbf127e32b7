/*
 * Collects batch export outcomes per accounting circle and derives counts from them. A circle with
 * an empty list counts as not relevant, and one with at least one entry counts as relevant.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Payment.ReportPaymentReceipt
{
    public class ReportPaymentReceiptsResult
    {
        public Dictionary<AccountingCircle, List<ReportPaymentReceiptResult>> ExportInfo { get; } = new Dictionary<AccountingCircle, List<ReportPaymentReceiptResult>>();

        public bool Canceled { get; set; }

        public int CountAccountingCircles => ExportInfo.Count;

        /// <summary>
        /// Example: circle A with entries [exported, failed] and circle B with none give
        /// CountRelevant 1, CountNoneRelevant 1, CountReported 1, CountNotReported 1 and
        /// CountToReport 2.
        /// </summary>
        public int CountNoneRelevant => GetNoneRelevant().Count();

        public int CountNotReported
        {
            get { return ExportInfo.Where((p) => { return p.Value.Any(); }).Aggregate(0, (r, p) => { return r + p.Value.Count((er) => { return !er.Exported; }); }); }
        }

        public int CountRelevant => GetRelevant().Count();

        public int CountReported
        {
            get { return ExportInfo.Where((p) => { return p.Value.Any(); }).Aggregate(0, (r, p) => { return r + p.Value.Count((er) => { return er.Exported; }); }); }
        }

        public int CountToReport => CountReported + CountNotReported;

        public IEnumerable<AccountingCircle> GetNoneRelevant()
        {
            return ExportInfo.Where((p) => { return p.Value.None(); }).Select((p) => { return p.Key; });
        }

        public IEnumerable<AccountingCircle> GetNotReported()
        {
            // A circle is listed if any of its entries failed, even when others succeeded.
            return ExportInfo.Where((p) => { return p.Value.Any((er) => { return !er.Exported; }); }).Select((p) => { return p.Key; });
        }

        public IEnumerable<AccountingCircle> GetRelevant()
        {
            return ExportInfo.Where((p) => { return p.Value.Any(); }).Select((p) => { return p.Key; });
        }

        /// <summary>
        /// Both checks use the dictionary indexer, so a circle missing from ExportInfo throws
        /// KeyNotFoundException.
        /// </summary>
        public bool IsNotRelevant(AccountingCircle accountingCircle)
        {
            return ExportInfo[accountingCircle].None();
        }

        public bool IsRelevant(AccountingCircle accountingCircle)
        {
            return ExportInfo[accountingCircle].Any();
        }
    }
}
