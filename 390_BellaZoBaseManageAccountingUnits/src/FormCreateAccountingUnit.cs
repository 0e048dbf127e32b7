using BellaZo.Base.Lib;
using BellaZo.Base.ManageAccountingUnits.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BellaZo.Base.ManageAccountingUnits
{
    /// <summary>
    /// Dient dazu, um eine Einheit anzulegen: Nummer, Name, Beschreibung, Kürzel, Faktor und die
    /// Anzahl der Nachkommastellen (Exponent).
    /// </summary>
    public partial class FormCreateAccountingUnit : FormDialog
    {
        /// <summary>
        /// The units that exist; a new number must differ from theirs.
        /// </summary>
        private readonly List<IAccountingUnit> _accountingUnits = new List<IAccountingUnit>();

        public FormCreateAccountingUnit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Der Faktor, wie er eingegeben ist; ein leerer oder unlesbarer Faktor gilt als 1.
        /// </summary>
        public decimal Factor =>
            decimal.TryParse(_textBoxFactor.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var factor) ? factor : decimal.One;

        public string TextAbbreviation
        {
            get => _textBoxAbbreviation.Text.Trim();
            set => _textBoxAbbreviation.Text = value;
        }

        public string TextDescription
        {
            get => _controlNumberNameDescription.DisplayDescription;
            set => _controlNumberNameDescription.DisplayDescription = value;
        }

        public string TextName
        {
            get => _controlNumberNameDescription.DisplayName;
            set => _controlNumberNameDescription.DisplayName = value;
        }

        public string TextNumber
        {
            get => _controlNumberNameDescription.DisplayNumber;
            set => _controlNumberNameDescription.DisplayNumber = value;
        }

        /// <summary>
        /// Die Nachkommastellen; null, solange keine gültige Zahl von 0 bis 9 eingegeben ist.
        /// </summary>
        public byte? ValueExponent =>
            byte.TryParse(_textBoxExponent.Text.Trim(), NumberStyles.None, CultureInfo.CurrentCulture, out var exponent) && exponent <= 9 ? exponent : (byte?)null;

        public void AddRange(IEnumerable<IAccountingUnit> accountingUnits)
        {
            Condition.ArgumentIsNotNull(accountingUnits, nameof(accountingUnits));
            _accountingUnits.AddRange(accountingUnits);
            UpdateCanAccept();
        }

        /// <summary>
        /// Checks run in order and only the first failing reason is shown.
        /// </summary>
        protected override void UpdateCanAccept()
        {
            if (string.IsNullOrEmpty(TextNumber))
            {
                CanNotAccept(Resources.StatusEnterNumber);
            }
            else if (_accountingUnits.Available().IsOccupied(TextNumber))
            {
                CanNotAccept(Resources.StatusNumberExists);
            }
            else if (string.IsNullOrWhiteSpace(TextName))
            {
                CanNotAccept(Resources.StatusEnterName);
            }
            else if (string.IsNullOrEmpty(TextAbbreviation))
            {
                CanNotAccept(Resources.StatusEnterAbbreviation);
            }
            else if (ValueExponent == null)
            {
                CanNotAccept(Resources.StatusEnterExponent);
            }
            else
            {
                CanAccept(Resources.StatusReady);
            }
        }

        private void _control_Changed(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }
    }
}
