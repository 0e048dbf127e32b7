/*
 * Adds keyboard shortcuts to a report form. At construction it walks the form's whole control tree
 * once and caches the first control of each known kind. HandleKeyDown turns Alt+Enter into a click
 * on the OK button. SelectNextControl maps indexes 1 to 4 to whichever cached controls exist.
 * Controls added to the form after construction are never seen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class ReportFormKeyEventHandler
    {
        private Button _buttonExecute;
        private Button _buttonPrint;
        private ControlAccountingCircleSelector _controlAccountingCircleSelector;
        private ControlAccountingRowGrid _controlAccountingRowGrid;
        private C1FlexGrid _controlFlexGrid;
        private ControlPeriodPicker _controlPeriodPicker;
        private ControlSubtotalGrid _controlSubtotalGrid;

        /// <summary>
        /// ExploreControls runs only here, so the cached controls stay fixed for the lifetime of
        /// this handler.
        /// </summary>
        public ReportFormKeyEventHandler(FormStandard form)
        {
            Condition.ArgumentIsNotNull(form, nameof(form));

            ExploreControls(form);
        }

        private bool HasButtonExecute
        {
            get { return (_buttonExecute != null); }
        }

        private bool HasButtonPrint
        {
            get { return (this._buttonPrint != null); }
        }

        private bool HasControlAccountingCircleSelector
        {
            get { return (_controlAccountingCircleSelector != null); }
        }

        private bool HasControlAccountingRowGrid
        {
            get { return (_controlAccountingRowGrid != null); }
        }

        private bool HasControlFlexGrid
        {
            get { return (_controlFlexGrid != null); }
        }

        private bool HasControlPeriodPicker
        {
            get { return (this._controlPeriodPicker != null); }
        }

        private bool HasControlSubtotalGrid
        {
            get { return (_controlSubtotalGrid != null); }
        }

        /// <summary>
        /// KeyData includes the modifier keys, so only Alt+Enter alone matches, not, for example,
        /// Ctrl+Alt+Enter. A disabled execute button leaves the key unhandled. Setting Handled
        /// stops the key from being processed further after the click.
        /// </summary>
        public void HandleKeyDown(KeyEventArgs args)
        {
            // ALT + Enter = Generate Report

            if (args.KeyData == (Keys.Alt | Keys.Enter) &&
                HasButtonExecute && _buttonExecute.Enabled)
            {
                _buttonExecute.PerformClick();
                args.Handled = true;
            }
        }

        /// <summary>
        /// Returns true when a control was focused and false when the index maps to nothing, so the
        /// caller can fall back to its own handling. The order of the checks sets the priority.
        /// Index 2 prefers the period picker over the print button. Index 3 gives the print button
        /// only when the period picker took index 2, otherwise the row grid. Index 4 tries the row
        /// grid, then the subtotal grid, then the flex grid. Example: with a print button and a row
        /// grid but no period picker, 2 focuses print and 3 focuses the row grid.
        /// </summary>
        public bool SelectNextControl(int index)
        {
            if (index == 1 && HasControlAccountingCircleSelector)
            {
                _controlAccountingCircleSelector.Focus();
                return true;
            }

            if (index == 2 && HasControlPeriodPicker)
            {
                _controlPeriodPicker.Focus();
                return true;
            }

            if (index == 2 && HasButtonPrint)
            {
                _buttonPrint.Focus();
                return true;
            }

            // The print button moves to index 3 only when the period picker occupies index 2.
            if (index == 3 && HasControlPeriodPicker && HasButtonPrint)
            {
                _buttonPrint.Focus();
                return true;
            }

            if (index == 3 && HasControlAccountingRowGrid)
            {
                _controlAccountingRowGrid.Focus();
                return true;
            }

            if (index == 4 && HasControlAccountingRowGrid)
            {
                _controlAccountingRowGrid.Focus();
                return true;
            }

            if (index == 4 && HasControlSubtotalGrid)
            {
                _controlSubtotalGrid.Focus();
                return true;
            }

            if (index == 4 && HasControlFlexGrid)
            {
                _controlFlexGrid.Focus();
                return true;
            }

            return false;
        }

        private void ExploreControls(FormStandard form)
        {
            var controls = GetControls(form).ToList();

            _controlAccountingCircleSelector = controls.OfType<ControlAccountingCircleSelector>().FirstOrDefault();
            _controlPeriodPicker = controls.OfType<ControlPeriodPicker>().FirstOrDefault();
            _controlAccountingRowGrid = controls.OfType<ControlAccountingRowGrid>().FirstOrDefault();
            // The execute button is found by its DialogResult of OK, while the print button is
            // found by its Name.
            _buttonExecute = controls.OfType<Button>().FirstOrDefault(b => b.DialogResult == DialogResult.OK);
            _buttonPrint = controls.OfType<Button>().FirstOrDefault(b => b.Name == "_buttonPrint");

            // Grids are searched in order of preference, so at most one of the three grid fields
            // is ever set.
            if (_controlAccountingRowGrid == null)
            {
                _controlSubtotalGrid = controls.OfType<ControlSubtotalGrid>().FirstOrDefault();
            }

            if (_controlAccountingRowGrid == null && _controlSubtotalGrid == null)
            {
                _controlFlexGrid = controls.OfType<C1FlexGrid>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Recursive walk: it returns all direct children first, then the descendants of each child
        /// in turn, so FirstOrDefault prefers a direct child over a deeper match. Concat is lazy;
        /// the ToList in ExploreControls evaluates the whole tree once.
        /// </summary>
        private IEnumerable<Control> GetControls(Control control)
        {
            var controls = control.Controls.Cast<Control>().ToList();

            return controls.Concat(controls.SelectMany(GetControls));
        }
    }
}
