/*
 * Shows the error message and asks, in a box owned by the active form, whether to create an error
 * report; only a "Yes" answer calls Report.
 */
using System;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public sealed partial class PluginReportException
    {
        public void AskThenReport(Exception exception)
        {
            Condition.ArgumentIsNotNull(exception, nameof(exception));
            if (MessageBoxEx.Show("Es ist ein Fehler aufgetreten:\n" + exception.Message + "\n\nSoll ein Fehlerbericht an die Unterstützung erstellt werden?",
                "Fehler", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
            {
                Report(exception);
            }
        }
    }
}
