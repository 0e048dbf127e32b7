/*
 * Runs as a console entry point: it registers the program folder, starts the program with its
 * database and builds a debtor's commitment directly through the facade. It then triggers "Beleg
 * erstellen" from the commitment's node and fills the template path into the dialog that appears.
 * It writes to the console either the caption of a modal message or each text recorded in
 * WordStandIn.Shown. The exit code is 0 when the run completes and 1 on any exception, and Stop
 * always runs last, so the program is shut down even after a failure.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Commitments.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.Office.Interop.Word;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Commitments.Tests
{
    /// <summary>
    /// Starts the program in a process of its own (Shared/Program), as it is started for Word
    /// (LD_LIBRARY_PATH naming bin/, where Mono finds the ole32 stand-in), and makes the voucher
    /// (027) of a debtor's commitment there: the Word invoice (438) fills the template given as
    /// argument. Writes the caption of a message shown, then what Word showed.
    /// </summary>
    public static class InvoiceHost
    {
        /// <summary>
        /// args[0] must hold the template path. With no arguments, the IndexOutOfRangeException is
        /// caught like any other failure and turns into exit code 1.
        /// </summary>
        public static int Main(string[] args)
        {
            ProgramFolder.Register();
            try
            {
                return CreateVoucher(args[0]);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler: " + ex);
                return 1;
            }
            finally
            {
                Stop();
            }
        }

        /// <summary>
        /// NoInlining keeps this method's body, and the types it references, out of Main's
        /// compilation, so they are resolved only when it is called, after ProgramFolder.Register
        /// has run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static int CreateVoucher(string template)
        {
            ProgramWithDatabase.Start();
            var chart = ProgramSteps.CreateChart("8520");
            var debtor = OpenItemSteps.CreateDebtor(chart);
            // Everything is created inside one ProgramSteps.Save call, and the commitment it
            // returns is the node opened later.
            var commitment = ProgramSteps.Save(() =>
            {
                // The recipient contact is connected to the debtor and the sender contact to the
                // chart's client, giving the invoice an addressee and a sender.
                var contacts = MicroKernel.Singleton.GetPlugin<IPluginContactFacade>();
                var recipient = new Contact { Name = "Kunde A" };
                contacts.Create(recipient);
                contacts.Connect(recipient, debtor);
                var sender = new Contact { Name = "Muster GmbH" };
                contacts.Create(sender);
                contacts.Connect(sender, chart.Client);

                // A commitment of the debtor, its position on the revenues.
                var type = new CommitmentType();
                Ui.Facade.Save<ICommitmentType>(type);
                Ui.Facade.Save<ICommitmentTypeData>(new CommitmentTypeData(type, "8520", "Aufträge", "", debtor.Type, AccountingSide.Debit, chart.Type));
                var created = new Commitment(type);
                Ui.Facade.Save<ICommitment>(created);
                Ui.Facade.Save<ICommitmentData>(new CommitmentData(created, "1", "Wartung", "", CommitmentSteps.Date, "Wartung", "", chart.DocumentType, CommitmentSteps.Date, "V1"));
                // The commitment is assigned to the debtor and its position to the chart's revenue
                // account, in the same way the window would assign them.
                Ui.Facade.Save(new AccountingAssignment<ICommitment>(created, debtor, null));
                var position = new Position(created);
                Ui.Facade.Save<IPosition>(position);
                Ui.Facade.Save<IPositionData>(new PositionData(position, 2, 0, 50m, AmountType.Net, "Filter"));
                Ui.Facade.Save(new AccountingAssignment<Position>(position, chart.Revenue, null));
                return created;
            });

            CommitmentSteps.OpenWindow();
            ContextMenu.Click(CommitmentSteps.Node(commitment), "Beleg erstellen");
            // The invoice asks for its Word template.
            var dialog = Ui.WaitForForm(f => f.Modal && f.GetType().DeclaringType == typeof(CommonDialog), () => ProgramWithDatabase.Failure);
            Ui.Run(() =>
            {
                // Only a ComboBox of exactly that type with the DropDown style is taken, because
                // that style lets text be typed into it.
                All(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = template;
                // The accept click is posted with BeginInvoke, so Ui.Run returns before the click
                // runs anything modal that would block it.
                dialog.BeginInvoke(new MethodInvoker(dialog.AcceptButton.PerformClick));
            }, dialog);
            // Either Word shows something or a modal message appears, and the wait ends on
            // whichever comes first.
            Ui.WaitUntil(() => WordStandIn.Shown.Any() || Message() != null, "Rechnung in Word");
            if (Message() is Form message)
            {
                Console.WriteLine("Dialog: " + message.Text);
                // Setting DialogResult closes the modal message, so the program can go on to its
                // shutdown.
                Ui.Run(() => message.DialogResult = DialogResult.OK, message);
            }

            foreach (var shown in WordStandIn.Shown)
            {
                Console.WriteLine("Word: " + shown);
            }

            // The exit code is 0 whether a message or Word output was written, so the caller must
            // read the output to tell which happened.
            return 0;
        }

        /// <summary>
        /// Runs on the UI thread and returns null when no modal form is visible.
        /// </summary>
        private static Form Message() => Ui.Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible));

        /// <summary>
        /// Walks the control tree depth first, each parent before its children, lazily.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Stop() => ProgramWithDatabase.Stop();
    }
}
