/*
 * A Windows Forms window that gathers a client, a compensation and a nominal account type with
 * their accounts, a period and a transaction-data choice. Pressing the execute button raises
 * DemandReconciliation, and the host hands a ReconciliationResult back through Set. Set rebuilds a
 * collapsible tree in the subtotal grid and restores the saved expanded rows from
 * NodesStateStorage, which is seeded from Settings.Default.ExpandedRows and updated by the grid's
 * expand and collapse events. Any change to accounts or period clears the tree and rechecks
 * whether execution is allowed, and a client change reloads the account type lists. _subtotals and
 * _details map grid row ids back to result objects so that a selection can fill the grid context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportReconciliation.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportReconciliation
{
    /// <summary>
    /// The settings interfaces are met by forwarding each property to the child control that holds
    /// the value, so reading a setting always reflects what the control currently shows.
    /// </summary>
    public class FormReconciliation : FormStandard, ISettingMandatoryClient, INotifyPropertyChanged, ISettingBeginEnd,
                                      ISettingTransactionData, ISettingValueColors, IControlDefaultAccountingUnit
    {
        /// <summary>
        /// Maps the grid id of each detail row written by WriteDetails to its ReconciliationRow;
        /// UpdateContext reads it, and Clear empties it together with the grid so that no stale ids
        /// remain.
        /// </summary>
        private readonly Dictionary<Int32, ReconciliationRow> _details = new Dictionary<Int32, ReconciliationRow>();
        /// <summary>
        /// Column id returned by AddColumn; every AddNode call that carries an amount uses it as
        /// the key of its value dictionary.
        /// </summary>
        private readonly Int32 _idAmount;
        /// <summary>
        /// Maps stable keys (group numbers, account numbers) to the current grid ids, so expanded
        /// rows can be found again after each rebuild assigns new ids.
        /// </summary>
        private readonly NodesStateStorage _storage = new NodesStateStorage(Settings.Default.ExpandedRows);
        /// <summary>
        /// Maps the grid id of each subtotal row written by WriteRows to its
        /// ReconciliationSubtotal, for UpdateContext.
        /// </summary>
        private readonly Dictionary<Int32, ReconciliationSubtotal> _subtotals = new Dictionary<Int32, ReconciliationSubtotal>();
        /// <summary>
        /// Last result passed to Set; export reads it, and the export button is enabled only after
        /// a Set.
        /// </summary>
        private ReconciliationResult _result;

        public FormReconciliation()
        {
            // Must run first, because the handlers attached below need the controls it creates.
            InitializeComponent();

            _comboBoxMandatoryClient.SelectedChanged += ComboBoxMandatoryClient_SelectedChanged;

            _comboBoxCompensationAccounts.AccountTypeChanged += ComboBoxCompensationAccounts_AccountTypeChanged;
            _comboBoxCompensationAccounts.Changed += ComboBoxCompensationAccounts_Changed;
            _comboBoxNominalAccounts.Changed += ComboBoxNominalAccounts_Changed;

            _controlPeriodPicker.Changed += ControlPeriodPicker_Changed;

            // The returned id keys the amount in every node created later.
            _idAmount = _grid.AddColumn("ColumnAmount", DefaultAccountingUnit.NumberFormatInfo, true, new String[] { "Betrag" });
            _grid.AfterCollapse += Grid_AfterCollapse;
            _grid.AfterExpand += Grid_AfterExpand;

            _grid.Context.RankDefaultFunction = "reconciliation-show_details";

            // Default account types are applied in Shown rather than here, because the client may
            // only be set between construction and showing.
            Shown += FormReconciliation_Shown;
        }

        #region ISettingBeginEnd Members

        public Nullable<DateTime> Begin
        {
            get { return _controlPeriodPicker.Begin; }
            set { _controlPeriodPicker.Begin = value; }
        }

        public Nullable<DateTime> End
        {
            get { return _controlPeriodPicker.End; }
            set { _controlPeriodPicker.End = value; }
        }

        /// <summary>
        /// A null selection passes through the cast, and every caller checks for null; a selected
        /// item that is not an IMandatoryClient throws InvalidCastException.
        /// </summary>
        public IMandatoryClient MandatoryClient
        {
            get { return (IMandatoryClient)_comboBoxMandatoryClient.Selected; }
            set { _comboBoxMandatoryClient.Selected = value; }
        }

        #endregion

        #region ISettingTransactionData Members

        /// <summary>
        /// DefaultValue only informs the designer and serialization; it does not set the control's
        /// value.
        /// </summary>
        [DefaultValue( TransactionDataEnum.RealData )]
        public TransactionDataEnum TransactionData
        {
            get { return _controlTransactionDataEnum.Selected; }
            set { _controlTransactionDataEnum.Selected = value; }
        }

        #endregion

        /// <summary>
        /// Through "as", any account type that is not an IMainAccountType reads as null; the
        /// private setter is used only by FormReconciliation_Shown.
        /// </summary>
        public IMainAccountType AccountTypeCompensation
        {
            get { return _comboBoxCompensationAccounts.AccountType as IMainAccountType; }
            private set { _comboBoxCompensationAccounts.AccountType = value; }
        }

        public IMainAccountType AccountTypeNominal
        {
            get { return _comboBoxNominalAccounts.AccountType as IMainAccountType; }
            private set { _comboBoxNominalAccounts.AccountType = value; }
        }

        /// <summary>
        /// Mirrors the execute button, whose state UpdateButtons alone recomputes.
        /// </summary>
        public Boolean CanDemandReconciliation
        {
            get { return _buttonExecute.Enabled; }
        }

        #region ISettingValueColors Members

        public Color TextColorNegative
        {
            get { return _grid.TextColorNegative; }
            set { _grid.TextColorNegative = value; }
        }

        public Color TextColorPositive
        {
            get { return _grid.TextColorPositive; }
            set { _grid.TextColorPositive = value; }
        }

        public Color TextColorZero
        {
            get { return _grid.TextColorZero; }
            set { _grid.TextColorZero = value; }
        }

        #endregion

        public Boolean VisibleMandatoryClient
        {
            get { return _tableLayoutPanel.IsVisibleRow( _comboBoxMandatoryClient ); }
            // Toggles the client row with a height of 24 and then resizes the top panel to the new
            // preferred height of the table.
            set
            {
                _tableLayoutPanel.SetRowVisible( _comboBoxMandatoryClient, value, 24 );
                ResizeTopPanelToFitPreferredHeight();
            }
        }

        public List<IMainAccount> CopmensationAccounts
        {
            // Cast throws if any chosen account is not an IMainAccount, whereas the setter filters
            // with OfType, which also drops null entries.
            get { return _comboBoxCompensationAccounts.GetAccounts().Cast<IMainAccount>().ToList(); }
            private set { _comboBoxCompensationAccounts.SetAccounts( value.OfType<IAccount>().ToList() ); }
        }

        public List<IMainAccount> NominalAccounts
        {
            // OfType skips entries that are not IMainAccount rather than throwing.
            get { return _comboBoxNominalAccounts.GetAccounts().OfType<IMainAccount>().ToList(); }
        }

        /// <summary>
        /// Supplies the number format of the amount column in the constructor and the unit passed
        /// to the exporter.
        /// </summary>
        public IAccountingUnit DefaultAccountingUnit { get; set; }

        private void FormReconciliation_Shown( Object sender, EventArgs e )
        {
            if ( MandatoryClient != null )
            {
                // Saved type number from the settings; the lookup may return null, which leaves
                // the compensation accounts unset.
                var compensationAccountTpye = MandatoryClient.GetAvailableMainAccountTypeByNumber( Settings.Default.CompensationAccountType );
                // Type is assigned before accounts, because
                // ComboBoxCompensationAccounts_AccountTypeChanged empties the account list
                // whenever that event fires.
                AccountTypeCompensation = compensationAccountTpye;

                if ( compensationAccountTpye != null )
                {
                    // Numbers that do not resolve give null, which OfType drops; three saved
                    // numbers with one unknown yield two accounts.
                    var accounts = Settings.Default.CompensationAccounts
                                           .Cast<String>()
                                           .Select( current => compensationAccountTpye.GetAvailableAccountByNumber( current ) )
                                           .OfType<IMainAccount>()
                                           .ToList();
                    CopmensationAccounts = accounts;
                }

                AccountTypeNominal = MandatoryClient.GetAvailableMainAccountTypeByNumber( Settings.Default.NominalAccountType );
            }
        }

        #region IDemandReconciliation Members

        /// <summary>
        /// Raised by the execute button; the subscriber is expected to compute a result and pass it
        /// to Set.
        /// </summary>
        public event EventHandler DemandReconciliation;

        #endregion

        #region IFillable Members

        public void AddDatePeriods( params DatePeriod[] datePeriods )
        {
            _controlPeriodPicker.AddDatePeriods( datePeriods );
        }

        #endregion

        #region IFillerMandatoryClient Members

        /// <summary>
        /// The null check runs before the list reaches the combo box.
        /// </summary>
        [AddData( AddDataEnum.Replace )]
        public void AddRange( IEnumerable<IMandatoryClient> mandatoryClients )
        {
            Condition.ArgumentIsNotNull( mandatoryClients, "mandatoryClients" );

            _comboBoxMandatoryClient.Add( mandatoryClients );
        }

        #endregion

        #region IFillerAccountingUnit Members

        [AddData( AddDataEnum.Replace )]
        public void AddRange( IEnumerable<IAccountingUnit> accountingUnits )
        {
            Condition.ArgumentIsNotNull( accountingUnits, "accountingUnits" );
            Condition.ArgumentsAreNotNull( accountingUnits, "accountingUnits" );
        }

        #endregion

        #region IFillerAssessment Members

        [AddData( AddDataEnum.Replace )]
        public void AddRange( IEnumerable<Assessment> assessments )
        {
            Condition.ArgumentIsNotNull( assessments, "assessments" );
        }

        #endregion

        public void Set( ReconciliationResult result )
        {
            _result = result;

            // Clearing, building and restoring all run between BeginIgnore and EndIgnore,
            // including the CollapseAll in RestoreSettings, whose collapse events reach _storage
            // through Grid_AfterCollapse.
            _storage.BeginIgnore();

            // Clear also disables export, which is enabled again only after the tree is complete.
            Clear();
            // Rows are added in this order so the grid shows sum "1", reconciliation "2", then sum
            // "3" under the root.
            var root = CreateReconciliationRoot();
            CreateCompensationRow( result, root );
            CreateReconciliationRows( result, root );
            CreateNominalRow( result, root );

            // Must follow row creation, because the stored keys resolve only to ids added during
            // this rebuild.
            RestoreSettings();

            _storage.EndIgnore();

            _buttonExport.Enabled = true;
        }

        protected virtual void OnDemandReconciliation()
        {
            // With no subscriber the null-conditional call does nothing.
            DemandReconciliation?.Invoke( this, EventArgs.Empty);
        }

        private void _buttonExecute_Click( Object sender, EventArgs e )
        {
            OnDemandReconciliation();
        }

        private void _buttonExport_Click( Object sender, EventArgs e )
        {
            // The query is built from the current control values, not from _result.Query; a
            // missing Begin or End becomes default(DateTime).
            var query = new ReconciliationQuery( MandatoryClient, CopmensationAccounts, NominalAccounts, TransactionData, Begin.GetValueOrDefault(), End.GetValueOrDefault() );

            // The exporter gets the grid's current value colors so the sheet matches the on-screen
            // coloring.
            new ExcelExporterReconciliation( DefaultAccountingUnit, query, _result )
            {
                TextColorZero = TextColorZero,
                TextColorNegative = TextColorNegative,
                TextColorPositive = TextColorPositive
            }
               .StartExport( Text, Resources.AccessCaption + " " + Details, false );
        }

        private void Clear()
        {
            // Grid, both id maps and the storage are reset together, so the maps never hold ids of
            // rows that no longer exist.
            _grid.ClearNodes();
            _subtotals.Clear();
            _details.Clear();

            _storage.Clear();

            // Export needs a displayed result, and none exists after a clear.
            _buttonExport.Enabled = false;
        }

        private void ComboBoxCompensationAccounts_AccountTypeChanged( Object sender, EventArgs e )
        {
            // Accounts chosen for the previous type are discarded when the type changes.
            _comboBoxCompensationAccounts.SetAccounts( new List<IAccount>() );
        }

        private void ComboBoxCompensationAccounts_Changed( Object sender, EventArgs e )
        {
            // Any change to the inputs invalidates the displayed tree, so it is removed before the
            // button state is recomputed.
            Clear();
            UpdateButtons();
        }

        private void ComboBoxMandatoryClient_SelectedChanged( Object sender, EventArgs e )
        {
            // Only reloads the type lists; the button state follows from the Changed events of the
            // account combos.
            UpdateComboBoxes();
        }

        private void ComboBoxNominalAccounts_Changed( Object sender, EventArgs e )
        {
            Clear();
            UpdateButtons();
        }

        private void ControlPeriodPicker_Changed( Object sender, EventArgs e )
        {
            Clear();
            UpdateButtons();
        }

        private void CreateCompensationRow( ReconciliationResult result, Int32 root )
        {
            // Top-level sum row registered under the fixed key "1" so its expansion state survives
            // rebuilds.
            var row = _grid.AddNode(root, null, "1", "E/A", "", new Dictionary<Int32, Decimal>
                                                               {
                                                                   {_idAmount, result.SumCompensation}
                                                               } );
            _storage.Add( "1", row );
        }

        private void CreateNominalRow( ReconciliationResult result, Int32 root )
        {
            var row = _grid.AddNode(root, null, "3", "GuV", "", new Dictionary<Int32, Decimal>
                                                               {
                                                                   {_idAmount, result.SumNominal}
                                                               } );
            _storage.Add( "3", row );
        }

        private Int32 CreateReconciliationRoot()
        {
            // Root node with no parent; its returned id becomes the parent of the three top rows.
            var reconciliation = _grid.AddNode(null, "Ü", "Überleitungsrechnung", String.Empty );
            _storage.Add( "Ü", reconciliation );
            return reconciliation;
        }

        private void CreateReconciliationRows( ReconciliationResult result, Int32 root )
        {
            // Both directional branches hang below this node: each lists items booked earlier than
            // Begin, items with no counterpart or still open, and items booked later than End.
            var compensationRoot = _grid.AddNode(root, null, "2", "GuV ↔ E/A", String.Empty);
            _storage.Add( "2", compensationRoot );
            // {0:d} formats the query dates as short dates in the current culture.
            var compensation = _grid.AddNode( compensationRoot, null, "E/A → GuV", String.Format( "E/A zwischen {0:d} und {1:d}", result.Query.Begin, result.Query.End ), String.Empty );
            _storage.Add( "E/A → GuV", compensation );
            WriteRows( compensation, "1. GuV <", String.Format( "E/A zur GuV vor dem {0:d}", result.Query.Begin ), result.GetCompensationEarlier() );
            WriteRows( compensation, "2. GuV ?", "E/A ohne Entsprechung in der GuV", result.GetCompensationOtherOrOpen() );
            WriteRows( compensation, "3. GuV >", String.Format( "E/A zur GuV nach dem {0:d}", result.Query.End ), result.GetCompensationLater() );

            var nominalRoot = _grid.AddNode( compensationRoot, null, "GuV → E/A", String.Format( "GuV zwischen {0:d} und {1:d}", result.Query.Begin, result.Query.End ), String.Empty );
            _storage.Add( "GuV → E/A", nominalRoot );
            WriteRows( nominalRoot, "1. E/A <", String.Format( "GuV zur E/A vor dem {0:d}", result.Query.Begin ), result.GetNominalEarlier() );
            WriteRows( nominalRoot, "2. E/A ?", "GuV ohne Entsprechung in der E/A", result.GetNominalOtherOrOpen() );
            WriteRows( nominalRoot, "3. E/A >", String.Format( "GuV zur E/A nach dem {0:d}", result.Query.End ), result.GetNominalLater() );
        }

        private void Grid_AfterCollapse( Object sender, TypedEventArgs<Int32> e )
        {
            // The grid reports the row id; the storage translates it back to its stable key.
            _storage.Collapse( e.Argument );
        }

        private void Grid_AfterExpand( Object sender, TypedEventArgs<Int32> e )
        {
            _storage.Expand( e.Argument );
        }

        private void Grid_SelectedChanged( Object sender, EventArgs e )
        {
            // Selection drives which result object the grid context holds.
            UpdateContext();
        }

        private void ResizeTopPanelToFitPreferredHeight()
        {
            // The height is at least 78 plus the panel padding (16 top, 8 bottom); a preferred
            // table height of 96 gives 120, and with the client row hidden, 72 is raised to 78,
            // giving 102.
            _panelTop.Height = Math.Max( 78, _tableLayoutPanel.GetPreferredHeight( true ) ) + _panelTop.Padding.Top + _panelTop.Padding.Bottom;
        }

        private void RestoreSettings()
        {
            // Everything is collapsed first, so rows with no stored key stay collapsed and only
            // stored rows open.
            _grid.CollapseAll();

            foreach ( var id in _storage.GetExpanded() )
                _grid.SetCollapsed( id, false );
        }

        private void UpdateButtons()
        {
            // Disabled up front so every early return below leaves execution off.
            _buttonExecute.Enabled = false;

            // Only a missing client, Begin or End produce a status message; empty account lists
            // and a reversed period just clear the status.
            if ( MandatoryClient == null )
            {
                Status = ReportsLib.Properties.Resources.StatusMissingMandatoryClient;
                return;
            }

            if ( CopmensationAccounts.None() )
            {
                Status = String.Empty;
                return;
            }

            if ( NominalAccounts.None() )
            {
                Status = String.Empty;
                return;
            }

            if ( !_controlPeriodPicker.Begin.HasValue )
            {
                Status = ReportsLib.Properties.Resources.StatusMissingBegin;
                return;
            }

            if ( !_controlPeriodPicker.End.HasValue )
            {
                Status = ReportsLib.Properties.Resources.StatusMissingEnd;
                return;
            }

            // Begin after End counts as invalid, while Begin equal to End passes.
            if ( _controlPeriodPicker.Begin.GetValueOrDefault() > _controlPeriodPicker.End.GetValueOrDefault() )
            {
                Status = String.Empty;
                return;
            }

            Status = String.Empty;
            _buttonExecute.Enabled = true;
        }

        private void UpdateComboBoxes()
        {
            // Both account combos are cleared even when no client is selected, so they never list
            // types from another client.
            _comboBoxCompensationAccounts.Clear();
            _comboBoxNominalAccounts.Clear();

            var mandatoryClient = MandatoryClient;

            if ( mandatoryClient != null )
            {
                // ToList runs the query once, and both combos receive the same list of types.
                var mainAccountTypes = mandatoryClient.GetAvailableMainTypes().ToList();
                _comboBoxCompensationAccounts.AddRange( mainAccountTypes );
                _comboBoxNominalAccounts.AddRange( mainAccountTypes );
            }
        }

        private void UpdateContext()
        {
            var id = _grid.SelectedRowId;

            // Subtotal ids are checked first; each branch clears the other kind, so the context
            // holds at most one of a subtotal or a detail row.
            if ( id != null && _subtotals.ContainsKey( id.Value ) )
            {
                _grid.Context.Clear<ReconciliationRow>();
                _grid.Context.Set( _subtotals[ id.Value ] );
            }
            else if ( id != null && _details.ContainsKey( id.Value ) )
            {
                _grid.Context.Clear<ReconciliationSubtotal>();
                _grid.Context.Set( _details[ id.Value ] );
            }
            else
            {
                _grid.Context.Clear<ReconciliationSubtotal>();
                _grid.Context.Clear<ReconciliationRow>();
            }
        }

        private void WriteDetails( Int32 parent, ReconciliationSubtotal subtotal )
        {
            foreach ( var row in subtotal.Rows )
            {
                // A row with a contra open item is shown under that item; otherwise it is shown
                // under its main account.
                IAccount account = row.ContraOpenItem == null ? row.MainAccount : row.ContraOpenItem;

                var id = _grid.AddNode(parent, account, String.Empty, new Dictionary<Int32, Decimal>
                                                                      {
                                                                          {_idAmount, row.AmountReverse}
                                                                      } );
                // Detail ids are not added to _storage; they have no children to expand.
                _details[ id ] = row;
            }
        }

        private void WriteRows( Int32 parent, String number, String name, IEnumerable<ReconciliationSubtotal> offsettingSubtotals )
        {
            // The group row is stored under its number text, for example "1. GuV <", which stays
            // the same across rebuilds.
            var row = _grid.AddNode(parent, null, number, name, String.Empty);
            _storage.Add( number, row );

            foreach ( var offsettingSubtotal in offsettingSubtotals )
            {
                // The amount is negated for display: a subtotal Amount of 150 shows as -150.
                var id = _grid.AddNode(row, offsettingSubtotal.Account, offsettingSubtotal.Count + " Posten", new Dictionary<Int32, Decimal>
                                                                                                                    {
                                                                                                                        {_idAmount, -offsettingSubtotal.Amount}
                                                                                                                    } );
                _subtotals[ id ] = offsettingSubtotal;
                // Subtotal rows are keyed by account number, so an expanded account row reopens
                // after the next Set.
                _storage.Add( offsettingSubtotal.Account.Number, id );
                WriteDetails( id, offsettingSubtotal );
            }
        }

        protected override void Dispose( Boolean disposing )
        {
            // Disposes the components container created in InitializeComponent before the base
            // form disposes.
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region InitializeComponent() Methods

        /// <summary>
        /// A table of four 24-pixel input rows sits on the left of the top panel, with the period
        /// picker and the right-to-left button row on the right; the grid fills the area below
        /// under a tool strip bound to it for expand/collapse and value colors.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._labelMandatoryClient = new System.Windows.Forms.Label();
            this._labelCompensationAccounts = new System.Windows.Forms.Label();
            this._labelNominal = new System.Windows.Forms.Label();
            this._comboBoxCompensationAccounts = new BellaZo.Base.Lib.ControlComboBoxAccountTypeAccounts();
            this._comboBoxNominalAccounts = new BellaZo.Base.Lib.ControlComboBoxAccountTypeAccounts();
            this._comboBoxMandatoryClient = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelTransactionData = new System.Windows.Forms.Label();
            this._controlTransactionDataEnum = new BellaZo.Base.Lib.ControlTransactionDataEnum();
            this._controlPeriodPicker = new BellaZo.MelnoFen.Lib.ControlPeriodPicker();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonExecute = new System.Windows.Forms.Button();
            this._buttonExport = new System.Windows.Forms.Button();
            this._buttonPrint = new System.Windows.Forms.Button();
            this._panelContent = new System.Windows.Forms.Panel();
            this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this._grid = new BellaZo.Base.Lib.ControlSubtotalGrid();
            this._toolStripExpandAndCollapseAll = new BellaZo.Base.Lib.ToolStripExpandAndCollapseAll();
            this._toolStripValueColors = new BellaZo.Base.Lib.ToolStripValueColors();
            this._panelTop = new System.Windows.Forms.Panel();
            this._panelTopLeft = new System.Windows.Forms.Panel();
            this._panelTopRight = new System.Windows.Forms.Panel();
            this._panelButtons = new System.Windows.Forms.Panel();
            this._tableLayoutPanel.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();
            this._panelContent.SuspendLayout();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.TopToolStripPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            this._panelTop.SuspendLayout();
            this._panelTopLeft.SuspendLayout();
            this._panelTopRight.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // _tableLayoutPanel
            //
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Controls.Add(this._labelMandatoryClient, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._labelCompensationAccounts, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._labelNominal, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._comboBoxCompensationAccounts, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._comboBoxNominalAccounts, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._comboBoxMandatoryClient, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelTransactionData, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._controlTransactionDataEnum, 1, 3);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 5;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(464, 96);
            this._tableLayoutPanel.TabIndex = 0;
            //
            // _labelMandatoryClient
            //
            this._labelMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelMandatoryClient.Location = new System.Drawing.Point(0, 0);
            this._labelMandatoryClient.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelMandatoryClient.Name = "_labelMandatoryClient";
            this._labelMandatoryClient.Size = new System.Drawing.Size(104, 20);
            this._labelMandatoryClient.TabIndex = 0;
            this._labelMandatoryClient.Text = "Mandant:";
            this._labelMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _labelCompensationAccounts
            //
            this._labelCompensationAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelCompensationAccounts.Location = new System.Drawing.Point(0, 24);
            this._labelCompensationAccounts.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelCompensationAccounts.Name = "_labelCompensationAccounts";
            this._labelCompensationAccounts.Size = new System.Drawing.Size(104, 20);
            this._labelCompensationAccounts.TabIndex = 2;
            this._labelCompensationAccounts.Text = "Ausgleichskonten:";
            this._labelCompensationAccounts.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _labelNominal
            //
            this._labelNominal.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelNominal.Location = new System.Drawing.Point(0, 48);
            this._labelNominal.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelNominal.Name = "_labelNominal";
            this._labelNominal.Size = new System.Drawing.Size(104, 20);
            this._labelNominal.TabIndex = 4;
            this._labelNominal.Text = "Erfolgskonten:";
            this._labelNominal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _comboBoxCompensationAccounts
            //
            this._comboBoxCompensationAccounts.AccountType = null;
            this._comboBoxCompensationAccounts.AutoCreateMenuForContext = false;
            this._comboBoxCompensationAccounts.ContextMain = null;
            this._comboBoxCompensationAccounts.DefaultContextMenuStrip = null;
            this._comboBoxCompensationAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxCompensationAccounts.LabelWidth = 100;
            this._comboBoxCompensationAccounts.Location = new System.Drawing.Point(104, 24);
            this._comboBoxCompensationAccounts.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxCompensationAccounts.Name = "_comboBoxCompensationAccounts";
            this._comboBoxCompensationAccounts.Size = new System.Drawing.Size(360, 24);
            this._comboBoxCompensationAccounts.TabIndex = 3;
            //
            // _comboBoxNominalAccounts
            //
            this._comboBoxNominalAccounts.AccountType = null;
            this._comboBoxNominalAccounts.AutoCreateMenuForContext = false;
            this._comboBoxNominalAccounts.ContextMain = null;
            this._comboBoxNominalAccounts.DefaultContextMenuStrip = null;
            this._comboBoxNominalAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxNominalAccounts.LabelWidth = 100;
            this._comboBoxNominalAccounts.Location = new System.Drawing.Point(104, 48);
            this._comboBoxNominalAccounts.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxNominalAccounts.Name = "_comboBoxNominalAccounts";
            this._comboBoxNominalAccounts.Size = new System.Drawing.Size(360, 24);
            this._comboBoxNominalAccounts.TabIndex = 5;
            //
            // _comboBoxMandatoryClient
            //
            this._comboBoxMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxMandatoryClient.Location = new System.Drawing.Point(104, 0);
            this._comboBoxMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxMandatoryClient.MinDropDownWidth = 200;
            this._comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            this._comboBoxMandatoryClient.SelectedIndex = -1;
            this._comboBoxMandatoryClient.Size = new System.Drawing.Size(360, 24);
            this._comboBoxMandatoryClient.TabIndex = 1;
            //
            // _labelTransactionData
            //
            this._labelTransactionData.Location = new System.Drawing.Point(0, 72);
            this._labelTransactionData.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelTransactionData.Name = "_labelTransactionData";
            this._labelTransactionData.Size = new System.Drawing.Size(104, 20);
            this._labelTransactionData.TabIndex = 6;
            this._labelTransactionData.Text = "Grundlage:";
            this._labelTransactionData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _controlTransactionDataEnum
            //
            this._controlTransactionDataEnum.AutoCreateMenuForContext = false;
            this._controlTransactionDataEnum.ContextMain = null;
            this._controlTransactionDataEnum.DefaultContextMenuStrip = null;
            this._controlTransactionDataEnum.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlTransactionDataEnum.Location = new System.Drawing.Point(104, 72);
            this._controlTransactionDataEnum.Margin = new System.Windows.Forms.Padding(0);
            this._controlTransactionDataEnum.Name = "_controlTransactionDataEnum";
            this._controlTransactionDataEnum.Size = new System.Drawing.Size(360, 24);
            this._controlTransactionDataEnum.TabIndex = 7;
            //
            // _controlPeriodPicker
            //
            this._controlPeriodPicker.AutoScroll = true;
            this._controlPeriodPicker.AutoSelect = true;
            this._controlPeriodPicker.Begin = null;
            this._controlPeriodPicker.DatePeriod = null;
            this._controlPeriodPicker.Dock = System.Windows.Forms.DockStyle.Top;
            this._controlPeriodPicker.End = null;
            this._controlPeriodPicker.Location = new System.Drawing.Point(0, 0);
            this._controlPeriodPicker.Margin = new System.Windows.Forms.Padding(0);
            this._controlPeriodPicker.Name = "_controlPeriodPicker";
            this._controlPeriodPicker.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this._controlPeriodPicker.Size = new System.Drawing.Size(312, 48);
            this._controlPeriodPicker.TabIndex = 0;
            //
            // _flowLayoutPanel
            //
            this._flowLayoutPanel.Controls.Add(this._buttonExecute);
            this._flowLayoutPanel.Controls.Add(this._buttonExport);
            this._flowLayoutPanel.Controls.Add(this._buttonPrint);
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._flowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(312, 30);
            this._flowLayoutPanel.TabIndex = 0;
            //
            // _buttonExecute
            //
            this._buttonExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExecute.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonExecute.Location = new System.Drawing.Point(216, 3);
            this._buttonExecute.Margin = new System.Windows.Forms.Padding(4, 3, 0, 3);
            this._buttonExecute.Name = "_buttonExecute";
            this._buttonExecute.Size = new System.Drawing.Size(96, 24);
            this._buttonExecute.TabIndex = 2;
            this._buttonExecute.Text = "A&uswerten";
            this._buttonExecute.Click += new System.EventHandler(this._buttonExecute_Click);
            //
            // _buttonExport
            //
            this._buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExport.Enabled = false;
            this._buttonExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonExport.Location = new System.Drawing.Point(112, 3);
            this._buttonExport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this._buttonExport.Name = "_buttonExport";
            this._buttonExport.Size = new System.Drawing.Size(96, 24);
            this._buttonExport.TabIndex = 1;
            this._buttonExport.Text = "E&xportieren";
            this._buttonExport.Click += new System.EventHandler(this._buttonExport_Click);
            //
            // _buttonPrint
            //
            this._buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonPrint.Enabled = false;
            this._buttonPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonPrint.Location = new System.Drawing.Point(9, 3);
            this._buttonPrint.Name = "_buttonPrint";
            this._buttonPrint.Size = new System.Drawing.Size(96, 24);
            this._buttonPrint.TabIndex = 0;
            this._buttonPrint.Text = "&Drucken";
            //
            // _panelContent
            //
            this._panelContent.Controls.Add(this._toolStripContainer);
            this._panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelContent.Location = new System.Drawing.Point(0, 120);
            this._panelContent.Margin = new System.Windows.Forms.Padding(0);
            this._panelContent.Name = "_panelContent";
            this._panelContent.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this._panelContent.Size = new System.Drawing.Size(792, 431);
            this._panelContent.TabIndex = 1;
            //
            // _toolStripContainer
            //
            this._toolStripContainer.BottomToolStripPanelVisible = false;
            //
            // _toolStripContainer.ContentPanel
            //
            this._toolStripContainer.ContentPanel.Controls.Add(this._grid);
            this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(776, 398);
            this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolStripContainer.LeftToolStripPanelVisible = false;
            this._toolStripContainer.Location = new System.Drawing.Point(8, 0);
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.RightToolStripPanelVisible = false;
            this._toolStripContainer.Size = new System.Drawing.Size(776, 423);
            this._toolStripContainer.TabIndex = 0;
            this._toolStripContainer.Text = "toolStripContainer1";
            //
            // _toolStripContainer.TopToolStripPanel
            //
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripExpandAndCollapseAll);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripValueColors);
            //
            // _grid
            //
            this._grid.AutoHideEmptyColumns = true;
            this._grid.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.Analysis;
            this._grid.ContextMain = null;
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.EnableRemarks = true;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.NullValueVisibility = BellaZo.Base.Lib.NullValueVisibility.All;
            this._grid.PreSetColumnsFixed = true;
            this._grid.RootSymbol = null;
            this._grid.Size = new System.Drawing.Size(776, 398);
            this._grid.TabIndex = 0;
            this._grid.TextColorZero = System.Drawing.Color.Black;
            this._grid.VisibleColumns = new String[] { "ColumnNumber", "ColumnName", "ColumnRemarks" };
            this._grid.VisibleRemarks = true;
            this._grid.SelectedChanged += new System.EventHandler(this.Grid_SelectedChanged);
            //
            // _toolStripExpandAndCollapseAll
            //
            this._toolStripExpandAndCollapseAll.ControlExpandAndCollapseAll = this._grid;
            this._toolStripExpandAndCollapseAll.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripExpandAndCollapseAll.Location = new System.Drawing.Point(3, 0);
            this._toolStripExpandAndCollapseAll.Name = "_toolStripExpandAndCollapseAll";
            this._toolStripExpandAndCollapseAll.Size = new System.Drawing.Size(58, 25);
            this._toolStripExpandAndCollapseAll.TabIndex = 0;
            //
            // _toolStripValueColors
            //
            this._toolStripValueColors.Control = this._grid;
            this._toolStripValueColors.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripValueColors.Location = new System.Drawing.Point(61, 0);
            this._toolStripValueColors.Name = "_toolStripValueColors";
            this._toolStripValueColors.Size = new System.Drawing.Size(145, 25);
            this._toolStripValueColors.TabIndex = 1;
            //
            // _panelTop
            //
            this._panelTop.Controls.Add(this._panelTopLeft);
            this._panelTop.Controls.Add(this._panelTopRight);
            this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelTop.Location = new System.Drawing.Point(0, 0);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Padding = new System.Windows.Forms.Padding(8, 16, 8, 8);
            this._panelTop.Size = new System.Drawing.Size(792, 120);
            this._panelTop.TabIndex = 2;
            //
            // _panelTopLeft
            //
            this._panelTopLeft.Controls.Add(this._tableLayoutPanel);
            this._panelTopLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelTopLeft.Location = new System.Drawing.Point(8, 16);
            this._panelTopLeft.Name = "_panelTopLeft";
            this._panelTopLeft.Size = new System.Drawing.Size(464, 96);
            this._panelTopLeft.TabIndex = 0;
            //
            // _panelTopRight
            //
            this._panelTopRight.Controls.Add(this._controlPeriodPicker);
            this._panelTopRight.Controls.Add(this._panelButtons);
            this._panelTopRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._panelTopRight.Location = new System.Drawing.Point(472, 16);
            this._panelTopRight.Name = "_panelTopRight";
            this._panelTopRight.Size = new System.Drawing.Size(312, 96);
            this._panelTopRight.TabIndex = 1;
            //
            // _panelButtons
            //
            this._panelButtons.Controls.Add(this._flowLayoutPanel);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtons.Location = new System.Drawing.Point(0, 66);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Size = new System.Drawing.Size(312, 30);
            this._panelButtons.TabIndex = 4;
            //
            // FormReconciliation
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this._panelContent);
            this.Controls.Add(this._panelTop);
            this.Name = "FormReconciliation";
            this.Text = "E/A-GuV-Überleitung";
            this.Controls.SetChildIndex(this._panelTop, 0);
            this.Controls.SetChildIndex(this._panelContent, 0);
            this._tableLayoutPanel.ResumeLayout(false);
            this._flowLayoutPanel.ResumeLayout(false);
            this._panelContent.ResumeLayout(false);
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.PerformLayout();
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            this._panelTop.ResumeLayout(false);
            this._panelTopLeft.ResumeLayout(false);
            this._panelTopRight.ResumeLayout(false);
            this._panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Private Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Panel _panelContent;
        private System.Windows.Forms.ToolStripContainer _toolStripContainer;
        private System.Windows.Forms.Label _labelCompensationAccounts;
        private System.Windows.Forms.Label _labelNominal;
        private System.Windows.Forms.Label _labelMandatoryClient;
        private BellaZo.Base.Lib.ControlComboBoxAccountTypeAccounts _comboBoxCompensationAccounts;
        private BellaZo.Base.Lib.ControlComboBoxAccountTypeAccounts _comboBoxNominalAccounts;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
        private System.Windows.Forms.Button _buttonExecute;
        private System.Windows.Forms.Button _buttonExport;
        private System.Windows.Forms.Button _buttonPrint;
        private BellaZo.MelnoFen.Lib.ControlPeriodPicker _controlPeriodPicker;
        private System.Windows.Forms.Label _labelTransactionData;
        private BellaZo.Base.Lib.ControlTransactionDataEnum _controlTransactionDataEnum;
        private System.Windows.Forms.Panel _panelTop;
        private System.Windows.Forms.Panel _panelTopLeft;
        private System.Windows.Forms.Panel _panelTopRight;
        private System.Windows.Forms.Panel _panelButtons;

        #endregion


        #region Private Fields

        /// <summary>
        /// Holds the whole result tree; both tool strips created in InitializeComponent act on it
        /// directly.
        /// </summary>
        private BellaZo.Base.Lib.ControlSubtotalGrid _grid;

        #endregion

        #region Private Fields

        private BellaZo.Base.Lib.ToolStripExpandAndCollapseAll _toolStripExpandAndCollapseAll;
        private BellaZo.Base.Lib.ToolStripValueColors _toolStripValueColors;

        #endregion

    }
}
