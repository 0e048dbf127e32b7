/*
 * Lets the user mark one or several accounting circles as explicitly excluded from the export,
 * then shows a result message. Both Call overloads first ask a Yes/No question with No
 * preselected, and only a Yes leads into SetTags. SetTags runs the tagging and the result message
 * as one action through a transaction repeater cloned with a retry question. Handle ties the
 * function to circles whose mandatory client has matching base settings. Call and Handle rely on
 * the three Requirement properties being filled in.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.TagAccountingCircleExcludeFromExport.Properties;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.TagAccountingCircleExcludeFromExport
{
    public sealed class PluginTagAccountingCircleExcludeFromExport : TemplatePluginContextFunctionAccess<AccountingCircle>
    {
        public PluginTagAccountingCircleExcludeFromExport()
        {
            CaptionSingular = Resources.CaptionSingular;
            CaptionPlural = Resources.CaptionPlural;
            Rank = Resources.Rank;
            AccessCaption = Resources.CaptionPlural;
            AccessDescription = Resources.AccessDescription;
            AccessPath = "io/execute_io_form/datev/d-export/d-exlude_from_export_explicit";
            Category = ContextFunctionCategory.Access;
        }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void Call(AccountingCircle accountingCircle)
        {
            // Button2 makes No the default, so pressing Enter without a decision tags nothing.
            if (MessageBox.Show(Resources.QuestionTextSingular,
                                Resources.CaptionSingular,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Wrapping the single circle in an array lets both overloads share SetTags.
                SetTags(new[] { accountingCircle });
            }
        }

        protected override void Call(IEnumerable<AccountingCircle> accountingCircles)
        {
            if (MessageBox.Show(Resources.QuestionTextPlural,
                                Resources.CaptionPlural,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Materialising once means the tagging and the result message work on the same
                // fixed set instead of enumerating a possibly lazy sequence twice.
                SetTags(accountingCircles.ToArray());
            }
        }

        private void SetTags(AccountingCircle[] accountingCircles)
        {
            // The result message sits inside the repeated action, so it only comes after the
            // tagging call in the same run.
            PluginTransactionRepeater.Clone(Resources.QuestionTextRetryTaggingExcludeFromExport, string.Empty)
                                     .Start(() =>
                                     {
                                         PluginExportImportTagging.SetTagsExcludeFromExportExplicit(accountingCircles);
                                         ShowMessageResult(accountingCircles);
                                     });
        }

        private static void ShowMessageResult(IEnumerable<AccountingCircle> accountingCircles)
        {
            MessageBox.Show(GetMessageTextResult(accountingCircles),
                            GetMessageCaptionResult(accountingCircles),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
        }

        /// <summary>
        /// Caption and text use the same AreMultiple test, so a selection gets a matching plural or
        /// singular caption and text.
        /// </summary>
        private static string GetMessageCaptionResult(IEnumerable<AccountingCircle> accountingCircles) =>
            accountingCircles.AreMultiple()
            ? Resources.CaptionPlural
            : Resources.CaptionSingular;

        private static string GetMessageTextResult(IEnumerable<AccountingCircle> accountingCircles) =>
            accountingCircles.AreMultiple()
            ? Resources.MessageTextResultPlural
            : Resources.MessageTextResultSingular;

        /// <summary>
        /// Answers true only when the circle has a mandatory client and some available base setting
        /// belongs to that client.
        /// </summary>
        protected override bool Handle(AccountingCircle accountingCircle) => 
            DatevBaseSettingsAvailable(accountingCircle.MandatoryClient);

        private bool DatevBaseSettingsAvailable(IMandatoryClient mandatoryClient)
        {
            if (mandatoryClient.IsNull())
            {
                return false;
            }

            // FirstOrDefault compared with null works as an existence test, so with no available
            // settings the answer is false.
            return PluginModelFacade.GetAvailable<IBaseSettings>()
                                    .FirstOrDefault(setting => setting.BellaZoMandatoryClient == mandatoryClient) != null;
        }

        [Requirement]
        public IPluginExportImportTagging PluginExportImportTagging { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }
    }
}
