/*
 * Lets an authorized user put the correction-after-rejection export tag on selected accounting
 * circles from a context menu. CanExecuteSetTag checks the access key that Init registers, and it
 * also requires every selected circle to be persisted. ExecuteSetTag drops circles that already
 * carry the tag and asks for confirmation. SetTags then writes the tags through the transaction
 * repeater and reports success. GetCurrentTagged and SetTags use the same tag name, so circles
 * tagged in one run are filtered out on the next.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.ManageTagCorrectionAfterRejection.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.IO.Datev.ManageTagCorrectionAfterRejection
{
    /// <summary>
    /// Caption, CanExecute and Execute each hold the name of a public method of this class, so
    /// renaming one of those methods means updating its string here too.
    /// </summary>
    [ContextFunction(
        typeof(AccountingCircle),
        Resources = typeof(Resources),
        Caption = "GetCaptionSetTag",
        CanExecute = "CanExecuteSetTag",
        Execute = "ExecuteSetTag",
        Category = ContextFunctionCategory.Datev_Command,
        Rank = "Z-03")]
    public class PluginManageTagCorrectionAfterRejection : Plugin
    {
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginExportImportTagging PluginExportImportTagging { get; set; }

        [Requirement]
        public IPluginTagging<AccountingCircle> PluginTaggingAccountingCircles { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <inheritdoc cref="ContextFunctionAttribute.CanExecute" />
        public bool CanExecuteSetTag(IEnumerable<AccountingCircle> accountingCircles)
        {
            // This access key must match the one defined in Init.
            if (!PluginAuth.Access("io/execute_io_form/datev/d-export/k-tag_correction_After_rejection"))
            {
                return false;
            }

            // Without access the result is false whatever is selected; with access, All yields
            // true for an empty selection.
            return accountingCircles.All(c => c.IsPersisted);
        }

        /// <inheritdoc cref="ContextFunctionAttribute.Execute" />
        public void ExecuteSetTag(IEnumerable<AccountingCircle> accountingCircles)
        {
            // Both sequences are materialized once because each is enumerated several times below.
            var requested = accountingCircles.ToArray();
            var alreadyTagged = GetCurrentTagged().ToArray();

            // A circle is kept only if no existing tag's TargetId equals its Id; e.g. 5 requested
            // with 2 already tagged leaves 3.
            var toProcess = requested
                .Where(c => alreadyTagged.None(t => t.TargetId == c.Id))
                .ToArray();

            // When every requested circle is already tagged, only a warning is shown and nothing
            // is written.
            if (toProcess.None())
            {
                _ = MessageBox.Show(
                    requested.IsSingle()
                        ? Resources.MessageTextAlreadyTaggedSingle
                        : Resources.MessageTextAlreadyTaggedMultiple,
                    Resources.MessageBoxCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return;
            }

            // Button2 (No) is the default, so pressing Enter cancels; only an explicit Yes
            // proceeds.
            if (MessageBox.Show(
                    GetQuestionTextSetTags(toProcess, requested),
                    Resources.MessageBoxCaption,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2)
                != DialogResult.Yes)
            {
                return;
            }

            // Only the untagged circles are passed on, not the whole selection.
            SetTags(toProcess);
        }

        /// <inheritdoc cref="ContextFunctionAttribute.Caption" />
        public string GetCaptionSetTag(IEnumerable<AccountingCircle> accountingCircles)
        {
            return string.Format(
                Resources.CaptionSetTag,
                accountingCircles.IsSingle()
                    ? Resources.TextAccountingCircleSingle
                    : Resources.TextAccountingCirclesMultiple);
        }

        /// <inheritdoc />
        public override void Init()
        {
            base.Init();

            // Registers the key that CanExecuteSetTag checks; both strings must stay identical.
            PluginAuth.Define(
                "io/execute_io_form/datev/d-export/k-tag_correction_After_rejection",
                Resources.AccessCaption,
                Resources.AccessDescription);
        }

        private IEnumerable<Tag<AccountingCircle>> GetCurrentTagged()
        {
            // This tag name is the same one SetTags writes.
            return PluginTaggingAccountingCircles.GetAvailable("Tag.Datev.Export.CorrectionAfterRejection", false);
        }

        private static string GetQuestionTextSetTags(
            IReadOnlyCollection<AccountingCircle> toProcess,
            IReadOnlyCollection<AccountingCircle> requested)
        {
            // A single request reaching this point means that one circle is untagged, so no count
            // or hint is needed.
            if (requested.IsSingle())
            {
                return Resources.QuestionTextSetTagSingle;
            }

            // For example, 5 requested and 3 to process gives the multiple text with 3, followed
            // by a blank line and a hint for 2 of 5.
            var questionText = string.Format(Resources.QuestionTextSetTagsMultiple, toProcess.Count);
            if (toProcess.Count == requested.Count)
            {
                return questionText;
            }

            var questionBuilder = new StringBuilder(questionText);
            _ = questionBuilder.AppendLine();
            _ = questionBuilder.AppendLine();
            _ = questionBuilder.AppendLine(
                string.Format(
                    Resources.HintSomeAlreadyTagged,
                    requested.Count - toProcess.Count,
                    requested.Count));

            return questionBuilder.ToString();
        }

        private void SetTags(IReadOnlyCollection<AccountingCircle> accountingCircles)
        {
            // Each tag parameter is keyed by the circle's Id as a string, under the same tag name
            // GetCurrentTagged reads.
            var tagParams = PluginExportImportTagging.CreateTagParams(
                accountingCircles,
                "Tag.Datev.Export.CorrectionAfterRejection",
                c => c.Id.ToString());

            // The write runs inside a cloned repeater with a retry question; a false result skips
            // the success message.
            var startResult = PluginTransactionRepeater
                .Clone(Resources.QuestionTextRetryTaggingCorrectionAfterRejection, string.Empty)
                .Start(() =>
                       {
                           // tagParams is enumerated inside the lambda, so each attempt enumerates
                           // it again.
                           PluginTaggingAccountingCircles.Set(tagParams.ToArray());
                       });
            if (startResult == false)
            {
                return;
            }

            ShowMessageSuccess(accountingCircles);
        }

        private static void ShowMessageSuccess(IReadOnlyCollection<AccountingCircle> accountingCircles)
        {
            // The multiple-circle text includes the count of circles tagged.
            _ = MessageBox.Show(
                accountingCircles.IsSingle()
                    ? Resources.MessageTextSuccessSingle
                    : string.Format(Resources.MessageTextSuccessMultiple, accountingCircles.Count),
                Resources.MessageBoxCaption,
                MessageBoxButtons.OK);
        }
    }
}
