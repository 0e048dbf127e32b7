namespace BellaZo.Mapping.CheckRowSchemaForMissingAlternatives
{
    using Lib;
    using MelnoFen.Lib;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Zeigt eine Fehlermeldung an, wenn für nicht ausgeschlossene Rows in einem RowSchema kein RowSchemaAlternativeRow
    /// definiert ist. Wurde für nicht exkludierte Rows keine Row definiert, die die Alternative darstellt, ist ein
    /// einwandfreier Datenexport nicht gewährleistet.
    /// </summary>
    public sealed class PluginCheckRowSchemaForMissingAlternatives : TemplatePluginContextFunction<IRowSchema>
    {
        /// <summary>
        /// Rank is the fixed key for this plugin's menu entry.
        /// </summary>
        public PluginCheckRowSchemaForMissingAlternatives()
        {
            CaptionSingular = Properties.Resources.Caption;
            Rank = "MAPPING-5_CHECK_ROW_SCHEMA_FOR_MISSING_ALTERNATIVES";
        }

        /// <summary>
        /// Lists every non-excluded row, then every non-excluded link of any available row, that
        /// has no alternative row, one per line. Links are gathered from all available rows,
        /// including excluded ones.
        /// </summary>
        protected override void Call(IRowSchema rowSchema)
        {
            // Row->AlternativeRow ist null
            var availableRowsWithoutAlternativeRow = rowSchema
                .GetAvailableRows()
                .Where(r => r.Switch != Switch.Never && r.AlternativeRow == null);

            // Link->AlternativeRow ist null
            var availableLinksWithoutAlternativeRow =
                rowSchema
                .GetAvailableRows()
                .SelectMany(r => r.GetAvailableLinks())
                .Where(l => l.Switch != Switch.Never && l.AlternativeRow == null);

            var sb = new StringBuilder();

            foreach (var usedRow in availableRowsWithoutAlternativeRow.OrderBy(r => r.Number))
            {
                sb.Append(new RowWrapper(usedRow) + System.Environment.NewLine);
            }

            // Links are sorted by their row's number first, so entries for the same row stay
            // together in link-number order.
            foreach (var usedLink in availableLinksWithoutAlternativeRow.OrderBy(l => l.Row.Number).ThenBy(l => l.Number))
            {
                sb.Append(new RowWrapper(usedLink.Row) + " " + usedLink.Account.ToStringRpic() + System.Environment.NewLine);
            }

            var message = sb.ToString();

            // An empty builder means nothing is missing, so the confirmation text is shown instead
            // of a blank message.
            MessageBox.Show(message.IsNullOrWhiteSpace() ? Properties.Resources.MessageNoMissing : message, 
                string.Empty, 
                MessageBoxButtons.OK, 
                MessageBoxIcon.Asterisk);
        }
    }
}
