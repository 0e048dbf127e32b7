using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.ContinuousObligations.Lib
{
    /// <summary>
    /// Base of the context functions on circles that lead to the circle's obligation: a circle
    /// forecast from an obligation names it as its source; a booked one has a link to it.
    /// </summary>
    public abstract class PluginContextFunctionOnAccountingCircle : Plugin
    {
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        protected ContinuousObligation GetContinuousObligation(AccountingCircle accountingCircle)
        {
            if (accountingCircle.IsDynamic && accountingCircle.Source.Id == Constants.SOURCE_ID_COUNTINOUS_OBLIGATIONS)
            {
                return PluginModelFacade.Lookup<ContinuousObligation>(accountingCircle.Source.Reference);
            }
            return PluginModelFacade.GetAvailable<Link>().LastOrDefault(l => l.IdAccountingCircle == accountingCircle.Id)?.Obligation;
        }

        protected bool HasLink(AccountingCircle accountingCircle) => GetContinuousObligation(accountingCircle) != null;
    }
}
