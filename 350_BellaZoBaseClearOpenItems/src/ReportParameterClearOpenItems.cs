/*
 * Holds the main account and the Mandates account type for the clearing report.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ClearOpenItems
{
    public sealed class ReportParameterClearOpenItems : ReportParameterDefault
    {
        public IMainAccount Account;
        public IInternalAccountType Mandates;
    }
}
