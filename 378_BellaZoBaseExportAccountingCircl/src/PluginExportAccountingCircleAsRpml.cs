/*
 * Exports accounting circles to a file the user picks. The single-circle overload wraps its
 * argument in a one-element array and defers to the collection overload, which shows a save dialog
 * and, only on OK, builds one document from all given circles with RpmlParser and saves it at the
 * chosen path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.ExportAccountingCircleAsRpml.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ExportAccountingCircleAsRpml
{
    public sealed class PluginExportAccountingCircleAsRpml : TemplatePluginContextFunction<AccountingCircle>
    {
        public PluginExportAccountingCircleAsRpml() : base()
        {
            CaptionSingular = Resources.CaptionSingular;
            CaptionPlural = Resources.CaptionPlural;
            Category = ContextFunctionCategory.Export;
            Rank = "base-70_export_10_rpml";
        }

        protected override void Call(AccountingCircle accountingCircle)
        {
            // Routing through the collection overload keeps dialog and export logic in one place.
            Call(new AccountingCircle[] { accountingCircle });
        }

        protected override void Call(IEnumerable<AccountingCircle> accountingCircles)
        {
            var saveFileDialog = new SaveFileDialog()
            {
                DefaultExt = Resources.DefaultExt,
                Filter = Resources.Filter
            };

            // Cancelling or closing the dialog writes nothing.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                var parser = new RpmlParser();
                // ToList materializes the sequence once before the document is built.
                var doc = parser.CreateDocument(accountingCircles.ToList());
                doc.Save(saveFileDialog.FileName);
            }
        }
    }
}
