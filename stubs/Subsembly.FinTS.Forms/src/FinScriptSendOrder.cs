// Stand-in for Subsembly's script that sends orders to the bank, written for this project from its
// caller (306 ExecutePreparedExport sends each contact's orders, then reads each order's Executed
// and Success and hands the script to the own transfer protocol); not the real library. A real bank
// cannot be had here: the orders go through FinDialog to the stand-in bank on this machine
// (in-process, no network), which keeps the orders it accepts. Credit transfers are first
// verified (verification of payee) and sent only when the given form confirms them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Subsembly.Sepa.VerificationOfPayee;

namespace Subsembly.FinTS.Forms
{
    public sealed class FinScriptSendOrder
    {
        private readonly List<string> _messages = new List<string>();

        private FinScriptSendOrder(FinContact contact, FinOrder[] orders)
        {
            Contact = contact;
            Orders = orders;
            Time = DateTime.Now;
        }

        public FinContact Contact { get; }

        public FinOrder[] Orders { get; }

        public DateTime Time { get; }

        /// <summary>
        /// One line per order: its kind, account, amount and the bank's answer.
        /// </summary>
        public IList<string> Messages => _messages.AsReadOnly();

        /// <summary>
        /// Sends the orders; the verification of payee is answered by the stand-in's own message box.
        /// </summary>
        /// <param name="pin">Not asked for by the stand-in bank; may be null.</param>
        public static FinScriptSendOrder Execute(Form owner, FinContact contact, FinOrder[] orders, string pin)
        {
            return Execute(owner, contact, orders, pin, new FinVerificationOfPayeeMessageBox(owner), false);
        }

        /// <summary>
        /// Sends the orders; each credit-transfer order is first verified and handed with its result
        /// to the form, and sent only when the form confirms it.
        /// </summary>
        /// <param name="pin">Not asked for by the stand-in bank; may be null.</param>
        /// <param name="skipVerificationOfPayee">True sends without verifying the payees.</param>
        /// <exception cref="InvalidOperationException">No stand-in bank has the contact's bank code.</exception>
        public static FinScriptSendOrder Execute(Form owner, FinContact contact, FinOrder[] orders, string pin, IFinVerificationOfPayeeForm verificationOfPayeeForm, bool skipVerificationOfPayee)
        {
            if (orders == null)
                throw new ArgumentNullException(nameof(orders));

            var script = new FinScriptSendOrder(contact, orders);
            using (var dialog = FinDialog.Open(contact))
            {
                foreach (var order in orders)
                {
                    if (!skipVerificationOfPayee && verificationOfPayeeForm != null)
                    {
                        var result = dialog.VerifyPayee(order);
                        var option = order.Document.NumberOfTransactions > 1 ? VopOption.BulkTransfer : VopOption.SingleTransfer;
                        if (result != null && !verificationOfPayeeForm.ConfirmVerificationOfPayee(contact, order, option, result))
                        {
                            order.BankMessage = "Nach der Empfängerüberprüfung nicht gesendet.";
                            script._messages.Add(order + ": " + order.BankMessage);
                            continue;
                        }
                    }

                    dialog.Send(order);
                    script._messages.Add(order + ": " + order.BankMessage);
                }
            }

            return script;
        }

        public override string ToString() => string.Join(Environment.NewLine, _messages);
    }
}
