/*
 * Sets up the limit history plugin and maps a plan, position, period or account to its limits. Any
 * other object goes to the base lookup.
 */
using System.Linq;
using MelnoFen.History.Classes;
using BellaZo.Base.Lib;
using BellaZo.Budget.History.Properties;
using BellaZo.Budget.Lib;

namespace BellaZo.Budget.History
{
    public sealed class PluginHistoryLimit : PluginHistoryCreated<ILimit>
    {
        #region Constructors

        public PluginHistoryLimit()
        {
            Caption = Resources.CaptionLimit;
            Description = Resources.DescriptionLimit;
            AccessPath = "history/limit";
            AccessName = Resources.AccessCaptionLimit;
        }

        #endregion Constructors

        #region Methods

        protected override System.Collections.Generic.List<ILimit> GetHandles(object related)
        {
            // The checks run in order and the first matching interface wins, so an object that is
            // both plan and position gets the plan's limits.
            if (related is IPlan)
                return ((IPlan)related).GetLimits().ToList();

            if (related is IPosition)
                return ((IPosition)related).GetLimits().ToList();

            if (related is IPeriod)
            {
                var period = (IPeriod)related;
                // == on interface types compares references, so only limits holding this exact
                // period object are kept.
                return period.Plan.GetLimits().Where(l => l.Period == period).ToList();
            }

            if (related is IAccount)
            {
                var account = (IAccount)related;
                // An account filters the full base handle list by account reference.
                return GetHandles().Where(l => l.Account == account).ToList();
            }

            return base.GetHandles(related);
        }

        #endregion Methods
    }
}
