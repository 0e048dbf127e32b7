/*
 * Adds an information entry to the context menu of accounting circles that opens a window listing
 * the circle's tags. GetTags walks every tag kind the collector reports and reads all tags of that
 * kind, keeping those whose TargetId matches the circle. Before returning them it fills in Target
 * and the kind's description on each kept tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

using BellaZo.Base.Lib;

namespace BellaZo.Base.ReportAccountingCircleTags
{
    [ContextFunction(typeof(AccountingCircle), Resources = typeof(Properties.Resources), Caption = nameof(Properties.Resources.Caption), Category = MelnoFen.Lib.ContextFunctionCategory.Information, Rank = "base-61_show_20_tags")]
    public class PluginReportAccountingCircleTags : Plugin
    {
        [Requirement]
        public IPluginTagging<AccountingCircle> PluginTaggingAccountingCircle { get; set; }

        [Requirement]
        public IPluginAccountingCircleTagCollector PluginAccountingCircleTagCollector { get; set; }

        /// <summary>
        /// FormTags takes its context from the tags, so a circle without tags has nothing to show.
        /// </summary>
        public bool CanExecute(AccountingCircle accountingCircle) => accountingCircle.IsPersisted && GetTags(accountingCircle).Any();

        public void Execute(AccountingCircle accountingCircle)
        {
            var form = new FormTags();
            form.Add(GetTags(accountingCircle));
            // Shown modeless, so this returns at once and several tag windows may be open side by
            // side.
            form.Show();
        }

        private List<Tag<AccountingCircle>> GetTags(AccountingCircle accountingCircle)
        {
            var result = new List<Tag<AccountingCircle>>();
            foreach (var kind in PluginAccountingCircleTagCollector.GetTagsKindAndDescription())
            {
                // Item1 is the tag kind and Item2 its description.
                foreach (var tag in PluginTaggingAccountingCircle.Get(kind.Item1, true).Where(t => t.TargetId == accountingCircle.Id))
                {
                    // The tags are changed in place: Target and UserFriendlyDescription are set on
                    // the objects that Get returned.
                    tag.Target = accountingCircle;
                    tag.UserFriendlyDescription = kind.Item2;
                    result.Add(tag);
                }
            }
            return result;
        }
    }
}
