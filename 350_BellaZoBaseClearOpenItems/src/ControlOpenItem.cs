/*
 * A user control that asks whether to create a new open item, entered as number, name and
 * description, or to reuse an existing open-item account picked from a combo box. Two radio
 * buttons choose the mode; their handlers call CustomizeControl, which shows the entry rows or the
 * combo row. Every edit, selection or mode switch raises OnChanged so the host can react. Callers
 * fill the combo through AddRange and read the outcome through the properties.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaZo.Base.ClearOpenItems
{
    public partial class ControlOpenItem : ControlStandard
    {
        public ControlOpenItem()
        {
            InitializeComponent();

            _radioButtonOpenItemUseExisting.CheckedChanged += _radioButtonOpenItemUseExisting_CheckedChanged;
            _radioButtonOpenItemNew.CheckedChanged += _radioButtonOpenItemNew_CheckedChanged;
            _controlNumberNameDescription.Changed += (a, b) => { OnChanged(); };
            _comboBoxOpenItems.SelectedChanged += (a, b) => { OnChanged(); };

            // Checking this after the handlers are wired fires CheckedChanged, so the first layout
            // already shows the entry rows and hides the combo row.
            _radioButtonOpenItemNew.Checked = true;
        }

        public bool CreateNewOpenItem
        {
            get { return _radioButtonOpenItemNew.Checked; }
        }

        public string OpenItemDescription
        {
            get { return _controlNumberNameDescription.DisplayDescription; }
            set { _controlNumberNameDescription.DisplayDescription = value; }
        }

        public string OpenItemName
        {
            get { return _controlNumberNameDescription.DisplayName; }
            set { _controlNumberNameDescription.DisplayName = value; }
        }

        public string OpenItemNumber
        {
            get { return _controlNumberNameDescription.DisplayNumber; }
            set { _controlNumberNameDescription.DisplayNumber = value; }
        }

        public IOpenItemAccount SelectedOpenItemAccount
        {
            // The as cast yields null when the selected object is not an IOpenItemAccount.
            get { return _comboBoxOpenItems.Selected as IOpenItemAccount; }
        }

        public bool UseExistingOpenItem
        {
            get { return _radioButtonOpenItemUseExisting.Checked; }
        }

        public void AddRange(IEnumerable<IOpenItemAccount> openItems)
        {
            Condition.ArgumentIsNotNull(openItems, nameof(openItems));

            // The combo is cleared first, so each call replaces the list rather than appending to
            // it.
            _comboBoxOpenItems.Clear();
            _comboBoxOpenItems.Add(openItems);
        }

        private void CustomizeControl()
        {
            // If neither button is checked, the layout is left unchanged.
            if (CreateNewOpenItem)
            {
                // 24 matches the absolute row height the designer gives these rows.
                _tableLayoutPanel0.SetRowsVisible(_controlNumberNameDescription, true, 24);
                _tableLayoutPanel0.SetRowVisible(_comboBoxOpenItems, false, 24);
            }
            else if (UseExistingOpenItem)
            {
                _tableLayoutPanel0.SetRowsVisible(_controlNumberNameDescription, false, 24);
                _tableLayoutPanel0.SetRowVisible(_comboBoxOpenItems, true, 24);
            }
        }

        private void _radioButtonOpenItemNew_CheckedChanged(object sender, EventArgs e)
        {
            if (_radioButtonOpenItemNew.Checked)
            {
                CustomizeControl();
            }

            // Runs for the button losing its check as well as the one gaining it, so one mode
            // switch raises OnChanged twice.
            OnChanged();
        }

        private void _radioButtonOpenItemUseExisting_CheckedChanged(object sender, EventArgs e)
        {
            if (_radioButtonOpenItemUseExisting.Checked)
            {
                CustomizeControl();
            }

            OnChanged();
        }
    }
}
