using System;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// A chart with a cash account beside bank and revenues, four circles booked in January and
    /// February 2024 (bank 100 and 50, cash 30 and 7, each from the revenues), and a report on it:
    /// the row schema "1 Aktiva" (debit) with the rows "11 Bankguthaben" (bank) and
    /// "12 Kassenbestand" (cash), and "2 Erträge" (credit, revenues); the column schema holds the
    /// data columns "A" (January) and "B" (February). Saved as the program saves it.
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

                RowSchema = new RowSchema();
                Ui.Facade.Save(RowSchema);
                Ui.Facade.Save(new RowSchemaData(RowSchema, "Z" + number, "Bilanz " + number, ""));
                Assets = CreateRow(null, "1", "Aktiva", AccountingSide.Debit);
                BankRow = CreateRow(Assets, "11", "Bankguthaben", AccountingSide.Debit);
                CashRow = CreateRow(Assets, "12", "Kassenbestand", AccountingSide.Debit);
                Revenues = CreateRow(null, "2", "Erträge", AccountingSide.Credit);
                BankLink = CreateLink(BankRow, Chart.Bank);
                CreateLink(CashRow, Cash);
                CreateLink(Revenues, Chart.Revenue);

                ColumnSchema = new ColumnSchema();
                Ui.Facade.Save(ColumnSchema);
                Ui.Facade.Save(new ColumnSchemaData(ColumnSchema, "S" + number, "Monate " + number, ""));
                January31 = CreateColumn("A", "Januar", January);
                CreateColumn("B", "Februar", February);

                Report = new Report();
                Ui.Facade.Save(Report);
                Ui.Facade.Save(new ReportData(Report, "R" + number, "Bilanz " + number, "", RowSchema, ColumnSchema));
            });
            Book(Chart.Bank, new DateTime(2024, 1, 10), 100m);
            Book(Cash, new DateTime(2024, 1, 20), 30m);
            Book(Chart.Bank, new DateTime(2024, 2, 5), 50m);
            Book(Cash, new DateTime(2024, 2, 6), 7m);
        }

        public Chart Chart { get; }

        public MainAccount Cash { get; private set; }

        public IRowSchema RowSchema { get; private set; }

        public IRow Assets { get; private set; }

        public IRow BankRow { get; private set; }

        public IRow CashRow { get; private set; }

        public IRow Revenues { get; private set; }

        public ILink BankLink { get; private set; }

        public IColumnSchema ColumnSchema { get; private set; }

        /// <summary>
        /// The January column.
        /// </summary>
        public IColumn January31 { get; private set; }

        public IReport Report { get; private set; }

        public static MappingData Create(string number) => new MappingData(number);

        public static IRow CreateRow(IRowSchema schema, IRow parent, string number, string name, AccountingSide side, Switch @switch = Switch.Never, IRow alternative = null)
        {
            var row = new Row(schema, side);
            Ui.Facade.Save(row);
            Ui.Facade.Save(new RowData(row, parent, number, name, "", @switch, alternative, "", ""));
            return row;
        }

        /// <summary>
        /// A new version of the row with another switch and alternative row.
        /// </summary>
        public static void SetSwitch(IRow row, Switch @switch, IRow alternative) => ProgramSteps.Save(() =>
            Ui.Facade.Save(new RowData(row, row.ParentRow, row.Number, row.Name, "", @switch, alternative, "", "")));

        private IRow CreateRow(IRow parent, string number, string name, AccountingSide side) => CreateRow(RowSchema, parent, number, name, side);

        private static ILink CreateLink(IRow row, IAccount account)
        {
            var link = new Link(row, account);
            Ui.Facade.Save(link);
            Ui.Facade.Save(new LinkData(link, Switch.Never, null));
            return link;
        }

        private IColumn CreateColumn(string number, string name, DateTime begin)
        {
            var column = new Column(ColumnSchema);
            Ui.Facade.Save(column);
            Ui.Facade.Save(new ColumnData(column, number, name, "", ColumnType.Data, null, begin, begin.AddMonths(1).AddDays(-1), TransactionDataEnum.Both, null, null));
            return column;
        }

        private void Book(IAccount debit, DateTime date, decimal amount)
        {
            var user = MicroKernel.Singleton.GetPlugin<IPluginAuth>().Current;
            var circle = new AccountingCircle(Chart.Unit, null, Chart.DocumentType, user);
            circle.Add(new AccountingCircleData(date, date, "B1", "Einnahme", string.Empty, user));
            var row = new AccountingCircleRow(circle, amount, Chart.Unit, amount);
            row.Add(AccountingSide.Debit, debit);
            row.Add(AccountingSide.Credit, Chart.Revenue);
            circle.Add(row);
            ProgramSteps.TransactionData.Book(circle);
        }
    }
}
