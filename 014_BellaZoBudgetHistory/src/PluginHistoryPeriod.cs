/*
 * Sets up the period history plugin with resource texts and the history/period access path. It
 * narrows its handle lookup to the periods of a single plan.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using MelnoFen.History;
using MelnoFen.History.Classes;
using BellaZo.Budget.History.Properties;
using BellaZo.Budget.Lib;

namespace BellaZo.Budget.History
{
    public sealed class PluginHistoryPeriod : PluginHistoryDeletable<IPeriod>
    {
        #region Constructors

        public PluginHistoryPeriod()
        {
            Caption = Resources.CaptionPeriod;
            Description = Resources.DescriptionPeriod;
            AccessPath = "history/period";
            AccessName = Resources.AccessCaptionPeriod;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// A plan gives a new list of its periods. Null, which the is test rejects, or any other
        /// object falls through to the base lookup.
        /// </summary>
        protected override List<IPeriod> GetHandles(object related)
        {
            return (related is IPlan) ? ((IPlan) related).GetPeriods().ToList() : base.GetHandles(related);
        }

        #endregion Methods
    }
}
