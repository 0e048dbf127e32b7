/*
 * Sets up the group history plugin with resource texts and the history/group access path. It
 * narrows its handle lookup to the groups of a single plan.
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
    public sealed class PluginHistoryGroup : PluginHistoryDeletable<Group>
    {
        #region Constructors

        public PluginHistoryGroup()
        {
            Caption = Resources.CaptionGroup;
            Description = Resources.DescriptionGroup;
            AccessPath = "history/group";
            AccessName = Resources.AccessCaptionGroup;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// A plan gives a new list of its groups. Null or any other object falls through to the
        /// base lookup.
        /// </summary>
        protected override List<Group> GetHandles(object related)
        {
            return (related is IPlan) ? ((IPlan)related).GetGroups().ToList() : base.GetHandles(related);
        }
        #endregion
    }
}
