/*
 * Offers a context action on accounting circles that removes the tag "Datev.ExcludeFromExport.Tag"
 * from the selected circles. CanExecute makes the action available only with an access right, only
 * when every circle is persisted and not a draft, and only when a matching base setting exists.
 * Execute asks the user to confirm, passes the circles to the tagging plugin for deletion and
 * reports the outcome in a message box.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.DeleteTagAccountingCircleExcludeFromExport.Properties;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.DeleteTagAccountingCircleExcludeFromExport {
    /// <summary>
    /// The attribute refers to the caption method and the image property by name, so renaming
    /// either member must be matched here.
    /// </summary>
    [ContextFunction(typeof(AccountingCircle),
        Category = ContextFunctionCategory.Main,
        Caption = nameof(GetCaption),
        Image = nameof(Delete),
        Rank = "Z-02",
        Resources = typeof(Resources))]
    public class PluginDeleteTagAccountingCircleExcludeFromExport : Plugin {

        public Image Delete => BellaZo.MelnoFen.Lib.Properties.Resources.Delete;

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginExportImportTagging PluginExportImportTagging { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public bool CanExecute(IEnumerable<AccountingCircle> accountingCircles) {

            Condition.ArgumentIsNotNull(accountingCircles, nameof(accountingCircles));
            if (PluginAuth.Access("io/execute_io_form/datev/d-export/d-exlude_from_export_explicit")) {
                if (accountingCircles.All(c => c.IsPersisted && !c.IsDraft())) {
                    // Only the first circle's mandatory client is compared against the available
                    // base settings; the other circles' clients are not checked.
                    return PluginModelFacade.GetAvailable<IBaseSettings>()
                        .Any(setting => setting.BellaZoMandatoryClient == accountingCircles.FirstOrDefault()?.MandatoryClient);
                }
            }

            return false;
        }

        public void Execute(IEnumerable<AccountingCircle> accountingCircles) {

            Condition.ArgumentIsNotNull(accountingCircles, nameof(accountingCircles));
            // Materialized once so the confirmation text and the deletion see the same circles.
            var circles = accountingCircles.ToArray();
            if (ConfirmDeletion(circles)) {
                // The circles returned by DeleteTags are treated as the processed ones and counted
                // for the result message.
                ShowMessageResult(PluginExportImportTagging.DeleteTags(circles, "Datev.ExcludeFromExport.Tag").ToArray());
            }
        }

        public string GetCaption(IEnumerable<AccountingCircle> accountingCircles) => Resources.Caption;

        /// <summary>
        /// Button1 is Yes, so pressing Enter confirms; any answer other than Yes cancels.
        /// </summary>
        private static bool ConfirmDeletion(IEnumerable<AccountingCircle> accountingCircles)
            => MessageBox.Show(GetQuestionDelete(accountingCircles), Resources.Caption, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;

        private static string GetQuestionDelete(IEnumerable<AccountingCircle> accountingCircles)
            => string.Format((accountingCircles.AreMultiple() ? Resources.QuestionTextPlural : Resources.QuestionTextSingular),
                Resources.TagKindAsString);

        private static void ShowMessageResult(IReadOnlyCollection<AccountingCircle> processed) {
            if (processed.None()) {
                MessageBox.Show(string.Format(Resources.ResultTextNoneTagsFound, Resources.TagKindAsString), Resources.Caption);
            } else if (processed.IsSingle()) {
                MessageBox.Show(string.Format(Resources.ResultTextSingleAccountingCircleProcessed, Resources.TagKindAsString), Resources.Caption);
            } else {
                // The count is passed as the second format argument, for example 3 when three
                // circles were processed.
                MessageBox.Show(string.Format(Resources.ResultTextMultipleAccountingCirclesProcessed, Resources.TagKindAsString,
                    processed.Count), Resources.Caption);
            }
        }
    }

}
