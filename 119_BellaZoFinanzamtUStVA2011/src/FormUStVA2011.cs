/*
 * Builds the table of the advance VAT return from _LINES, one row per line, with link labels for
 * the Kennziffern and labels for their amounts. Four dictionaries keyed by Kennziffer let amounts
 * be written and read back. The form only raises events: choosing a client or a period re-enables
 * the execute button through UpdateButton, the button raises DemandSubtotals, and a click on a
 * Kennziffer raises SelectKennzifferAccounts. The amounts arrive through Set, which formats them
 * with the accounting unit and enables the Excel button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib.Properties;
using BellaZo.Finanzamt.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Finanzamt.UStVA2011
{
    /// <summary>
    /// The advance VAT return 2011 of a client over a period: the lines of the form with their
    /// Kennziffern (a click on one assigns its accounts), the amounts computed on demand and their
    /// Excel export (ExcelExporterUStVA, which reads the table of the lines). No part held it.
    /// </summary>
    public sealed partial class FormUStVA2011 : FormStandard, ISettingBeginEnd, ISettingMandatoryClient
    {
        /// <summary>
        /// The lines of the form: a heading (no Kennziffer), or the description with the Kennziffer
        /// of the base and that of the tax (0: none) and the kind of the first one.
        /// </summary>
        private static readonly object[][] _LINES =
        {
            new object[] { "Lieferungen und sonstige Leistungen (einschließlich unentgeltlicher Wertabgaben)" },
            new object[] { "Steuerfreie Umsätze mit Vorsteuerabzug" },
            new object[] { "Innergemeinschaftliche Lieferungen an Abnehmer mit USt-IdNr.", 41, 0, UStVAKennzifferArt.NurBemessungsgrundlage },
            new object[] { "Innergemeinschaftliche Lieferungen neuer Fahrzeuge an Abnehmer ohne USt-IdNr.", 44, 0, UStVAKennzifferArt.NurBemessungsgrundlage },
            new object[] { "Innergemeinschaftliche Lieferungen neuer Fahrzeuge außerhalb eines Unternehmens", 49, 0, UStVAKennzifferArt.NurBemessungsgrundlage },
            new object[] { "Weitere steuerfreie Umsätze mit Vorsteuerabzug", 43, 0, UStVAKennzifferArt.NurBemessungsgrundlage },
            new object[] { "Steuerfreie Umsätze ohne Vorsteuerabzug" },
            new object[] { "Umsätze nach § 4 Nr. 8 bis 28 UStG", 48, 0, UStVAKennzifferArt.NurBemessungsgrundlage },
            new object[] { "Steuerpflichtige Umsätze" },
            new object[] { "zum Steuersatz von 19 %", 81, 0, UStVAKennzifferArt.KombinationBemessungsgrundlageUndSteuer },
            new object[] { "zum Steuersatz von 7 %", 86, 0, UStVAKennzifferArt.KombinationBemessungsgrundlageUndSteuer },
            new object[] { "zu anderen Steuersätzen", 35, 36, UStVAKennzifferArt.BemessungsgrundlageBeiDoppelKennzeichen },
            new object[] { "Lieferungen land- und forstwirtschaftlicher Betriebe an Abnehmer mit USt-IdNr.", 77, 0, UStVAKennzifferArt.NurBemessungsgrundlage },
            new object[] { "Umsätze, für die eine Steuer nach § 24 UStG zu entrichten ist", 76, 80, UStVAKennzifferArt.BemessungsgrundlageBeiDoppelKennzeichen },
            new object[] { "Innergemeinschaftliche Erwerbe" },
            new object[] { "Steuerfreie innergemeinschaftliche Erwerbe", 91, 0, UStVAKennzifferArt.NurBemessungsgrundlage },
            new object[] { "zum Steuersatz von 19 %", 89, 0, UStVAKennzifferArt.KombinationBemessungsgrundlageUndSteuer },
            new object[] { "zum Steuersatz von 7 %", 93, 0, UStVAKennzifferArt.KombinationBemessungsgrundlageUndSteuer },
            new object[] { "zu anderen Steuersätzen", 95, 98, UStVAKennzifferArt.BemessungsgrundlageBeiDoppelKennzeichen },
            new object[] { "neuer Fahrzeuge von Lieferern ohne USt-IdNr. zum allgemeinen Steuersatz", 94, 96, UStVAKennzifferArt.BemessungsgrundlageBeiDoppelKennzeichen },
            new object[] { "Ergänzende Angaben zu Umsätzen" },
            new object[] { "Lieferungen des ersten Abnehmers bei innergemeinschaftlichen Dreiecksgeschäften", 42, 0, UStVAKennzifferArt.NurBemessungsgrundlage },
            new object[] { "Steuerpflichtige Umsätze, für die der Leistungsempfänger die Steuer schuldet", 60, 0, UStVAKennzifferArt.NurBemessungsgrundlage },
            new object[] { "Nicht steuerbare sonstige Leistungen im übrigen Gemeinschaftsgebiet", 21, 0, UStVAKennzifferArt.NurBemessungsgrundlage },
            new object[] { "Übrige nicht steuerbare Umsätze", 45, 0, UStVAKennzifferArt.NurBemessungsgrundlage },
            new object[] { "Leistungsempfänger als Steuerschuldner (§ 13b UStG)" },
            new object[] { "Sonstige Leistungen eines im übrigen Gemeinschaftsgebiet ansässigen Unternehmers", 46, 47, UStVAKennzifferArt.BemessungsgrundlageBeiDoppelKennzeichen },
            new object[] { "Andere Leistungen", 84, 85, UStVAKennzifferArt.BemessungsgrundlageBeiDoppelKennzeichen },
            new object[] { "Abziehbare Vorsteuerbeträge" },
            new object[] { "Vorsteuerbeträge aus Rechnungen von anderen Unternehmern", 0, 66, UStVAKennzifferArt.NurSteuer },
            new object[] { "Vorsteuerbeträge aus dem innergemeinschaftlichen Erwerb von Gegenständen", 0, 61, UStVAKennzifferArt.NurSteuer },
            new object[] { "Entstandene Einfuhrumsatzsteuer", 0, 62, UStVAKennzifferArt.NurSteuer },
            new object[] { "Vorsteuerbeträge aus Leistungen im Sinne des § 13b UStG", 0, 67, UStVAKennzifferArt.NurSteuer },
            new object[] { "Andere Steuerbeträge" },
            new object[] { "In Rechnungen unrichtig oder unberechtigt ausgewiesene Steuerbeträge", 0, 69, UStVAKennzifferArt.NurSteuer },
        };

        /// <summary>
        /// The amount label beside each Kennziffer; the base and tax Kennziffern of one line each
        /// have their own entry.
        /// </summary>
        private readonly Dictionary<int, Label> _amounts = new Dictionary<int, Label>();

        /// <summary>
        /// The kind of each Kennziffer. Its keys are exactly the Kennziffern in the table, so Set
        /// skips subtotals of any other number, and GetKennzifferArt throws KeyNotFoundException
        /// for them.
        /// </summary>
        private readonly Dictionary<int, UStVAKennzifferArt> _arts = new Dictionary<int, UStVAKennzifferArt>();

        /// <summary>
        /// The link label of each Kennziffer, recoloured by SetConfigured.
        /// </summary>
        private readonly Dictionary<int, LinkLabel> _kennziffern = new Dictionary<int, LinkLabel>();

        /// <summary>
        /// The tax beside the base of a line whose Kennziffer stands for both.
        /// </summary>
        private readonly Dictionary<int, Label> _taxes = new Dictionary<int, Label>();

        public FormUStVA2011()
        {
            InitializeComponent();
            AddLines();
        }

        /// <summary>
        /// Raised when the accounts of a Kennziffer are to be chosen.
        /// </summary>
        public event EventHandler<KennzifferEventArgs> SelectKennzifferAccounts;

        /// <summary>
        /// Raised when the amounts are to be computed (Set).
        /// </summary>
        public event EventHandler DemandSubtotals;

        public IAccountingUnit AccountingUnit { get; set; }

        public DateTime? Begin
        {
            get { return _controlPeriodPicker.Begin; }
            set { _controlPeriodPicker.Begin = value; }
        }

        public DateTime? End
        {
            get { return _controlPeriodPicker.End; }
            set { _controlPeriodPicker.End = value; }
        }

        public IMandatoryClient MandatoryClient
        {
            get { return (IMandatoryClient)_comboBoxMandatoryClient.Selected; }
            set { _comboBoxMandatoryClient.Selected = value; }
        }

        public bool VisibleMandatoryClient
        {
            get { return _comboBoxMandatoryClient.Visible; }
            set { _comboBoxMandatoryClient.Visible = value; }
        }

        public void AddDatePeriods(params DatePeriod[] datePeriods)
        {
            _controlPeriodPicker.AddDatePeriods(datePeriods);
        }

        [AddData(AddDataEnum.Subordinate)]
        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));
            _comboBoxMandatoryClient.Add(mandatoryClients);
        }

        public void BeginUpdate()
        {
            // The wait cursor and the suspended layout last until EndUpdate, so the two calls must
            // be paired.
            Cursor = Cursors.WaitCursor;
            _tableLayoutPanel.SuspendLayout();
        }

        /// <summary>
        /// Empties the amounts.
        /// </summary>
        public void Clear()
        {
            // Both the base labels and the tax labels are emptied; the Kennziffer links keep their
            // colours.
            foreach (var label in _amounts.Values.Concat(_taxes.Values))
            {
                label.Text = string.Empty;
            }
            // Export stays off until Set shows amounts again, so an emptied table is never
            // exported.
            _buttonExcel.Enabled = false;
        }

        public void EndUpdate()
        {
            _tableLayoutPanel.ResumeLayout();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// The exporter of the lines as they show, for the client and period chosen.
        /// </summary>
        public ExcelExporterUStVA GetExcelExporter()
        {
            // An unset begin or end reaches the exporter as DateTime's default value.
            var parameter = new ReportParameterDefault
            {
                MandatoryClient = MandatoryClient,
                Begin = Begin.GetValueOrDefault(),
                End = End.GetValueOrDefault(),
                TransactionData = TransactionDataEnum.RealData
            };
            return new ExcelExporterUStVA(AccountingUnit, parameter, _tableLayoutPanel);
        }

        public UStVAKennzifferArt GetKennzifferArt(int kennziffer)
        {
            return _arts[kennziffer];
        }

        public IEnumerable<int> GetKennziffern()
        {
            // ToList returns a new list, so callers may keep it while the dictionary changes.
            return _arts.Keys.ToList();
        }

        /// <summary>
        /// The amount shown beside the Kennziffer, as text; empty while none is computed.
        /// </summary>
        public string GetAmount(int kennziffer)
        {
            // Throws KeyNotFoundException for a number not in the table. For a combined Kennziffer
            // this is the base amount; the tax is kept separately in _taxes.
            return _amounts[kennziffer].Text;
        }

        /// <summary>
        /// Shows the amounts of the subtotals: the base or the tax, as the kind of their
        /// Kennziffer tells, both for a Kennziffer of base and tax.
        /// </summary>
        public void Set(IEnumerable<UStVASubtotal> subtotals)
        {
            Condition.ArgumentIsNotNull(subtotals, nameof(subtotals));
            // Cleared first, so a Kennziffer missing from the subtotals shows empty instead of an
            // old amount.
            Clear();
            // Subtotals of Kennziffern not in the table are ignored, and a repeated Kennziffer
            // overwrites the earlier amount.
            foreach (var subtotal in subtotals.Where(s => _arts.ContainsKey(s.Kennziffer)))
            {
                switch (_arts[subtotal.Kennziffer])
                {
                    // For example, Kennziffer 81 shows its Source as the base in column 2 and its
                    // Split as the tax in column 4.
                    case UStVAKennzifferArt.KombinationBemessungsgrundlageUndSteuer:
                        _amounts[subtotal.Kennziffer].Text = Format(subtotal.Source);
                        _taxes[subtotal.Kennziffer].Text = Format(subtotal.Split);
                        break;
                    // Tax Kennziffern show Split, both one standing beside a base number and one
                    // whose line has no base.
                    case UStVAKennzifferArt.SteuerBeiDoppelkennzeichen:
                    case UStVAKennzifferArt.NurSteuer:
                        _amounts[subtotal.Kennziffer].Text = Format(subtotal.Split);
                        break;
                    // The base kinds, for example 41 (NurBemessungsgrundlage) and 35
                    // (BemessungsgrundlageBeiDoppelKennzeichen), show Source.
                    default:
                        _amounts[subtotal.Kennziffer].Text = Format(subtotal.Source);
                        break;
                }
            }
            _buttonExcel.Enabled = true;
        }

        /// <summary>
        /// The Kennziffern with accounts show as links, the others grey.
        /// </summary>
        public void SetConfigured(List<int> kennziffern)
        {
            Condition.ArgumentIsNotNull(kennziffern, nameof(kennziffern));
            foreach (var pair in _kennziffern)
            {
                // Listed numbers that are not in the table are ignored, and a Kennziffer not
                // listed turns grey again.
                pair.Value.LinkColor = kennziffern.Contains(pair.Key) ? SystemColors.HotTrack : SystemColors.GrayText;
            }
        }

        private void AddAmount(int kennziffer, int column, int row, Dictionary<int, Label> labels)
        {
            var label = new Label { AutoSize = true, Anchor = AnchorStyles.Right, TextAlign = ContentAlignment.MiddleRight };
            // Assignment by indexer, so a second label for the same Kennziffer replaces the first
            // one in the dictionary.
            labels[kennziffer] = label;
            _tableLayoutPanel.Controls.Add(label, column, row);
        }

        private void AddKennziffer(int kennziffer, UStVAKennzifferArt art, int column, int row)
        {
            var link = new LinkLabel { AutoSize = true, Anchor = AnchorStyles.Left, Text = kennziffer.ToString(), LinkColor = SystemColors.GrayText };
            // The lambda captures this call's kennziffer, so each link reports its own number.
            link.LinkClicked += (sender, e) => OnSelectKennzifferAccounts(new KennzifferEventArgs { Kennziffer = kennziffer });
            _kennziffern[kennziffer] = link;
            _arts[kennziffer] = art;
            _tableLayoutPanel.Controls.Add(link, column, row);
            AddAmount(kennziffer, column + 1, row, _amounts);
        }

        /// <summary>
        /// A row of the table for each line: description, Kennziffer and amount of the base,
        /// Kennziffer and amount of the tax.
        /// </summary>
        private void AddLines()
        {
            _tableLayoutPanel.SuspendLayout();
            // One row per entry of _LINES, headings included, so each row index equals the entry's
            // index.
            _tableLayoutPanel.RowCount = _LINES.Length;
            for (var row = 0; row < _LINES.Length; row++)
            {
                var line = _LINES[row];
                _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                var description = new Label { AutoSize = true, Anchor = AnchorStyles.Left, Text = (string)line[0], Margin = new Padding(3, 4, 3, 4) };
                // A one-element entry is a heading: bold, with more space above it, and without a
                // Kennziffer or an amount.
                if (line.Length == 1)
                {
                    description.Font = new Font(Font, FontStyle.Bold);
                    description.Margin = new Padding(3, 10, 3, 2);
                    _tableLayoutPanel.Controls.Add(description, 0, row);
                    continue;
                }
                _tableLayoutPanel.Controls.Add(description, 0, row);
                // The other entries must hold four elements of these types; a base or tax of 0
                // leaves that Kennziffer column empty.
                int baseKennziffer = (int)line[1], taxKennziffer = (int)line[2];
                var art = (UStVAKennzifferArt)line[3];
                if (baseKennziffer != 0)
                {
                    AddKennziffer(baseKennziffer, art, 1, row);
                }
                // Only a combined Kennziffer gets a tax label. It is stored in _taxes under the
                // base number and placed in column 4, where a tax Kennziffer's amount would
                // otherwise stand.
                if (art == UStVAKennzifferArt.KombinationBemessungsgrundlageUndSteuer)
                {
                    AddAmount(baseKennziffer, 4, row, _taxes);
                }
                if (taxKennziffer != 0)
                {
                    // A tax Kennziffer beside a base becomes SteuerBeiDoppelkennzeichen, for
                    // example 36 beside 35; without a base it keeps the line's kind, as 66 stays
                    // NurSteuer.
                    AddKennziffer(taxKennziffer, baseKennziffer != 0 ? UStVAKennzifferArt.SteuerBeiDoppelkennzeichen : art, 3, row);
                }
            }
            _tableLayoutPanel.ResumeLayout();
        }

        /// <summary>
        /// The amount as the exporter reads it back: a number of the unit's digits and its
        /// abbreviation.
        /// </summary>
        private string Format(decimal amount)
        {
            // The "N" format groups digits with the unit's decimals and separators; for example,
            // with two decimals, a comma for decimals and a dot for groups, 1234.5 becomes
            // "1.234,50", followed by a space and the abbreviation. AccountingUnit must be set by
            // then.
            return amount.ToString("N", AccountingUnit.NumberFormatInfo) + " " + AccountingUnit.Abbreviation;
        }

        private void OnDemandSubtotals()
        {
            DemandSubtotals?.Invoke(this, EventArgs.Empty);
        }

        private void OnSelectKennzifferAccounts(KennzifferEventArgs e)
        {
            // Without a client, clicks on a Kennziffer are dropped until a client is chosen.
            if (MandatoryClient != null)
            {
                SelectKennzifferAccounts?.Invoke(this, e);
            }
        }

        private void UpdateButton()
        {
            // Disabled first, so every early return leaves the button off; it is enabled only when
            // a client is chosen and the begin is not after the end.
            _buttonExecute.Enabled = false;
            if (MandatoryClient == null)
            {
                Status = Resources.StatusMissingMandatoryClient;
                return;
            }
            // An open begin or end counts as valid; only two set dates in the wrong order block,
            // for example a begin one day after the end.
            if (Begin != null && End != null && Begin > End)
            {
                Status = Properties.Resources.StatusBeginAfterEnd;
                return;
            }
            Status = Properties.Resources.StatusReady;
            _buttonExecute.Enabled = true;
        }

        private void _buttonExcel_Click(object sender, EventArgs e)
        {
            GetExcelExporter().StartExport(Text, Text + " " + MandatoryClient, false);
        }

        private void _buttonExecute_Click(object sender, EventArgs e)
        {
            OnDemandSubtotals();
        }

        private void _comboBoxMandatoryClient_SelectedChanged(object sender, EventArgs e)
        {
            // The button state is brought up to date before the base form's OnChanged is raised,
            // for a change of client and, below, of period alike.
            UpdateButton();
            OnChanged();
        }

        private void _controlPeriodPicker_Changed(object sender, EventArgs e)
        {
            UpdateButton();
            OnChanged();
        }

        /// <summary>
        /// The Kennziffer whose accounts are to be chosen.
        /// </summary>
        public class KennzifferEventArgs : EventArgs
        {
            /// <summary>
            /// Set by the link's click handler to the number that was clicked.
            /// </summary>
            public int Kennziffer;
        }
    }
}
