/*
 * Sets up the filter history plugin with resource texts and the history/filter access path. It
 * narrows its handle lookup to the filters of a single plan.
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
    public sealed class PluginHistoryFilter : PluginHistoryDeletable<Filter>
    {
        #region Constructors

        public PluginHistoryFilter()
        {
            Caption = Resources.CaptionFilter;
            Description = Resources.DescriptionFilter;
            AccessPath = "history/filter";
            AccessName = Resources.AccessCaptionFilter;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// A plan gives a new list of its filters. Null, which the is test rejects, or any other
        /// object falls through to the base lookup.
        /// </summary>
        protected override List<Filter> GetHandles(object related)
        {
            return (related is IPlan) ? ((IPlan) related).GetFilters().ToList() : base.GetHandles(related);
        }

        #endregion Methods
    }
}
