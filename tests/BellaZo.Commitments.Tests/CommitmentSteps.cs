using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Commitments.CreateCommitment;
using BellaZo.Commitments.CreateCommitmentType;
using BellaZo.Commitments.CreatePosition;
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.Management;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Commitments.Tests
{
    /// <summary>
    /// Steps in the commitments window (447) as the user takes them: its menu opens the dialogs
    /// that create a commitment type (025), a commitment (024) and a position (026), which are
    /// filled and confirmed; the type books the commitment on the chart's bank and its positions
    /// on the revenues (both of the chart's account type).
    /// </summary>
    internal static class CommitmentSteps
    {
        public static readonly DateTime Date = new DateTime(2024, 6, 3);

        /// <summary>
        /// The program's user works in German: the grids show and read amounts in the German
        /// format (decimal comma), as the accounting units format them for the user's culture.
        /// </summary>
        static CommitmentSteps()
        {
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = new System.Globalization.CultureInfo("de-DE");
        }

        /// <summary>
        /// Buchhaltung > Verpflichtungen... opens the (one) window.
        /// </summary>
        public static FormManagement OpenWindow()
        {
            Ui.ClickMenu("Buchhaltung", "Verpflichtungen...");
            return Ui.WaitForForm<FormManagement>();
        }

        /// <summary>
        /// A commitment type on the chart's account type (debit side), created in the window.
        /// </summary>
        public static ICommitmentType CreateType(FormManagement window, Chart chart, string number) =>
            Confirm<FormCreateCommitmentType, ICommitmentType>(window, "Zweckbestimmung anlegen", form =>
            {
                form.MandatoryClient = chart.Client;
                form.CommitmentTypeNumber = number;
                form.CommitmentTypeName = "Aufträge " + number;
                form.AccountTypeCommitment = chart.Type;
                form.AccountTypePosition = chart.Type;
                // The side is chosen by its button, as the user does.
                Ui.Find<RadioButton>(Ui.Find<Control>(form, "_controlAccountingSideCommitment"), "_radioButtonDebit").Checked = true;
            }, () => Ui.Facade.GetAvailable<ICommitmentType>().SingleOrDefault(t => t.MandatoryClient == chart.Client && t.Number == number));

        /// <summary>
        /// A commitment of the type assigned to the bank, created in the window.
        /// </summary>
        public static ICommitment CreateCommitment(FormManagement window, Chart chart, ICommitmentType type, string name) =>
            Confirm<FormCreateCommitment, ICommitment>(window, "Create commitment...", form =>
            {
                form.CommitmentType = type;
                form.CommitmentName = name;
                form.DocumentType = chart.DocumentType;
                form.AccountingDate = Date;
                form.DocumentDate = Date;
                form.DocumentNumber = "V1";
                form.AccountingText = name;
                Assign(form, chart.Type, chart.Bank);
            }, () => type.GetAvailableCommitments().SingleOrDefault(c => c.Name == name));

        /// <summary>
        /// A position of the commitment (quantity, single amount, text) assigned to the revenues,
        /// created in the window.
        /// </summary>
        public static IPosition CreatePosition(FormManagement window, Chart chart, ICommitment commitment, int quantity, decimal amount, string text) =>
            Confirm<FormCreatePosition, IPosition>(window, "Position anlegen...", form =>
            {
                form.Commitment = commitment;
                var grid = PositionGrid(form);
                var row = grid.Rows.Count - 1;
                Type(grid, row, "ColumnQuantity", quantity.ToString());
                Type(grid, row, "ColumnAmountSingle", amount.ToString("0.00", new System.Globalization.CultureInfo("de-DE")));
                Type(grid, row, "ColumnText", text);
                Assign(form, chart.Type, chart.Revenue);
            }, () => commitment.GetAvailablePositions().SingleOrDefault(p => p.Text == text));

        /// <summary>
        /// Chooses the account for the account type in the grid of the account assignment, as
        /// the user does in its account cell.
        /// </summary>
        public static void Assign(Control parent, IAccountType type, IAccount account)
        {
            var grid = Ui.Find<C1FlexGrid>(Ui.Find<Control>(parent, "_controlAssignments"), "_grid");
            var row = grid.Rows.Cast<Row>().Single(r => r.Index >= grid.Rows.Fixed && ((AccountingAssignmentChoice)r.UserData).AccountType == type).Index;
            var col = grid.Cols["ColumnAccount"].Index;
            grid.Select(row, col);
            Assert.IsTrue(grid.StartEditing(row, col), "Das Konto ist nicht wählbar.");
            ((ComboBoxVisibleUniqueObject)grid.Editor).Selected = account;
            grid.FinishEditing();
        }

        /// <summary>
        /// The grid of the positions (quantities, amounts, texts) in the control.
        /// </summary>
        public static C1FlexGrid PositionGrid(Control parent) => Ui.Find<C1FlexGrid>(Ui.Find<Control>(parent, "_controlPositionDatas"), "_grid");

        /// <summary>
        /// Types the text into the cell of the column and leaves the cell, as the user does.
        /// </summary>
        public static void Type(C1FlexGrid grid, int row, string column, string text)
        {
            var col = grid.Cols[column].Index;
            grid.Select(row, col);
            Assert.IsTrue(grid.StartEditing(row, col), column + " ist nicht bearbeitbar.");
            grid.Editor.Text = text;
            grid.FinishEditing();
        }

        /// <summary>
        /// A commitment type with a commitment "Wartung" (document V1, booked on the bank) and its
        /// positions (quantity and single amount, booked on the revenues), created in the window,
        /// which stays open.
        /// </summary>
        public static ICommitment Save(Chart chart, params (int Quantity, decimal Amount, string Text)[] positions)
        {
            var window = OpenWindow();
            var commitment = CreateCommitment(window, chart, CreateType(window, chart, chart.Client.Number), "Wartung");
            foreach (var item in positions)
            {
                CreatePosition(window, chart, commitment, item.Quantity, item.Amount, item.Text);
            }
            return commitment;
        }

        /// <summary>
        /// Closes the (open) window.
        /// </summary>
        public static void CloseWindow()
        {
            var window = Ui.WaitForForm<FormManagement>();
            Ui.Run(() => window.Close(), window);
        }

        /// <summary>
        /// The tree of the (open) window with the node of the type or commitment selected, as a
        /// right-click on it selects it.
        /// </summary>
        public static Control Node(IUserDeletableObject obj)
        {
            var window = Ui.WaitForForm<FormManagement>();
            var tree = Ui.Find<ControlUserDeletableObjectTree>(window, "_controlTree");
            Ui.Run(() => tree.Select(obj), window);
            return tree;
        }

        /// <summary>
        /// The grid of the commitment's positions page in the (open) window with the position's
        /// row selected, as a right-click on it selects it.
        /// </summary>
        public static Control Row(IPosition position)
        {
            var window = Ui.WaitForForm<FormManagement>();
            var grid = PositionGrid(Page<ControlPositions>(window, Ui.Run(() => position.Commitment), "Positionen"));
            return Base.Tests.ContextMenu.Select(grid, Ui.Run(() => position.Text));
        }

        /// <summary>
        /// Selects the object in the window and returns the control of its page with the caption.
        /// </summary>
        public static T Page<T>(FormManagement window, object obj, string caption) where T : Control
        {
            Ui.Run(() => window.Select(obj), window);
            return Page<T>(window, caption);
        }

        /// <summary>
        /// Brings the page with the caption of the object shown to the front, as a click on its
        /// tab does, and returns its control.
        /// </summary>
        public static T Page<T>(FormManagement window, string caption) where T : Control => Ui.Run(() =>
        {
            var tabs = Ui.Find<TabControl>(window, "_tabControl");
            var page = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == caption);
            tabs.SelectedTab = page;
            return (T)page.Controls[0];
        }, window);

        /// <summary>
        /// Clicks "Übernehmen", which the edits must have enabled.
        /// </summary>
        public static void Apply(FormManagement window) => Ui.Run(() =>
        {
            var button = Ui.Find<Button>(window, "_buttonSave");
            Assert.IsTrue(button.Enabled, "Übernehmen ist nicht freigegeben: " + window.Modified + " " + window.Savable);
            button.PerformClick();
            Assert.IsFalse(button.Enabled, "Die Änderungen sind nach dem Übernehmen noch offen.");
        }, window);

        /// <summary>
        /// Answers the next dialog of the type: fills it and clicks OK, which it must allow.
        /// </summary>
        public static void Answer<TForm>(Action<TForm> fill) where TForm : Form
        {
            var form = (TForm)Ui.WaitForForm(f => f is TForm && f.Modal, () => ProgramWithDatabase.Failure);
            Ui.Run(() => fill(form), form);
            var ok = Ui.Run(() => Ui.Find<Button>(form, "_buttonOK"), form);
            // A dialog may fill its lists in the background before it can be accepted.
            Ui.WaitUntil(() => Ui.Run(() => ok.Enabled, form), form.Text + ": " + Ui.Run(() => ((FormDialog)(Form)form).Status, form));
            Ui.ClickShown(ok);
            Ui.WaitUntil(() => Ui.Run(() => form.IsDisposed || !form.Visible), form.Text + " geschlossen");
        }

        /// <summary>
        /// Clicks the entry of the window's menu (posted, since it opens a dialog); while the
        /// window is active, its menu stands merged in the main menu.
        /// </summary>
        private static void ClickWindowMenu(FormManagement window, string caption)
        {
            Func<IEnumerable<ToolStripMenuItem>> items = () => window.Controls.OfType<MenuStrip>().Concat(new[] { ProgramWithDatabase.Main.MainMenuStrip })
                .SelectMany(m => Items(m.Items)).Where(i => Ui.Shown(i.Text) == caption).ToList();
            var item = Ui.Run(() => items().FirstOrDefault());
            Assert.IsNotNull(item, caption + " fehlt im Menü des Fensters.");
            Ui.Post(item.PerformClick);
        }

        private static TResult Confirm<TForm, TResult>(FormManagement window, string menu, Action<TForm> fill, Func<TResult> read)
            where TForm : Form where TResult : class
        {
            ClickWindowMenu(window, menu);
            Answer(fill);
            TResult result = null;
            Ui.WaitUntil(() => (result = Ui.Run(read)) != null, menu);
            return result;
        }

        private static IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items) =>
            items == null ? Enumerable.Empty<ToolStripMenuItem>() : items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(Items(i.DropDownItems)));
    }
}
