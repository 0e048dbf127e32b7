using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Payment.Lib;
using BellaZo.Tests.Shared;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// Steps of the payment tests on the started program: the client's bank account set up as a
    /// banking account, statement files as a bank writes them, instructions saved as the payment
    /// window saves them, and the exchange with the bank through the kernel's banking facade.
    /// </summary>
    internal static class PaymentSteps
    {
        /// <summary>
        /// The bank account of the test client: Commerzbank 37040044, account 0532013000.
        /// </summary>
        public const string Iban = "DE89370400440532013000";

        public static IPluginBankingFacade BankingFacade => ProgramSteps.Get<IPluginBankingFacade>();

        /// <summary>
        /// Sets the chart's bank account up as a banking account exchanging its data by files.
        /// </summary>
        public static BankingAccountDta CreateBankingAccount(Chart chart) => ProgramSteps.Save(() =>
        {
            var bankingAccount = new BankingAccountDta(chart.Bank, true, true, "Commerzbank", "Muster GmbH", "37040044", "532013000", "Commerzbank", Iban, "COBADEFFXXX", "3.3");
            Ui.Facade.Save(bankingAccount);
            return bankingAccount;
        });

        /// <summary>
        /// An instruction to clear the open item on the day through the bank account, to or from
        /// the target (a negative amount is paid out), saved as the payment window saves it.
        /// </summary>
        public static Instruction CreateInstruction(IOpenItemAccount openItem, IMainAccount source, DateTime date, decimal paying, string targetName, string targetIban) => ProgramSteps.Save(() =>
        {
            var target = new BankContact { Name = targetName, Owner = targetName, Iban = targetIban, Bic = "COBADEFFXXX" };
            var instruction = new Instruction(openItem, null, date, paying, paying, target, source, UtilSubsembly.CreateDtaUid(), true);
            Ui.Facade.Save(instruction);
            return instruction;
        });

        /// <summary>
        /// An MT940 statement file of the bank account on the day, with its opening balance and
        /// one statement line (:61: and :86:) per movement: amount, the other party's name and
        /// purpose, an end-to-end reference where given.
        /// </summary>
        public static string WriteMt940(DateTime date, decimal opening, params (decimal Amount, string Name, string Purpose, string EndToEndId)[] movements)
        {
            var day = date.ToString("yyMMdd");
            var lines = new List<string> { ":20:STARTUMS", ":25:37040044/0532013000", ":28C:00001/001", ":60F:C" + day + "EUR" + Amount(opening) };
            foreach (var movement in movements)
            {
                lines.Add(":61:" + day + date.ToString("MMdd") + (movement.Amount < 0m ? "D" : "C") + Amount(Math.Abs(movement.Amount)) + "NTRFNONREF");
                var purpose = (movement.EndToEndId == null ? string.Empty : "EREF+" + movement.EndToEndId + " ") + "SVWZ+" + movement.Purpose;
                lines.Add(":86:" + (movement.Amount < 0m ? "116" : "166") + "?00SEPA-UEBERWEISUNG?20" + purpose + "?32" + movement.Name);
            }
            lines.Add(":62F:C" + day + "EUR" + Amount(opening + movements.Sum(m => m.Amount)));
            lines.Add("-");
            var path = Path.Combine(Path.GetTempPath(), "Kontoauszug-" + Guid.NewGuid().ToString("N") + ".sta");
            File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n");
            return path;
        }

        /// <summary>
        /// Updates the movements of the banking account as the bank statement report does: the
        /// file exchange asks for the statement file and tells that it was read.
        /// </summary>
        public static BankMovement[] ReadStatementFile(BankingAccount bankingAccount, string path)
        {
            BankMovement[] read = null;
            using (var answerer = new DialogAnswerer(DialogAnswerer.FileDialog(path), DialogAnswerer.MessageBox("Kontoauszug eingelesen", DialogResult.OK)))
            {
                Ui.Post(() => read = BankingFacade.UpdateMovements(bankingAccount).ToArray());
                Ui.WaitUntil(() => read != null, "die Kontobewegungen");
                CollectionAssertSeen(answerer, "Kontoauszug eingelesen");
            }
            return read;
        }

        /// <summary>
        /// Answers the folder dialog of the file exchange with the folder: it is the folder the
        /// exchange suggests (its setting), so the user confirms it.
        /// </summary>
        public static Func<Form, bool> FolderDialog(string folder)
        {
            var settings = Type.GetType("BellaZo.Payment.DataExchangeMethodDta.Properties.Settings, BellaZo.Payment.DataExchangeMethodDta", true);
            var defaults = (System.Configuration.ApplicationSettingsBase)settings.GetProperty("Default").GetValue(null);
            defaults["Path"] = folder;
            return form =>
            {
                if (!AllControls(form).OfType<TreeView>().Any() || form.AcceptButton == null)
                {
                    return false;
                }
                form.BeginInvoke(new MethodInvoker(form.AcceptButton.PerformClick));
                return true;
            };
        }

        /// <summary>
        /// The client's payment setting with its transit account (if given) and every option off,
        /// saved as the settings page saves it.
        /// </summary>
        public static PaymentSetting CreatePaymentSetting(IMandatoryClient client, IMainAccount payment = null) => ProgramSteps.Save(() =>
        {
            var setting = new PaymentSetting(client, null, payment, null, string.Empty, null, false, false, false, string.Empty, false, string.Empty);
            Ui.Facade.Save(setting);
            return setting;
        });

        /// <summary>
        /// The circles of a source on the chart's bank account in the next 60 days, as the reports
        /// read them (booked and dynamic data).
        /// </summary>
        public static AccountingCircle[] ReadForecast(Chart chart, string sourceId)
        {
            var query = new QueryByDateFieldParameter(chart.Client, null, TransactionDataEnum.Both, DateTime.Today, DateTime.Today.AddDays(60));
            query.Add(new AccountFilter(chart.Bank));
            return Ui.Run(() => ProgramSteps.TransactionData.GetAccountingCircles(query).GetResults(query).Where(c => c.Source.Id == sourceId).ToArray());
        }

        /// <summary>
        /// Opens the payment window from its menu entry (Payments > Accounting Management, the given
        /// captions), picks the client and waits until its open items are loaded.
        /// </summary>
        public static Management.FormManagement ShowPaymentWindow(IMandatoryClient client)
        {
            var open = PaymentJobSteps.OpenForms();
            Ui.ClickMenu("Payments", "Accounting Management");
            var form = PaymentJobSteps.WaitForNew<Management.FormManagement>(open);
            Ui.Run(() => Ui.Find<MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxMandatoryClient").Selected = (MelnoFen.Lib.INumberNameDescriptionObject)client);
            var grid = Ui.Find<Management.ControlOpenItemGrid>(form, "_controlOpenItemGrid");
            Ui.WaitUntil(() => Ui.Run(() => grid.Enabled && grid.ViewSupporter.GetAllOpenItemBalanceData().Any()), "die offenen Posten im Zahlungsverkehr");
            return form;
        }

        private static IEnumerable<Control> AllControls(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        private static string Amount(decimal amount) => amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Replace('.', ',');

        private static void CollectionAssertSeen(DialogAnswerer answerer, string caption)
        {
            Microsoft.VisualStudio.TestTools.UnitTesting.Assert.IsTrue(answerer.Seen.Any(s => s.Contains(caption)), string.Join(", ", answerer.Seen));
        }
    }
}
