/*
 * A context function that asks for confirmation and then removes one tag from every continuous
 * obligation carrying it, persisting the rebuilt records. Call shows the Yes/No dialog, and only a
 * Yes answer reaches Process. RemoveTag picks the matching obligations, rebuilds each one as
 * ContinuousObligationData with a rewritten tag string, and hands the batch to
 * PluginPersistence.Persist. After that, Process shows a new TagWrapper built from "$" through
 * PluginManagement.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static BellaZo.ContinuousObligations.DeleteTag.Properties.Resources;

namespace BellaZo.ContinuousObligations.DeleteTag
{
    public class PluginDeleteTag : TemplatePluginContextFunction<TagWrapper>
    {
        public PluginDeleteTag()
        {
            CaptionSingular = Caption;
            Category = ContextFunctionCategory.Properties;
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginPersistence PluginPersistence { get; set; }

        [Requirement]
        public IPluginManagement PluginManagement { get; set; }

        protected override void Call(TagWrapper tagWrapper)
        {
            // The default button is Button2 (No), so pressing Enter in the dialog leaves the tags
            // untouched.
            if (MessageBox.Show(
                string.Format(QuestionDeleteText, tagWrapper.Tag),
                QuestionDeleteCaption,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2
                ) == DialogResult.Yes)
            {
                Process(tagWrapper.Tag);
            }
        }

        private void Process(string tagToRemove)
        {
            RemoveTag(tagToRemove);
            // This runs only after Persist has returned.
            PluginManagement.Show(new TagWrapper("$"));
        }

        /// <summary>
        /// Every field is passed through unchanged except the tags, which are replaced by the
        /// remaining tags joined into one string.
        /// </summary>
        private static ContinuousObligationData CreateContinuousObligationData(
                ContinuousObligation continuousObligation,
                string tagToRemove
                ) =>
            new(continuousObligation,
                continuousObligation.DocumentType,
                continuousObligation.TemplateAccountingCircle,
                continuousObligation.Number,
                continuousObligation.Name,
                continuousObligation.Description,
                continuousObligation.Begin,
                continuousObligation.End,
                continuousObligation.Dates,
                RemoveTag(tagToRemove, continuousObligation.GetTags()),
                continuousObligation.Text,
                continuousObligation.Memo);

        private void RemoveTag(string tagToRemove)
        {
            // Matching uses ordinal string equality, so "Tag" is not matched by "tag". The list is
            // built before the data objects are created, and Select stays lazy until Persist
            // enumerates it.
            var map = PluginModelFacade
                .GetAvailable<ContinuousObligation>()
                .Where(co => co.GetTags().Any(t => t == tagToRemove))
                .ToList()
                .Select(co => CreateContinuousObligationData(co, tagToRemove));

            PluginPersistence.Persist(map, QuestionDeleteCaption, QuestionRetryText);
        }

        /// <summary>
        /// For example, tags ["a", "b", "a"] with tag "a" keep only "b", because the predicate
        /// matches every equal entry.
        /// </summary>
        private static string RemoveTag(string tag, IEnumerable<string> tags) =>
            tags.WhereNot(t => t == tag).Concat(", ");
    }
}
