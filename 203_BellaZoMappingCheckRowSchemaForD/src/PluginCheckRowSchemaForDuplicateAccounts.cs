/*
 * Looks for accounts that are linked from more than one row of a row schema and reports them in a
 * message box. Links from all available rows are grouped by their account, and only the groups
 * that pass the AreMultiple check are kept. Each kept group adds one account line, followed by one
 * line for each row that links to that account.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Mapping.CheckRowSchemaForDuplicateAccounts.Properties;
using Resources = BellaZo.Mapping.CheckRowSchemaForDuplicateAccounts.Properties.Resources;

namespace BellaZo.Mapping.CheckRowSchemaForDuplicateAccounts
{
    public sealed class PluginCheckRowSchemaForDuplicateAccounts : TemplatePluginContextFunction<IRowSchema>
    {
        public PluginCheckRowSchemaForDuplicateAccounts()
        {
            CaptionSingular=Resources.Caption;
            Rank="MAPPING-4_CHECK_ROW_SCHEMA_FOR_DUPLICATE_ACCOUNTS";
        }
        protected override void Call(IRowSchema rowSchema)
        {
            // Every link must implement ILinkedAccount, or the cast throws InvalidCastException.
            // The query is deferred, so that exception is raised when the foreach below enumerates
            // it.
            var duplicates =
                from l in rowSchema.GetAvailableRows().SelectMany(r=>r.GetAvailableLinks())
                group l by ((ILinkedAccount)l).Account into g
                where g.AreMultiple()
                select g;
            var sb = new StringBuilder();
            foreach (var duplicate in duplicates) {
                sb.Append(string.Format(Resources.MessageDuplicateAccount, duplicate.Key));
                foreach (var link in duplicate){
                    sb.Append(string.Format(Resources.MessageDuplicateRow, new RowWrapper(link.Row)));
                }
            }
            var output = sb.ToString();
            // Empty or whitespace-only output means no group passed the filter, so the
            // no-duplicates message is shown instead. Any other text goes through LeftMax(1000)
            // first.
            MessageBox.Show(output.IsNullOrWhiteSpace() ? Resources.MessageNoDuplicates : output.LeftMax(1000));
        }
    }
}
