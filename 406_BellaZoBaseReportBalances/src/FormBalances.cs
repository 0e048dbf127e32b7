/*
 * Shows account balances in a subtotal grid with one amount column and passes value colour
 * settings through to that grid. AddBalances stores the balances, adds a column formatted with
 * DefaultAccountingUnit, then adds one node for each balance that has an account and a "∅" node
 * for a balance without one. DefaultAccountingUnit must be set before AddBalances is called,
 * because the new column reads its NumberFormatInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.Base.ReportBalances.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportBalances
{
    public partial class FormBalances : FormStandard, ISettingValueColors, IControlDefaultAccountingUnit
    {
        /// <summary>
        /// Collects the balances from every AddBalances call. Each call also adds a new grid
        /// column, so two calls give two amount columns.
        /// </summary>
        private readonly List<SimpleBalance> _balances = new List<SimpleBalance>();

        public FormBalances()
        {
            InitializeComponent();
        }

        public void AddBalances(IEnumerable<SimpleBalance> balances)
        {
            _balances.AddRange(balances);
            var columnIndex = _controlSubtotalGrid.AddColumn(DefaultAccountingUnit.NumberFormatInfo, false,
                Resources.ColumnCaption);
            // Rows are sorted by account number, then by name, and each row's text is the short
            // date of the last change.
            foreach (var balance in balances.Where(b => b.Account != null).OrderBy(b => b.Account.Number)
                .ThenBy(b => b.Account.Name))
                _controlSubtotalGrid.AddNode(balance, balance.LastChange.ToShortDateString(),
                    new Dictionary<int, decimal> {{columnIndex, balance.Amount}});

            // Single throws if more than one balance has no account, so a call may hold at most
            // one such balance.
            if (balances.Any(b => b.Account == null))
            {
                _controlSubtotalGrid.AddNode(null, "∅", string.Empty, string.Empty,
                    new Dictionary<int, decimal> {{columnIndex, balances.Single(b => b.Account == null).Amount}});
            }
        }

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion


        #region ISettingValueColors implementation

        public IAccountingUnit DefaultAccountingUnit { get; set; }

        /// <summary>
        /// These colour properties hold no state of their own and read and write the grid's colours
        /// directly.
        /// </summary>
        public System.Drawing.Color TextColorNegative
        {
            get => _controlSubtotalGrid.TextColorNegative;
            set => _controlSubtotalGrid.TextColorNegative = value;
        }

        public System.Drawing.Color TextColorPositive
        {
            get => _controlSubtotalGrid.TextColorPositive;
            set => _controlSubtotalGrid.TextColorPositive = value;
        }

        public System.Drawing.Color TextColorZero
        {
            get => _controlSubtotalGrid.TextColorZero;
            set => _controlSubtotalGrid.TextColorZero = value;
        }

        #endregion
    }
}
