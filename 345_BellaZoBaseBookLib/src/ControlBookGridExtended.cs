using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Base.BookLib.Properties;

namespace BellaZo.Base.BookLib
{
    /// <summary>
    /// Erweitertes Steuerelement zur Eingabe von Buchungen (Sollkonto, Habenkonto, Betrag etc.) 
    /// </summary>
    public partial class ControlBookGridExtended : UserControl
    {
        /// <summary>
        /// Holds every accounting unit passed to AddRange, across all calls. It is read only to
        /// decide whether the accounting unit menu item is visible.
        /// </summary>
        private readonly List<IAccountingUnit> _accountingUnits = new List<IAccountingUnit>();

        public ControlBookGridExtended()
        {
            InitializeComponent();

            // Keeps the menu ticks in step with the grid when a grid property changes without the
            // menu, e.g. through a settings binding or ShowColumnAnnotations.
            _grid.PropertyChanged += _grid_PropertyChanged;
        }

        /// <summary>
        /// The forwarding events attach the handlers to the inner grid, so the grid supplies the
        /// sender, and a handler is removed only if the same delegate is passed.
        /// </summary>
        public event EventHandler BeforeProcessCellInput
        {
            add { _grid.BeforeProcessCellInput += value; }
            remove { _grid.BeforeProcessCellInput -= value; }
        }

        public event EventHandler Changed
        {
            add { _grid.Changed += value; }
            remove { _grid.Changed -= value; }
        }

        /// <summary>
        /// Tritt auf, wenn sich <see cref="IsComplete"/> ändert.
        /// </summary>
        public event EventHandler CompleteChanged
        {
            add { _grid.CompleteChanged += value; }
            remove { _grid.CompleteChanged -= value; }
        }

        public event EventHandler CompleteEnterPressed
        {
            add { _grid.CompleteEnterPressed += value; }
            remove { _grid.CompleteEnterPressed -= value; }
        }

        public event EventHandler<TypedEventArgs<IUserDeletableObject[]>> DemandDelete
        {
            add { _grid.DemandDelete += value; }
            remove { _grid.DemandDelete -= value; }
        }

        public event EventHandler<TypedEventArgs<IIdObject[]>> DemandSave
        {
            add { _grid.DemandSave += value; }
            remove { _grid.DemandSave -= value; }
        }

        /// <summary>
        /// Vom Benutzer kann die Erstellung von Regeln aktiviert und deaktiviert werden.
        /// </summary>
        /// <value>
        /// <para>Liefert <see langword="true"/>, wenn die Erstellung von Regeln
        /// aktiv ist, ansonsten <see langword="false"/> .</para>
        /// </value>
        public bool AllowManageRules
        {
            get { return _grid.AllowManageRules; }
            set { _grid.AllowManageRules = value; }
        }

        /// <summary>
        /// Umgebung, die beim Arbeiten am Steuerelement verwendet wird.
        /// </summary>
        public Context Context
        {
            get { return _grid.Context; }
        }

        /// <summary>
        /// Liefert/setzt die Offene-Posten-Bezeichnung, die verwendet wird, wenn keine Bezeichnung explizit angegeben
        /// wird.
        /// </summary>
        public string DefaultOpenItemName
        {
            get { return _grid.DefaultOpenItemName; }
            set { _grid.DefaultOpenItemName = value; }
        }

        /// <summary>
        /// Liefert/setzt die Offene-Posten-Nummer, die verwendet wird, wenn keine Nummer explizit angegeben wird.
        /// </summary>
        public string DefaultOpenItemNumber
        {
            get { return _grid.DefaultOpenItemNumber; }
            set { _grid.DefaultOpenItemNumber = value; }
        }

        /// <summary>
        /// Liefert/setzt das Buchungs- bzw. Belegdatum.
        /// </summary>
        public DateTime? DocumentDate
        {
            get { return _grid.DocumentDate; }
            set { _grid.DocumentDate = value; }
        }

        /// <summary>
        /// Liefert/setzt ob Offene-Posten vernachlässigt werden sollen.
        /// </summary>
        public bool IgnoreOpenItems
        {
            get { return _grid.IgnoreOpenItems; }
            set { _grid.IgnoreOpenItems = value; }
        }

        public bool IsComplete
        {
            get { return _grid.IsComplete; }
        }

        public bool IsCompletionPending
        {
            get { return _grid.IsCompletionPending; }
        }

        public bool IsSufficient
        {
            get { return _grid.IsSufficient; }
        }

        /// <summary>
        /// Liefert/setzt den Mandanten.
        /// </summary>
        public IMandatoryClient MandatoryClient
        {
            get { return _grid.MandatoryClient; }
            set { _grid.MandatoryClient = value; }
        }


        /// <summary>
        /// Fügt die Buchungseinheiten (<see cref="IAccountingUnit"/>) den internen Daten des Steuerelementes hinzu.
        /// </summary>
        /// <param name="accountingUnits">Buchungseinheiten, die hinzugefügt werden.</param>
        public void AddRange(IAccountingUnit[] accountingUnits)
        {
            Condition.ArgumentIsNotNull(accountingUnits, "accountingUnits");

            _accountingUnits.AddRange(accountingUnits);

            // This is evaluated after the add, over all units added so far, not only this batch.
            // An empty array still re-evaluates it.
            _toolStripMenuItemShowAccountingUnit.Visible = _accountingUnits.Available().AnyOtherThanDefault();

            // The grid receives only the new batch. The full list stays here.
            _grid.AddRange(accountingUnits);
        }

        /// <summary>
        /// Entfernt interne Daten der Konten und Offenen-Posten, sowie alle Eingaben des Anwenders.
        /// </summary>
        public void Clear()
        {
            _grid.Clear();
        }

        ///<overloads>
        ///Liefert die vom Anwender erfaßten Buchungen zurück.
        ///</overloads>
        /// <summary>
        /// Liefert die erfaßten Buchungen zurück.
        /// </summary>
        /// <typeparam name="TRow">Typen von deren Instanzen die Liste erstellt wird.</typeparam>
        /// <returns>
        /// Liefert eine Liste von partiellen Buchungen zurück, die erstellt wurden.
        /// </returns>
        public IEnumerable<TRow> GetAccountingRows<TRow>() where TRow : AccountingRow, new()
        {
            return _grid.GetAccountingRows<TRow>();
        }

        /// <summary>
        /// Liefert die erfaßten Buchungen zurück und entfernt alle Buchungen.
        /// </summary>
        /// <typeparam name="TRow">Typen von deren Instanzen die Liste erstellt wird.</typeparam>
        /// <returns>
        /// Liefert eine Liste von partiellen Buchungen zurück, die erstellt wurden.
        /// </returns>
        public IEnumerable<TRow> GetAndDeleteAccountingRows<TRow>() where TRow : AccountingRow, new()
        {
            return _grid.GetAndDeleteAccountingRows<TRow>();
        }

        /// <summary>
        /// Übernimmt die Buchungszeilen (<see cref="AccountingRow"/>) in das Steuerelement.
        /// </summary>
        /// <typeparam name="TRow">Typen der Objekte, die als Feld übermittelt werden.</typeparam>
        /// <param name="accountingRows"><see cref="IEnumerable{T}"/>, der die Typen
        /// <see cref="AccountingRow"/> zurückliefert.</param>
        /// <param name="onlyCompletion">Wird an das Buchungsraster weitergereicht.</param>
        public void Set<TRow>(IEnumerable<TRow> accountingRows, bool onlyCompletion = false) where TRow : AccountingRow
        {
            // Null is rejected here, before the grid sees it.
            Condition.ArgumentIsNotNull(accountingRows, "accountingRows");

            _grid.Set(accountingRows, onlyCompletion);
        }

        public void Set(IEnumerable<SimpleBalance> subtotals)
        {
            // ToArray runs a deferred sequence once, here, and throws ArgumentNullException when
            // subtotals is null.
            _grid.Set(subtotals.ToArray());
        }

        /// <summary>
        /// Zeigt zusätzliche Anmerkungsfelder an.
        /// </summary>
        public void ShowColumnAnnotations()
        {
            // Through the ShowText binding this also writes the user setting. Through the grid's
            // PropertyChanged, the menu item gets ticked.
            _grid.ShowText = true;
        }

        #region Eventhandlers

        private void _grid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The case strings must match the grid property names exactly, or the menu tick stops
            // following that column. Setting Checked raises the item's CheckedChanged, which
            // writes the same value back to the grid.
            switch (e.PropertyName)
            {
                case "ShowAccountTypeName":
                    _toolStripMenuItemShowAccountTypeName.Checked = _grid.ShowAccountTypeName;
                    break;
                case "ShowAccountName":
                    _toolStripMenuItemShowAccountName.Checked = _grid.ShowAccountName;
                    break;
                case "ShowAccountingUnit":
                    _toolStripMenuItemShowAccountingUnit.Checked = _grid.ShowAccountingUnit;
                    break;
                case "ShowTerms":
                    _toolStripMenuItemShowTermsOfPayment.Checked = _grid.ShowTerms;
                    break;
                case "ShowText":
                    _toolStripMenuItemShowText.Checked = _grid.ShowText;
                    break;
            }
        }

        /// <summary>
        /// These items have no CheckOnClick, so the ticks are set by hand in SetPercentHandling.
        /// </summary>
        private void _toolStripMenuItemAsk_Click(object sender, EventArgs e)
        {
            SetPercentHandling(PercentHandling.Ask);
        }

        /// <summary>
        /// The menu item labelled "Netto" maps to PercentHandling.Clear.
        /// </summary>
        private void _toolStripMenuItemClear_Click(object sender, EventArgs e)
        {
            SetPercentHandling(PercentHandling.Clear);
        }

        private void _toolStripMenuItemGross_Click(object sender, EventArgs e)
        {
            SetPercentHandling(PercentHandling.Gross);
        }

        private void _toolStripMenuItemShowAccountingUnit_CheckedChanged(object sender, EventArgs e)
        {
            _grid.ShowAccountingUnit = _toolStripMenuItemShowAccountingUnit.Checked;
        }

        private void _toolStripMenuItemShowAccountName_CheckChanged(object sender, EventArgs e)
        {
            _grid.ShowAccountName = _toolStripMenuItemShowAccountName.Checked;
        }

        /// <summary>
        /// This is wired to CheckedChanged, not Click, so it also runs when the PropertyChanged
        /// handler sets Checked from code. The same holds for the next handler.
        /// </summary>
        private void _toolStripMenuItemShowAccountTypeName_Click(object sender, EventArgs e)
        {
            _grid.ShowAccountTypeName = _toolStripMenuItemShowAccountTypeName.Checked;
        }

        private void _toolStripMenuItemShowTermsOfPayment_Click(object sender, EventArgs e)
        {
            _grid.ShowTerms = _toolStripMenuItemShowTermsOfPayment.Checked;
        }

        private void _toolStripMenuItemShowText_CheckedChanged(object sender, EventArgs e)
        {
            _grid.ShowText = _toolStripMenuItemShowText.Checked;
        }

        #endregion Eventhandlers

        /// <summary>
        /// Ticks exactly one of the three items. The grid value then reaches the PercentHandling
        /// user setting through its binding.
        /// </summary>
        private void SetPercentHandling(PercentHandling ph)
        {
            _toolStripMenuItemAsk.Checked = (ph == PercentHandling.Ask);
            _toolStripMenuItemGross.Checked = (ph == PercentHandling.Gross);
            _toolStripMenuItemClear.Checked = (ph == PercentHandling.Clear);

            _grid.PercentHandling = ph;
        }
    }
}
