using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Controls;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Mapping.CreateColumn;
using BellaZo.Mapping.CreateLinks;
using BellaZo.Mapping.CreateReport;
using BellaZo.Mapping.CreateRow;
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.Management;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// A chart with a cash account beside bank and revenues, four circles booked in its booking form
    /// in January and February 2024 (bank 100 and 50, cash 30 and 7, each from the revenues), and a
    /// report on it, made as the user makes it in the report management window: the row schema
    /// "Z..." with its top rows "1 Soll" and "2 Haben", the rows "11 Bankguthaben" (bank) and
    /// "12 Kassenbestand" (cash) below the first and "21 Umsatzerlöse" (revenues) below the second,
    /// linked to their accounts; the column schema "S..." with the data columns "A" (January) and
    /// "B" (February).
    /// </summary>
    internal sealed class MappingData
    {
        public static readonly DateTime January = new DateTime(2024, 1, 1);
        public static readonly DateTime February = new DateTime(2024, 2, 1);

        private MappingData(string number)
        {
            Chart = ProgramSteps.CreateChart(number);
            ProgramSteps.Save(() =>
            {
                Cash = new MainAccount(Chart.Class);
                Ui.Facade.Save(Cash);
                Ui.Facade.Save(new AccountData(Cash, "1000", "Kasse", "", new DateTime(2000, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
            });
            var form = MappingSteps.OpenManagement();
            try
            {
                RowSchema = CreateRowSchema(form, "Z" + number, "Bilanz " + number);
                Assets = Ui.Run(() => RowSchema.GetAvailableRootRows().First());
                Revenues = Ui.Run(() => RowSchema.GetAvailableRootRows().Last());
                BankRow = CreateRow(form, Assets, "11", "Bankguthaben");
                CashRow = CreateRow(form, Assets, "12", "Kassenbestand");
                RevenueRow = CreateRow(form, Revenues, "21", "Umsatzerlöse");
                BankLink = CreateLink(form, BankRow, Chart.Bank);
                CreateLink(form, CashRow, Cash);
                CreateLink(form, RevenueRow, Chart.Revenue);

                ColumnSchema = CreateColumnSchema(form, "S" + number, "Monate " + number);
                January31 = CreateColumn(form, "A", "Januar", January);
                CreateColumn(form, "B", "Februar", February);

                MappingSteps.Create<FormCreateReport>(form, "Report...", dialog =>
                {
                    var control = Ui.Find<BellaZo.Mapping.Lib.ControlReport>(dialog, "_controlReport");
                    control.ReportNumber = "R" + number;
                    control.ReportName = "Bilanz " + number;
                    control.ReportRowSchema = RowSchema;
                    control.ReportColumnSchema = ColumnSchema;
                });
                Report = MappingSteps.Created(() => Ui.Facade.GetAvailable<IReport>().SingleOrDefault(r => r.Number == "R" + number));
            }
            finally
            {
                MappingSteps.Close(form);
            }
            Book("B1", "1200", new DateTime(2024, 1, 10), "10000");
            Book("B2", "1000", new DateTime(2024, 1, 20), "3000");
            Book("B3", "1200", new DateTime(2024, 2, 5), "5000");
            Book("B4", "1000", new DateTime(2024, 2, 6), "700");
        }

        public Chart Chart { get; }

        public MainAccount Cash { get; private set; }

        public IRowSchema RowSchema { get; }

        /// <summary>
        /// The top row of the debit side.
        /// </summary>
        public IRow Assets { get; }

        public IRow BankRow { get; }

        public IRow CashRow { get; }

        /// <summary>
        /// The top row of the credit side.
        /// </summary>
        public IRow Revenues { get; }

        public IRow RevenueRow { get; }

        public ILink BankLink { get; }

        public IColumnSchema ColumnSchema { get; }

        /// <summary>
        /// The January column.
        /// </summary>
        public IColumn January31 { get; }

        public IReport Report { get; }

        public static MappingData Create(string number) => new MappingData(number);

        /// <summary>
        /// Erstellen > Zeilen-Schema... with the number and name typed in.
        /// </summary>
        public static IRowSchema CreateRowSchema(FormManagement form, string number, string name, Action<FormCreateSchema<IRowSchema>> fill = null)
        {
            MappingSteps.Create<FormCreateSchema<IRowSchema>>(form, "Zeilen-Schema...", dialog =>
            {
                var control = Ui.Find<ControlNumberNameDescription>(dialog, "_controlNumberNameDescription");
                control.DisplayNumber = number;
                control.DisplayName = name;
                fill?.Invoke(dialog);
            });
            return MappingSteps.Created(() => Ui.Facade.GetAvailable<IRowSchema>().SingleOrDefault(s => s.Number == number));
        }

        /// <summary>
        /// Erstellen > Create row... with the schema and the parent row chosen in the dialog.
        /// </summary>
        public static IRow CreateRow(FormManagement form, IRow parent, string number, string name)
        {
            MappingSteps.Create<FormCreateRow>(form, "Create row...", dialog =>
            {
                Ui.Find<ComboBoxVisibleUniqueObjectExtended>(dialog, "_comboBoxRowSchema").Selected = parent.Schema;
                dialog.RowParent = parent;
                dialog.RowNumber = number;
                Ui.Find<ControlNumberNameDescription>(dialog, "_controlNumberNameDescription").DisplayName = name;
            });
            return MappingSteps.Created(() => parent.GetAvailableRows().SingleOrDefault(r => r.Number == number));
        }

        /// <summary>
        /// Erstellen > Create/Link ... with the schema and row chosen and the account checked among
        /// the client's accounts not linked yet.
        /// </summary>
        private ILink CreateLink(FormManagement form, IRow row, IAccount account)
        {
            MappingSteps.Create<FormCreateLinks>(form, "Create/Link ...", dialog =>
            {
                dialog.RowSchema = row.Schema;
                dialog.Row = row;
                Ui.Find<ControlNavigator>(dialog, "_navigator").MandatoryClient = Chart.Client;
                MappingSteps.CheckAccount(dialog, account);
            });
            return MappingSteps.Created(() => row.GetAvailableLinks().SingleOrDefault(l => l.Account == account));
        }

        private IColumnSchema CreateColumnSchema(FormManagement form, string number, string name)
        {
            MappingSteps.Create<FormCreateSchema<IColumnSchema>>(form, "Spaltenschema..", dialog =>
            {
                var control = Ui.Find<ControlNumberNameDescription>(dialog, "_controlNumberNameDescription");
                control.DisplayNumber = number;
                control.DisplayName = name;
            });
            return MappingSteps.Created(() => Ui.Facade.GetAvailable<IColumnSchema>().SingleOrDefault(s => s.Number == number));
        }

        /// <summary>
        /// Erstellen > Spalte...: a data column of the month that begins on the day.
        /// </summary>
        private IColumn CreateColumn(FormManagement form, string number, string name, DateTime begin)
        {
            MappingSteps.Create<FormCreateColumn>(form, "Spalte...", dialog =>
            {
                dialog.ColumnSchema = ColumnSchema;
                dialog.ColumnNumber = number;
                dialog.ColumnName = name;
                dialog.ColumnType = ColumnType.Data;
                dialog.ColumnTransactionData = TransactionDataEnum.Both;
                dialog.ColumnBeginValue = begin;
                dialog.ColumnEndValue = begin.AddMonths(1).AddDays(-1);
            });
            return MappingSteps.Created(() => ColumnSchema.GetAvailableColumns().SingleOrDefault(c => c.Number == number));
        }

        /// <summary>
        /// Buchhaltung > Buchen: the amount (typed in cents) from the revenues onto the account, on
        /// the day, booked with the form's button.
        /// </summary>
        private void Book(string document, string account, DateTime date, string amount)
        {
            var form = BookingSteps.Open();
            try
            {
                BookingSteps.Header(form, Chart, document, "Einnahme");
                Ui.Run(() =>
                {
                    var header = Ui.Find<ControlAccountingCircle>(form, "_controlAccountingCircle");
                    header.AccountingDate = date;
                    header.DocumentDate = date;
                }, form);
                BookingSteps.Enter(form, account, "8400", amount);
                BookingSteps.Book(form, DialogAnswerer.MessageBox("Buchen", DialogResult.Yes));
                // The booking goes on after the question; the reports read it once the journal holds it.
                Ui.WaitUntil(() => ProgramSteps.ReadJournal(Chart.Client).Any(r => r.Split(' ')[1] == document), "Buchung " + document);
            }
            finally
            {
                BookingSteps.Close(form);
            }
        }
    }
}
