/*
 * Form for clearing the open items of an account. The constructor wires the designer controls,
 * restores the saved list view and sets the initial status. Public properties pass through to the
 * navigator, the assessment combo box and the open-item list, so a controller can read and set the
 * account, assessment, client and column layout. Three events let the controller handle booking,
 * evaluation and validation requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ClearOpenItems
{
    public partial class FormClearOpenItems : FormStandard, IControlDefaultAccountingUnit, ISettingsColumnsBase, ISettingsFormUserViewsBase, ISettingsFormUserViews
    {
        private List<SimpleBalance> _balances;
        private bool _containsMultipleBalances;

        public FormClearOpenItems()
        {
            // Must run first, because every control used below is created there.
            InitializeComponent();

            Closed += FormClearOpenItems_Closed;

            // Lists only account types whose mandatory client offers an open-item type whose Main
            // is that very type.
            _controlNavigator.PredicateAccountType = t => t.MandatoryClient.GetAvailableOpenItemTypes().Any(o => o.Main == t);
            _controlNavigator.AccountTypeChanged += ControlNavigator_AccountTypeChanged;

            _comboBoxAssessment.Changed += ComboBoxAssessment_Changed;

            // The search attaches to the list's context menu when that menu is a ToolStrip;
            // otherwise it receives null.
            _componentSearch.ToolStrip = ((ControlOpenItemList)_controlOpenItemList).ContextMenuStrip as ToolStrip;

            // Overrides the designer's false, enabling clearing suggestions at runtime.
            _controlOpenItemList.IsClearingSuggestionEnabled = true;
            _controlOpenItemList.CurrentView = Properties.Settings.Default.CurrentView;

            _toolStripManagementFormUserSettings.Form = this;
            // Goes through the setter, replacing the column widths loaded from designer resources
            // with an empty dictionary.
            ColumnsWidth = new Dictionary<string, int>();

            UpdateDetails(_controlOpenItemList.CurrentView);
            // No account is selected yet, so this shows StatusSelectAccount and leaves both the
            // execute and book buttons disabled.
            UpdateButton();
        }

        // Events and Delegates
        public event EventHandler DemandBook;
        public event EventHandler DemandSubtotals;
        public event EventHandler DemandValidateSelection;

        // Properties
        public IMainAccount Account
        {
            get { return _controlNavigator.Account as IMainAccount; }
            // Setting the account also refreshes the SEPA mandate columns for the navigator's
            // account type.
            set { _controlNavigator.Account = value; UpdateInternalAccountTypes(); }
        }

        public Assessment Assessment
        {
            // A selected object that is not an Assessment throws InvalidCastException here; null
            // passes through.
            get { return (Assessment)_comboBoxAssessment.Selected; }
            set { _comboBoxAssessment.Selected = value; }
        }

        /// <summary>
        /// A plain stored dictionary, unlike ColumnsWidth, which forwards to the list control.
        /// </summary>
        public Dictionary<string, int> ColumnsOrder { get; set; } = new Dictionary<string, int>();

        public Dictionary<string, int> ColumnsWidth
        {
            get { return _controlOpenItemList.ColumnsWidth; }
            set { _controlOpenItemList.ColumnsWidth = value; }
        }

        public IAccountingUnit DefaultAccountingUnit { get; set; }

        public IMandatoryClient MandatoryClient
        {
            get { return _controlNavigator.MandatoryClient; }
            set { _controlNavigator.MandatoryClient = value; }
        }

        public ToolStripManagementFormUserSettings ToolStripManagementFormUserSettings
        {
            get { return _toolStripManagementFormUserSettings; }
        }

        public string[] VisibleColumns
        {
            get { return _controlOpenItemList.VisibleColumns; }
            set { _controlOpenItemList.VisibleColumns = value; }
        }

    }
}
