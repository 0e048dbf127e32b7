using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BellaZo.Base.ManageAccountingUnits
{
    /// <summary>
    /// Dient dazu, um Einheiten verwalten zu können: die Liste der Einheiten und die Anzeige der
    /// ausgewählten mit Nummer, Name, Beschreibung, Kürzel und Faktor.
    /// </summary>
    public partial class ControlAccountingUnits : ControlStandard
    {
        private bool _allowEdit = true;

        public ControlAccountingUnits()
        {
            InitializeComponent();

            // No unit is selected yet, so the editor starts read-only.
            UpdateReadOnly();
        }

        /// <summary>
        /// Tritt auf, wenn die ausgewählte Einheit verlassen wird (solange sie noch ausgewählt ist).
        /// </summary>
        public event EventHandler AccountingUnitUnSelected
        {
            add { _controlAccountingUnitList.ItemUnSelected += value; }
            remove { _controlAccountingUnitList.ItemUnSelected -= value; }
        }

        /// <summary>
        /// Tritt auf, wenn eine neue Einheit angelegt werden soll.
        /// </summary>
        public event EventHandler DemandNew;

        public string AccountingUnitAbbreviation => _textBoxAbbreviation.Text.Trim();

        public string AccountingUnitDescription => _controlNumberNameDescription.DisplayDescription;

        /// <summary>
        /// Der Faktor, wie er eingegeben ist; ein unlesbarer Faktor gilt als 1.
        /// </summary>
        public decimal AccountingUnitFactor =>
            decimal.TryParse(_textBoxFactor.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var factor) ? factor : decimal.One;

        public string AccountingUnitName => _controlNumberNameDescription.DisplayName;

        public string AccountingUnitNumber => _controlNumberNameDescription.DisplayNumber;

        public bool AllowCreate
        {
            get => _toolStripMenuItemCreate.Enabled;
            set => _toolStripMenuItemCreate.Enabled = value;
        }

        public bool AllowEdit
        {
            get => _allowEdit;
            set
            {
                _allowEdit = value;
                UpdateReadOnly();
            }
        }

        public IAccountingUnit Selected
        {
            get => (IAccountingUnit)_controlAccountingUnitList.Selected;
            set => _controlAccountingUnitList.Selected = value;
        }

        public void Add(IEnumerable<IAccountingUnit> accountingUnits)
        {
            Condition.ArgumentIsNotNull(accountingUnits, nameof(accountingUnits));
            var listed = _controlAccountingUnitList.GetValues<IAccountingUnit>();
            foreach (var accountingUnit in accountingUnits)
            {
                if (!listed.Contains(accountingUnit))
                {
                    _controlAccountingUnitList.Add(accountingUnit);
                    listed.Add(accountingUnit);
                }
            }
        }

        /// <summary>
        /// Zeigt die gespeicherten Werte der ausgewählten Einheit wieder an.
        /// </summary>
        public void Reset()
        {
            SetValues(Selected);
        }

        private void SetValues(IAccountingUnit accountingUnit)
        {
            _controlNumberNameDescription.BeginUpdate();
            _controlNumberNameDescription.Clear();
            _textBoxAbbreviation.Text = string.Empty;
            _textBoxFactor.Text = string.Empty;
            _textBoxExponent.Text = string.Empty;
            if (accountingUnit != null)
            {
                _controlNumberNameDescription.DisplayNumber = accountingUnit.Number;
                _controlNumberNameDescription.DisplayName = accountingUnit.Name;
                _controlNumberNameDescription.DisplayDescription = accountingUnit.Description;
                _textBoxAbbreviation.Text = accountingUnit.Abbreviation;
                _textBoxFactor.Text = accountingUnit.Factor.ToString(CultureInfo.CurrentCulture);
                _textBoxExponent.Text = accountingUnit.Exponent.ToString(CultureInfo.CurrentCulture);
            }
            _controlNumberNameDescription.EndUpdate();
            UpdateReadOnly();
        }

        private void UpdateReadOnly()
        {
            // Editable only while a unit is selected and editing is allowed; the exponent of a
            // unit never changes.
            var readOnly = Selected == null || !_allowEdit;
            _controlNumberNameDescription.ReadOnly = readOnly;
            _textBoxAbbreviation.ReadOnly = readOnly;
            _textBoxFactor.ReadOnly = readOnly;
        }

        private void _controlAccountingUnitList_Changed(object sender, EventArgs e)
        {
            // The editor is filled before Changed is raised, so handlers see the new selection.
            SetValues(Selected);
            OnChanged();
        }

        private void _controlValue_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void _toolStripMenuItemCreate_Click(object sender, EventArgs e)
        {
            DemandNew?.Invoke(this, EventArgs.Empty);
        }
    }
}
