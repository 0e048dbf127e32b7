// Part of the Subsembly.FinTS.Forms stand-in written for this project (not the real library): the
// stand-in's own answer to the verification of payee, used when the caller hands none in. A match
// is sent; for any other result the user is asked whether to send anyway.
using System.Linq;
using System.Windows.Forms;
using Subsembly.Sepa.VerificationOfPayee;

namespace Subsembly.FinTS.Forms
{
    internal sealed class FinVerificationOfPayeeMessageBox : IFinVerificationOfPayeeForm
    {
        private readonly IWin32Window _owner;

        public FinVerificationOfPayeeMessageBox(IWin32Window owner)
        {
            _owner = owner;
        }

        public bool ConfirmVerificationOfPayee(FinContact contact, FinOrder order, VopOption vopOption, VopResult vopResult)
        {
            var doubtful = vopResult.TransactionResults.Where(r => r.StatusCode != VopStatusCode.Match).ToList();
            if (!doubtful.Any())
                return true;

            var text = "Empfängerüberprüfung:\n\n"
                       + string.Join("\n", doubtful.Select(r => $"{r.OriginalCreditorName} ({r.OriginalCreditorAccountIBAN}, {r.OriginalAmount:C}): {r.Description}"
                                                               + (string.IsNullOrEmpty(r.CorrectCreditorName) ? "" : $" Kontoinhaber: {r.CorrectCreditorName}")))
                       + "\n\nSoll der Auftrag trotzdem ausgeführt werden?";
            return MessageBox.Show(_owner, text, "Empfängerüberprüfung", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }
    }
}
