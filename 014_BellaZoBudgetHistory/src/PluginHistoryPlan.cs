/*
 * Sets up the plan history plugin over plans and their plan data, with resource texts under
 * history/plan. Handle lookup stays with the base class.
 */
using System.Diagnostics.CodeAnalysis;
using MelnoFen.History.Classes;
using BellaZo.Budget.History.Properties;
using BellaZo.Budget.Lib;

namespace BellaZo.Budget.History
{
    public sealed class PluginHistoryPlan : PluginHistoryDataDeletable<IPlan, IPlanData>
    {
        #region Constructors

        public PluginHistoryPlan()
        {
            Caption = Resources.CaptionPlan;
            Description = Resources.DescriptionPlan;
            AccessPath = "history/plan";
            AccessName = Resources.AccessCaptionPlan;
        }

        #endregion Constructors
    }
}
