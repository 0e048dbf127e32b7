/*
 * Prints accounting-circle labels: a dialog supplies the label template as bytes, and Print fills
 * a dictionary of named fields from the circle and hands both to the injected label service. The
 * two Execute overloads and the Pipe step share that flow: show the dialog, and print only if it
 * returns OK. Print needs both injected services set before it runs.
 */
using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;

using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using System.Windows.Forms;
using System.Linq;
using BellaZo.Base.PrintAccountingCircleLabel.Properties;
using System.Drawing;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.PrintAccountingCircleLabel
{
    [ContextFunction(
        typeof(AccountingCircle),
        Resources = typeof(Resources),
        Image = "Dymo2",
        Shortcut = Keys.E | Keys.Control)]
    public sealed class PluginPrintAccountingCircleLabel : PluginBookPipe
    {
        public PluginPrintAccountingCircleLabel()
        {
            // Settings.Upgrade runs only while the UpgradeRequired flag is true; clearing the flag
            // in memory stops a second upgrade in later instances in the same process.
            if (Settings.Default.UpgradeRequired)
            {
                Settings.Default.Upgrade();
                Settings.Default.UpgradeRequired = false;
            }
        }

        [Requirement]
        public IPluginServicePrintLabel PluginServicePrintLabel
        { get; set; }

        [Requirement]
        public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver
        { get; set; }

        public bool CanExecute(AccountingCircle accountingCircle)
        {
            return true;
        }

        public bool CanExecute(IEnumerable<AccountingCircle> accountingCircles)
        {
            return true;
        }

        /// <summary>
        /// Cancelling the dialog prints nothing.
        /// </summary>
        public void Execute(AccountingCircle accountingCircle)
        {
            FormPrintAccountingCircleLabel formPrintAccountingCircleLabel = new FormPrintAccountingCircleLabel();
            if (formPrintAccountingCircleLabel.ShowDialog() == DialogResult.OK)
            {
                Print(accountingCircle, formPrintAccountingCircleLabel.Label);
            }
        }

        public void Execute(IEnumerable<AccountingCircle> accountingCircles)
        {
            FormPrintAccountingCircleLabel formPrintAccountingCircleLabel = new FormPrintAccountingCircleLabel();
            if (formPrintAccountingCircleLabel.ShowDialog() == DialogResult.OK)
            {
                // The dialog is shown once, and its Label bytes are reused for every circle, so
                // one template choice covers the whole selection.
                foreach (var accountingCircle in accountingCircles)
                {
                    Print(accountingCircle, formPrintAccountingCircleLabel.Label);
                }
            }
        }

        public override bool Handle(AccountingCircle accountingCircle)
        {
            // Returns the Ask setting unchanged; no other condition is checked here.
            return Settings.Default.Ask;
        }

        public override void Pipe(AccountingCircle accountingCircle)
        {
            FormPrintAccountingCircleLabel formPrintAccountingCircleLabel = new FormPrintAccountingCircleLabel();
            if (formPrintAccountingCircleLabel.ShowDialog() == DialogResult.OK)
            {
                Print(accountingCircle, formPrintAccountingCircleLabel.Label);
            }
        }

        private void Print(AccountingCircle accountingCircle, byte[] label)
        {
            // The collection initializer calls Add, so two Resources field names with the same
            // text would throw here. The ID gets the "AC" prefix only for persisted circles and is
            // empty otherwise. The four row columns start empty so the loop below can append to
            // them.
            Dictionary<string, string> labelFields = new Dictionary<string, string>
            {
                { Resources.FieldID, accountingCircle.IsPersisted ? "AC" + accountingCircle.Id : "" },
                { Resources.FieldAccountingDate, accountingCircle.AccountingDate.ToShortDateString() },
                { Resources.FieldDocumentDate, accountingCircle.DocumentDate.ToShortDateString() },
                { Resources.FieldAccountingUnit, PluginDefaultAccountingUnitResolver.AccountingUnit.Number },
                { Resources.FieldUser, accountingCircle.UserCreation.Name },
                { Resources.FieldDocumentNumber, accountingCircle.DocumentNumber },
                { Resources.FieldAccountingText, accountingCircle.Text },
                { Resources.FieldJournal, accountingCircle.Journal },
                { Resources.FieldAccountingSide, "" },
                { Resources.FieldAmount, "" },
                { Resources.FieldAccountType, "" },
                { Resources.FieldAccount, "" },
                { Resources.FieldMandatoryClient, accountingCircle.MandatoryClient.Name },
                { Resources.FieldOverall, PluginDefaultAccountingUnitResolver.AccountingUnit.ToString(accountingCircle.Amount) }
            };

            // Sides come out in the order they first appear among the rows, not in
            // debit-then-credit order.
            foreach (var accountingSides in accountingCircle.GetAccountingRowAccounts().GroupBy(a => a.Side))
            {
                // Any side other than Debit gets the credit abbreviation.
                string accountingSide = (accountingSides.Key == AccountingSide.Debit ? Resources.DebitAbbreviation : Resources.CreditAbbreviation) + Environment.NewLine;
                foreach (var mainAccounts in accountingSides.GroupBy(a => a.MainAccount))
                {
                    // Rows for the same account are merged into one summed line, ordered by
                    // Degree, then type number, then account number. For example, two debit rows
                    // of 10 and 5 on one account give a single line of 15.
                    foreach (var accounts in mainAccounts.GroupBy(a => a.Account).OrderBy(a => a.Key.Degree).ThenBy(a => a.Key.Type.Number).ThenBy(a => a.Key.Number))
                    {
                        // The side label is appended again for every account line, so each column
                        // gets one line per account and the columns stay aligned row by row.
                        labelFields[Resources.FieldAccountingSide] += accountingSide;
                        labelFields[Resources.FieldAmount] += PluginDefaultAccountingUnitResolver.AccountingUnit.ToString(accounts.Sum(a => a.Amount)) + Environment.NewLine;
                        labelFields[Resources.FieldAccountType] += accounts.Key.Type.Number + Environment.NewLine;
                        labelFields[Resources.FieldAccount] += accounts.Key.Number + Environment.NewLine;
                    }
                }
            }

            // The service receives the raw template bytes and the finished field map.
            PluginServicePrintLabel.Print(label, labelFields);
        }
    }
}
