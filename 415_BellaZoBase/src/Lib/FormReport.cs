/*
 * Base report form whose grid field subclasses replace with their own grid. Pressing exactly
 * Ctrl+F3 raises DemandFilter with the distinct accounting circles behind the rows the grid shows,
 * and marks the key as handled.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;
using System.Windows.Forms;


namespace BellaZo.Base.Lib
{
    public partial class FormReport : FormStandard
    {
        protected ControlAccountingRowGrid ReportGrid = new ControlAccountingRowGrid();

        public FormReport()
        {
            InitializeComponent();

            KeyDown += FormReport_KeyDown;
        }

        public event EventHandler<TypedEventArgs<IEnumerable<AccountingCircle>>> DemandFilter;

        private void FormReport_KeyDown(object sender, KeyEventArgs e)
        {
            // Exact comparison: extra modifiers such as Shift do not trigger the filter.
            if (e.KeyData != (Keys.Control | Keys.F3)) return;

            OnDemandFilter();
            e.Handled = true;
        }

        private IEnumerable<AccountingCircle> GetAccountingCircles()
        {
            // Every row must be an AccountingCircleRow or the cast throws. The query is lazy, so
            // it reads the grid when the handler enumerates it.
            return ReportGrid.GetRowAccountsToShow().Select(ra => ((AccountingCircleRow)ra.AccountingRow).AccountingCircle).Distinct();
        }

        private void OnDemandFilter()
        {
            DemandFilter?.Invoke(this, new TypedEventArgs<IEnumerable<AccountingCircle>>(GetAccountingCircles()));
        }
    }
}
