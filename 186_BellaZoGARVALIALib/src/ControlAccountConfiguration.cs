/*
 * Edits an account configuration in one of two modes that share the cached _accountConfiguration
 * field. In create mode, the default, Set supplies a proceeding whose accounts fill the pickers,
 * each edit drops the cache, and the AccountConfiguration getter rebuilds it from the inputs on
 * demand. Assigning AccountConfiguration switches to edit mode for good and fills the controls
 * from that object with change events muted. Child control events run through handlers that adjust
 * account-type filters, enabled states and visible rows before raising Changed, while Modified,
 * Savable and ValueAccountConfigurationData read the controls to decide whether and what can be
 * saved.
 */
using System;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
  public class ControlAccountConfiguration : ControlStandard
  {
    #region fields

    /// <summary>
    /// In create mode this is a cache that the change handlers reset to null; in edit mode it is
    /// the configuration being edited and is never reset by them.
    /// </summary>
    private IAccountConfiguration _accountConfiguration;
    private System.ComponentModel.IContainer components;
    private TableLayoutPanel _tableLayoutPanel;
    private ComboBoxVisibleUniqueObjectExtended _comboBoxInternalAccount;
    private Label _labelInternalAccountType;
    private ComboBoxVisibleUniqueObjectExtended _comboBoxAccountContraDifference;
    private Label _labelAccountcontraDifference;
    private Label _labelAccountContra;
    private ControlNavigator _controlNavigatorAccountContra;
    private CheckBox _checkBoxAccountMonitoring;
    private Label _labelAccountMonitoring;
    private ControlContainerClass _controlContainerClass;
    private ControlAccountingSide _controlAccountingSideAssessmentItem;
    private Label _labelAccountingSide2;
    private Label _labelAccountingSide;
    private CheckBox _checkBoxPeriodicalCommitment;
    private Label _labelPeriodicalCommitment;
    private TextBox _textBoxName;
    private Label _labelName;
    /// <summary>
    /// Account-type filter used when monitoring is off: only types that are neither managed nor
    /// open-item. The cast assumes every offered type is an IMainAccountType and throws otherwise.
    /// </summary>
    private readonly Predicate<IAccountType> _predicateDoNotUseAccountMonitoring = at => !at.IsManaged && !((IMainAccountType)at).OpenItem;
    /// <summary>
    /// Account-type filter used when monitoring is on: only types that are both managed and
    /// open-item.
    /// </summary>
    private readonly Predicate<IAccountType> _predicateUseAccountMonitoring = at => at.IsManaged && ((IMainAccountType)at).OpenItem;
    /// <summary>
    /// True until AccountConfiguration is assigned; nothing sets it back to true.
    /// </summary>
    private bool _create = true;
    /// <summary>
    /// Cleared by Initialize() so that filling the controls programmatically does not raise Changed
    /// for each field.
    /// </summary>
    private bool _triggerControlChangedEvent = true;

    #endregion fields

    #region ctors

    public ControlAccountConfiguration()
    {
      // Must run first, because every child control used below is created there.
      this.InitializeComponent();

      _textBoxName.TextChanged += this.Control_Changed;
      _checkBoxPeriodicalCommitment.CheckedChanged += this.CheckBoxPeriodicalCommitment_CheckedChanged;

      _controlContainerClass.Changed += this.Control_Changed;

      _controlAccountingSideAssessmentItem.Changed += this.Control_Changed;

      _checkBoxAccountMonitoring.CheckedChanged += this.CheckBoxAccountMonitoring_CheckedChanged;

      _controlNavigatorAccountContra.AccountTypeChanged += this.ControlNavigatorAccountContra_AccountTypeChanged;
      // Unlike the other subscriptions, this raises Changed directly, without resetting the
      // create-mode cache and without checking _triggerControlChangedEvent.
      _controlNavigatorAccountContra.AccountChanged += (a, b) => this.OnChanged();

      _comboBoxAccountContraDifference.SelectedChanged += this.Control_SelectedChanged;

      _comboBoxInternalAccount.SelectedChanged += this.Control_SelectedChanged;

      // The designer starts the monitoring box checked, so the navigator initially offers only
      // managed open-item types.
      this.ConfigureControlNavigatorAccountContra();
    }

    #endregion ctors

    #region properties

    public IAccountConfiguration AccountConfiguration
    {
      get
      {
        if(_accountConfiguration != null)
        {
          return _accountConfiguration;
        }

        // In create mode the configuration is built lazily once a proceeding, a name and a
        // sub-ledger account exist. After that it is cached until one of those fields changes.
        if(_accountConfiguration == null && this.Proceeding != null && this.IsNameAssigned && this.IsInternalAccountAssigned)
        {
          _accountConfiguration = new AccountConfiguration(this.Proceeding, this.InternalAccount, _controlContainerClass.Selected, this.IsPeriodicalCommitment, AccountConfigurationType.UnSpecific);
          return _accountConfiguration;
        }

        return null;
      }
      // Assigning a different instance enters edit mode and reloads every control; assigning the
      // same instance does nothing.
      set
      {
        if (_accountConfiguration != value)
        {
          _accountConfiguration = value;
          _create = false;
          this.Initialize();
        }
      }
    }

    public IMainAccount AccountContra { get { return _controlNavigatorAccountContra.Account as IMainAccount; } }

    public IMainAccount AccountContraDifference { get { return _comboBoxAccountContraDifference.Selected as IMainAccount; } }

    public AccountingSide AccountingSide { get { return _controlAccountingSideAssessmentItem.Selected; } }

    public string ConfigurationName { get { return _textBoxName.Text.Trim(); } }

    public ContainerClass ContainerClass { get { return _controlContainerClass.Selected; } }

    public IInternalAccount InternalAccount { get { return _comboBoxInternalAccount.Selected as IInternalAccount; } }

    /// <summary>
    /// A null difference account counts as different from the contra account, so monitoring does
    /// not require a difference account here.
    /// </summary>
    public bool IsAccountAssignmentValid
    {
      get
      {
        var result = this.IsAccountContraAssigned && this.IsInternalAccountAssigned;

        if(this.IsAccountMonitoringSelected)
        {
          result &= this.AccountContra != this.AccountContraDifference;
        }

        return result;
      }
    }

    public bool IsAccountContraAssigned { get { return _controlNavigatorAccountContra.Account != null; } }

    public bool IsAccountContraDifferenceAssigned { get { return _comboBoxAccountContraDifference.Selected != null; } }

    public bool IsAccountMonitoringSelected { get { return _checkBoxAccountMonitoring.Checked; } }

    public bool IsAccountTypeAssignmentValid
    {
      get
      {
        // Create mode: with monitoring on this is true; otherwise the contra account must exist
        // and its type must not be open-item. The && short-circuits, so the cast never runs on a
        // missing account.
        if(_create)
        {
          return this.IsAccountMonitoringSelected || (this.IsAccountContraAssigned && !((IMainAccountType)_controlNavigatorAccountContra.AccountType).OpenItem);
        }

        // Edit mode: the contra type must not be the proceeding's double-degree type, and its
        // OpenItem flag must equal the monitoring choice. Example: monitoring on with an open-item
        // type yields true; monitoring off with the same type yields false.
        var result = this.IsAccountContraAssigned && (_controlNavigatorAccountContra.AccountType != this.Proceeding.AccountTypeDegreeDouble);

        if(result && this.IsAccountMonitoringSelected)
        {
          result = ((IMainAccountType)_controlNavigatorAccountContra.AccountType).OpenItem;
        }
        else if(result && !this.IsAccountMonitoringSelected)
        {
          result = !((IMainAccountType)_controlNavigatorAccountContra.AccountType).OpenItem;
        }

        return result;
      }
    }

    public bool IsAccountingSideAssigned { get { return _controlAccountingSideAssessmentItem.Selected != AccountingSide.Undefined; } }

    public bool IsInternalAccountAssigned { get { return _comboBoxInternalAccount.Selected != null; } }

    public bool IsNameAssigned { get { return !string.IsNullOrEmpty(_textBoxName.Text); } }

    public bool IsPeriodicalCommitment { get { return _checkBoxPeriodicalCommitment.Checked; } }

    public override bool Modified
    {
      get
      {
        // Any filled-in field counts as a change. Because the monitoring box starts checked, a
        // fresh create form already reports true.
        if(_create)
        {
          return this.IsNameAssigned || this.IsPeriodicalCommitment || this.IsAccountMonitoringSelected || this.IsAccountContraDifferenceAssigned;
        }

        return
          (_textBoxName.Text.Trim() != this.AccountConfiguration.Name) ||
          (this.AccountContra != this.AccountConfiguration.AccountContra) ||
          (_controlAccountingSideAssessmentItem.Selected != this.AccountConfiguration.AccountingSideAssessmentItem) ||
          (this.IsAccountMonitoringSelected != this.AccountConfiguration.HasAccountMonitoring) ||
          (this.AccountContraDifference != this.AccountConfiguration.AccountContraDifference);
      }
    }

    public IProceeding Proceeding { get; private set; }

    public override bool Savable
    {
      get
      {
        // Savable needs a change, a name, valid accounts and valid types; a periodical commitment
        // also needs an accounting side other than Undefined.
        var result = this.Modified && this.IsNameAssigned && this.IsAccountAssignmentValid && this.IsAccountTypeAssignmentValid;

        if(this.IsPeriodicalCommitment)
        {
          result &= _controlAccountingSideAssessmentItem.Selected != AccountingSide.Undefined;
        }

        return result;
      }
    }

    public AccountConfigurationData ValueAccountConfigurationData
    {
      get
      {
        // Savable implies a name and an internal account, so in create mode, once Set has supplied
        // a proceeding, the AccountConfiguration getter builds a non-null configuration here.
        if(this.Savable)
        {
          return new AccountConfigurationData(this.AccountConfiguration, this.AccountContra, this.AccountContraDifference, this.IsAccountMonitoringSelected, _textBoxName.Text.Trim(), _controlAccountingSideAssessmentItem.Selected);
        }

        return null;
      }
    }

    #endregion properties

    #region methods

    public override void Clear()
    {
      // Create mode resets every input; checking the monitoring box again fires its handler, which
      // restores the monitoring filter and row layout.
      if(_create)
      {
        _accountConfiguration = null;
        _textBoxName.Text = string.Empty;
        _checkBoxPeriodicalCommitment.Checked = false;
        _controlAccountingSideAssessmentItem.Selected = AccountingSide.Undefined;
        _checkBoxAccountMonitoring.Checked = true;
        _controlNavigatorAccountContra.Account = null;
        _comboBoxAccountContraDifference.Clear();
        _comboBoxInternalAccount.Selected = null;
      }
      else
      {
        // Edit mode discards the user's edits by reloading the stored configuration.
        this.Initialize();
      }
    }

    public void Set(IProceeding proceeding)
    {
      // Throws on a null proceeding before any list is filled.
      Condition.ArgumentIsNotNull(proceeding, nameof(proceeding));
      this.Initialize(proceeding);
    }

    private void CheckBoxAccountMonitoring_CheckedChanged(object sender, EventArgs e)
    {
      if(_checkBoxAccountMonitoring.Checked)
      {
        _controlNavigatorAccountContra.PredicateAccountType = _predicateUseAccountMonitoring;
        _comboBoxAccountContraDifference.Enabled = true;
      }
      else
      {
        _controlNavigatorAccountContra.PredicateAccountType = _predicateDoNotUseAccountMonitoring;
        // Turning monitoring off empties and locks the difference account, so Savable and the
        // saved data never carry a stale one.
        _comboBoxAccountContraDifference.Selected = null;
        _comboBoxAccountContraDifference.Enabled = false;
      }

      this.SetVisibleRows();
      this.ControlChanged();
    }

    private void CheckBoxPeriodicalCommitment_CheckedChanged(object sender, EventArgs e)
    {
      // A periodical commitment forces monitoring off and locks the box; unchecking the commitment
      // re-enables the box and checks it, which in turn fires the monitoring handler.
      _checkBoxAccountMonitoring.Checked = !this.IsPeriodicalCommitment;
      _checkBoxAccountMonitoring.Enabled = _checkBoxAccountMonitoring.Checked;
      this.ControlChanged();
    }

    private void ConfigureControlNavigatorAccountContra()
    {
      _controlNavigatorAccountContra.PredicateAccountType =
        this.IsAccountMonitoringSelected ? _predicateUseAccountMonitoring : _predicateDoNotUseAccountMonitoring;
    }

    private void ControlChanged()
    {
      if(_create)
      {
        _accountConfiguration = null;
      }

      if (_triggerControlChangedEvent)
      {
        this.OnChanged();
      }
    }

    private void ControlNavigatorAccountContra_AccountTypeChanged(object sender, EventArgs e)
    {
      if(this.IsAccountMonitoringSelected)
      {
        // The difference accounts must belong to the chosen contra type, so the list is rebuilt on
        // each type change. Without monitoring the list stays empty and disabled.
        _comboBoxAccountContraDifference.Clear();

        if(_controlNavigatorAccountContra.AccountType != null)
        {
          _comboBoxAccountContraDifference.Add(_controlNavigatorAccountContra.AccountType.GetAvailableAccounts());
        }
      }
    }

    private void Control_Changed(object sender, EventArgs e)
    {
      if(_create)
      {
        _accountConfiguration = null;
      }

      if (_triggerControlChangedEvent)
      {
        this.OnChanged();
      }
    }

    private void Control_SelectedChanged(object sender, EventArgs e)
    {
      if(_create)
      {
        _accountConfiguration = null;
      }

      if(_triggerControlChangedEvent)
      {
        this.OnChanged();
      }
    }

    private void Initialize(IProceeding proceeding)
    {
      _controlNavigatorAccountContra.Add(proceeding.MandatoryClient);
      _controlNavigatorAccountContra.MandatoryClient = proceeding.MandatoryClient;
      _comboBoxAccountContraDifference.Add(proceeding.AccountTypeAccountsMonitoring.GetAvailableAccounts());
      _comboBoxInternalAccount.Add(proceeding.AccountTypeDegreeInternal.GetAvailableAccounts());
      // Proceeding is assigned before SetVisibleRows and before any later validity check that
      // reads it.
      this.Proceeding = proceeding;
      this.SetVisibleRows();
    }

    private void Initialize()
    {
      if(_create)
      {
        // Edit-mode only: it reads the stored configuration, which create mode may not have.
        throw new InvalidOperationException(nameof(_create));
      }

      try
      {
        _triggerControlChangedEvent = false;

        // Setting the checkboxes below fires their handlers, which adjust filters and rows; only
        // the Changed event is muted.
        this.Initialize(this.AccountConfiguration.Proceeding);
        _textBoxName.Text = this.AccountConfiguration.Name;
        _checkBoxPeriodicalCommitment.Checked = this.AccountConfiguration.HasPeriodicalCommitment;
        _controlContainerClass.Set(this.AccountConfiguration.ContainerClass, false);
        _controlAccountingSideAssessmentItem.Selected = this.AccountConfiguration.AccountingSideAssessmentItem;
        _checkBoxAccountMonitoring.Checked = this.AccountConfiguration.HasAccountMonitoring;
        // The filter must match the stored monitoring flag before the account is assigned, so the
        // navigator offers the stored account's type.
        this.ConfigureControlNavigatorAccountContra();
        _controlNavigatorAccountContra.Account = this.AccountConfiguration.AccountContra;
        _comboBoxAccountContraDifference.Clear();

        if(this.IsAccountContraAssigned)
        {
          // Replaces the monitoring-type list loaded by Initialize(proceeding) with accounts of
          // the contra account's own type, mirroring the type-change handler.
          _comboBoxAccountContraDifference.Add(this.AccountContra.Type.GetAvailableAccounts());
          _comboBoxAccountContraDifference.Selected = this.AccountConfiguration.AccountContraDifference;
        }

        _comboBoxInternalAccount.Selected = this.AccountConfiguration.AccountDegreeInternal;
        // The sub-ledger account is fixed once a configuration exists.
        _comboBoxInternalAccount.Enabled = false;
      }
      finally
      {
        // Restored in finally so an exception while filling the controls does not leave Changed
        // muted.
        _triggerControlChangedEvent = true;
      }
    }

    private void SetVisibleRows()
    {
      // True in edit mode; edit mode always shows the contra and sub-ledger rows.
      var hide = !_create;

      _tableLayoutPanel.SetRowsVisible(_checkBoxAccountMonitoring, !this.IsPeriodicalCommitment, 24);

      // Rows 6 to 8 hold the contra label and the two-row navigator; create mode shows them only
      // while monitoring is off.
      _tableLayoutPanel.SetRowVisible(6, hide || (_create && !this.IsAccountMonitoringSelected), 24);
      _tableLayoutPanel.SetRowsVisible(_controlNavigatorAccountContra, hide || (_create && !this.IsAccountMonitoringSelected), 24);

      // Row 9 holds the difference account and row 10 the sub-ledger account, matching the cell
      // positions set in InitializeComponent.
      _tableLayoutPanel.SetRowVisible(9, this.IsAccountMonitoringSelected, 24);

      _tableLayoutPanel.SetRowVisible(10, hide, 24);
    }

    #endregion methods

    #region Component Designer erzeugter Code

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    /// <summary>
    /// Lays out a five-column grid with eleven fixed 24-pixel rows and one filler row;
    /// SetVisibleRows refers to these rows by index, so moving a control here requires updating it.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this._comboBoxInternalAccount = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
      this._labelInternalAccountType = new System.Windows.Forms.Label();
      this._comboBoxAccountContraDifference = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
      this._labelAccountcontraDifference = new System.Windows.Forms.Label();
      this._labelAccountContra = new System.Windows.Forms.Label();
      this._controlNavigatorAccountContra = new BellaZo.Base.Lib.ControlNavigator();
      this._checkBoxAccountMonitoring = new System.Windows.Forms.CheckBox();
      this._labelAccountMonitoring = new System.Windows.Forms.Label();
      this._controlContainerClass = new BellaZo.GARVALIA.Lib.ControlContainerClass();
      this._controlAccountingSideAssessmentItem = new BellaZo.Base.Lib.ControlAccountingSide();
      this._labelAccountingSide2 = new System.Windows.Forms.Label();
      this._labelAccountingSide = new System.Windows.Forms.Label();
      this._checkBoxPeriodicalCommitment = new System.Windows.Forms.CheckBox();
      this._labelPeriodicalCommitment = new System.Windows.Forms.Label();
      this._textBoxName = new System.Windows.Forms.TextBox();
      this._labelName = new System.Windows.Forms.Label();
      this._tableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _tableLayoutPanel
      // 
      this._tableLayoutPanel.ColumnCount = 5;
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 164F));
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel.Controls.Add(this._comboBoxInternalAccount, 1, 10);
      this._tableLayoutPanel.Controls.Add(this._labelInternalAccountType, 0, 10);
      this._tableLayoutPanel.Controls.Add(this._comboBoxAccountContraDifference, 1, 9);
      this._tableLayoutPanel.Controls.Add(this._labelAccountcontraDifference, 0, 9);
      this._tableLayoutPanel.Controls.Add(this._labelAccountContra, 0, 6);
      this._tableLayoutPanel.Controls.Add(this._controlNavigatorAccountContra, 0, 7);
      this._tableLayoutPanel.Controls.Add(this._checkBoxAccountMonitoring, 1, 5);
      this._tableLayoutPanel.Controls.Add(this._labelAccountMonitoring, 0, 5);
      this._tableLayoutPanel.Controls.Add(this._controlContainerClass, 0, 2);
      this._tableLayoutPanel.Controls.Add(this._controlAccountingSideAssessmentItem, 1, 4);
      this._tableLayoutPanel.Controls.Add(this._labelAccountingSide2, 0, 4);
      this._tableLayoutPanel.Controls.Add(this._labelAccountingSide, 0, 3);
      this._tableLayoutPanel.Controls.Add(this._checkBoxPeriodicalCommitment, 1, 1);
      this._tableLayoutPanel.Controls.Add(this._labelPeriodicalCommitment, 0, 1);
      this._tableLayoutPanel.Controls.Add(this._textBoxName, 1, 0);
      this._tableLayoutPanel.Controls.Add(this._labelName, 0, 0);
      this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this._tableLayoutPanel.Name = "_tableLayoutPanel";
      this._tableLayoutPanel.RowCount = 12;
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel.Size = new System.Drawing.Size(623, 267);
      this._tableLayoutPanel.TabIndex = 3;
      // 
      // _comboBoxInternalAccount
      // 
      this._tableLayoutPanel.SetColumnSpan(this._comboBoxInternalAccount, 4);
      this._comboBoxInternalAccount.Dock = System.Windows.Forms.DockStyle.Fill;
      this._comboBoxInternalAccount.Location = new System.Drawing.Point(164, 240);
      this._comboBoxInternalAccount.Margin = new System.Windows.Forms.Padding(0);
      this._comboBoxInternalAccount.MinDropDownWidth = 200;
      this._comboBoxInternalAccount.Name = "_comboBoxInternalAccount";
      this._comboBoxInternalAccount.SelectedIndex = -1;
      this._comboBoxInternalAccount.Size = new System.Drawing.Size(459, 24);
      this._comboBoxInternalAccount.TabIndex = 15;
      // 
      // _labelInternalAccountType
      // 
      this._labelInternalAccountType.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelInternalAccountType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._labelInternalAccountType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this._labelInternalAccountType.Location = new System.Drawing.Point(0, 240);
      this._labelInternalAccountType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelInternalAccountType.Name = "_labelInternalAccountType";
      this._labelInternalAccountType.Size = new System.Drawing.Size(164, 20);
      this._labelInternalAccountType.TabIndex = 14;
      this._labelInternalAccountType.Text = "Konto Nebenkontenstufe:";
      this._labelInternalAccountType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _comboBoxAccountContraDifference
      // 
      this._tableLayoutPanel.SetColumnSpan(this._comboBoxAccountContraDifference, 4);
      this._comboBoxAccountContraDifference.Dock = System.Windows.Forms.DockStyle.Fill;
      this._comboBoxAccountContraDifference.Location = new System.Drawing.Point(164, 216);
      this._comboBoxAccountContraDifference.Margin = new System.Windows.Forms.Padding(0);
      this._comboBoxAccountContraDifference.MinDropDownWidth = 200;
      this._comboBoxAccountContraDifference.Name = "_comboBoxAccountContraDifference";
      this._comboBoxAccountContraDifference.SelectedIndex = -1;
      this._comboBoxAccountContraDifference.Size = new System.Drawing.Size(459, 24);
      this._comboBoxAccountContraDifference.TabIndex = 13;
      // 
      // _labelAccountcontraDifference
      // 
      this._labelAccountcontraDifference.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelAccountcontraDifference.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._labelAccountcontraDifference.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this._labelAccountcontraDifference.Location = new System.Drawing.Point(0, 216);
      this._labelAccountcontraDifference.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelAccountcontraDifference.Name = "_labelAccountcontraDifference";
      this._labelAccountcontraDifference.Size = new System.Drawing.Size(164, 20);
      this._labelAccountcontraDifference.TabIndex = 12;
      this._labelAccountcontraDifference.Text = "Konto Bewertungsdifferenz:";
      this._labelAccountcontraDifference.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelAccountContra
      // 
      this._labelAccountContra.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelAccountContra.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._labelAccountContra.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this._labelAccountContra.Location = new System.Drawing.Point(0, 144);
      this._labelAccountContra.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelAccountContra.Name = "_labelAccountContra";
      this._labelAccountContra.Size = new System.Drawing.Size(164, 20);
      this._labelAccountContra.TabIndex = 10;
      this._labelAccountContra.Text = "Gegenkonto Bewertungsposten";
      this._labelAccountContra.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _controlNavigatorAccountContra
      // 
      this._controlNavigatorAccountContra.AccountDegree = BellaZo.Base.Lib.AccountDegree.Double;
      this._controlNavigatorAccountContra.AutoCreateMenuForContext = false;
      this._tableLayoutPanel.SetColumnSpan(this._controlNavigatorAccountContra, 5);
      this._controlNavigatorAccountContra.ContextMain = null;
      this._controlNavigatorAccountContra.DefaultContextMenuStrip = null;
      this._controlNavigatorAccountContra.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlNavigatorAccountContra.LabelWidth = 164;
      this._controlNavigatorAccountContra.Location = new System.Drawing.Point(0, 168);
      this._controlNavigatorAccountContra.Margin = new System.Windows.Forms.Padding(0);
      this._controlNavigatorAccountContra.Name = "_controlNavigatorAccountContra";
      this._tableLayoutPanel.SetRowSpan(this._controlNavigatorAccountContra, 2);
      this._controlNavigatorAccountContra.ShowAccountDegree = false;
      this._controlNavigatorAccountContra.ShowAccountDegree4 = false;
      this._controlNavigatorAccountContra.ShowAccountDegree5 = false;
      this._controlNavigatorAccountContra.ShowMandatoryClient = false;
      this._controlNavigatorAccountContra.Size = new System.Drawing.Size(623, 48);
      this._controlNavigatorAccountContra.TabIndex = 11;
      this._controlNavigatorAccountContra.TextLabelAccountType = "Hauptkonten&art:";
      // 
      // _checkBoxAccountMonitoring
      // 
      this._checkBoxAccountMonitoring.Checked = true;
      this._checkBoxAccountMonitoring.CheckState = System.Windows.Forms.CheckState.Checked;
      this._checkBoxAccountMonitoring.Dock = System.Windows.Forms.DockStyle.Fill;
      this._checkBoxAccountMonitoring.Location = new System.Drawing.Point(164, 120);
      this._checkBoxAccountMonitoring.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._checkBoxAccountMonitoring.Name = "_checkBoxAccountMonitoring";
      this._checkBoxAccountMonitoring.Size = new System.Drawing.Size(96, 20);
      this._checkBoxAccountMonitoring.TabIndex = 9;
      this._checkBoxAccountMonitoring.UseVisualStyleBackColor = true;
      // 
      // _labelAccountMonitoring
      // 
      this._labelAccountMonitoring.AutoSize = true;
      this._labelAccountMonitoring.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelAccountMonitoring.Location = new System.Drawing.Point(0, 120);
      this._labelAccountMonitoring.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelAccountMonitoring.Name = "_labelAccountMonitoring";
      this._labelAccountMonitoring.Size = new System.Drawing.Size(164, 20);
      this._labelAccountMonitoring.TabIndex = 8;
      this._labelAccountMonitoring.Text = "Überwachungskonto führen:";
      this._labelAccountMonitoring.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _controlContainerClass
      // 
      this._tableLayoutPanel.SetColumnSpan(this._controlContainerClass, 5);
      this._controlContainerClass.ContextMain = null;
      this._controlContainerClass.DefaultContextMenuStrip = null;
      this._controlContainerClass.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlContainerClass.LabelWidth = 164;
      this._controlContainerClass.Location = new System.Drawing.Point(0, 48);
      this._controlContainerClass.Margin = new System.Windows.Forms.Padding(0);
      this._controlContainerClass.Name = "_controlContainerClass";
      this._controlContainerClass.Size = new System.Drawing.Size(623, 24);
      this._controlContainerClass.TabIndex = 4;
      // 
      // _controlAccountingSideAssessmentItem
      // 
      this._tableLayoutPanel.SetColumnSpan(this._controlAccountingSideAssessmentItem, 4);
      this._controlAccountingSideAssessmentItem.ContextMain = null;
      this._controlAccountingSideAssessmentItem.DefaultContextMenuStrip = null;
      this._controlAccountingSideAssessmentItem.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlAccountingSideAssessmentItem.Location = new System.Drawing.Point(164, 96);
      this._controlAccountingSideAssessmentItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._controlAccountingSideAssessmentItem.Name = "_controlAccountingSideAssessmentItem";
      this._controlAccountingSideAssessmentItem.Selected = BellaZo.Base.Lib.AccountingSide.Debit;
      this._controlAccountingSideAssessmentItem.Size = new System.Drawing.Size(459, 20);
      this._controlAccountingSideAssessmentItem.TabIndex = 7;
      // 
      // _labelAccountingSide2
      // 
      this._labelAccountingSide2.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelAccountingSide2.Location = new System.Drawing.Point(0, 96);
      this._labelAccountingSide2.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelAccountingSide2.Name = "_labelAccountingSide2";
      this._labelAccountingSide2.Size = new System.Drawing.Size(164, 20);
      this._labelAccountingSide2.TabIndex = 6;
      this._labelAccountingSide2.Text = "Bewertungsposten:";
      this._labelAccountingSide2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelAccountingSide
      // 
      this._labelAccountingSide.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelAccountingSide.Location = new System.Drawing.Point(0, 72);
      this._labelAccountingSide.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelAccountingSide.Name = "_labelAccountingSide";
      this._labelAccountingSide.Size = new System.Drawing.Size(164, 20);
      this._labelAccountingSide.TabIndex = 5;
      this._labelAccountingSide.Text = "Buchungsseite";
      this._labelAccountingSide.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _checkBoxPeriodicalCommitment
      // 
      this._tableLayoutPanel.SetColumnSpan(this._checkBoxPeriodicalCommitment, 2);
      this._checkBoxPeriodicalCommitment.Dock = System.Windows.Forms.DockStyle.Fill;
      this._checkBoxPeriodicalCommitment.Location = new System.Drawing.Point(164, 24);
      this._checkBoxPeriodicalCommitment.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._checkBoxPeriodicalCommitment.Name = "_checkBoxPeriodicalCommitment";
      this._checkBoxPeriodicalCommitment.Size = new System.Drawing.Size(192, 20);
      this._checkBoxPeriodicalCommitment.TabIndex = 3;
      this._checkBoxPeriodicalCommitment.Text = "periodische Wertänderungen";
      this._checkBoxPeriodicalCommitment.UseVisualStyleBackColor = true;
      // 
      // _labelPeriodicalCommitment
      // 
      this._labelPeriodicalCommitment.AutoSize = true;
      this._labelPeriodicalCommitment.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelPeriodicalCommitment.Location = new System.Drawing.Point(0, 24);
      this._labelPeriodicalCommitment.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelPeriodicalCommitment.Name = "_labelPeriodicalCommitment";
      this._labelPeriodicalCommitment.Size = new System.Drawing.Size(164, 20);
      this._labelPeriodicalCommitment.TabIndex = 2;
      this._labelPeriodicalCommitment.Text = "Anwendung:";
      this._labelPeriodicalCommitment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _textBoxName
      // 
      this._tableLayoutPanel.SetColumnSpan(this._textBoxName, 4);
      this._textBoxName.Dock = System.Windows.Forms.DockStyle.Fill;
      this._textBoxName.Location = new System.Drawing.Point(164, 0);
      this._textBoxName.Margin = new System.Windows.Forms.Padding(0);
      this._textBoxName.MaxLength = 100;
      this._textBoxName.Name = "_textBoxName";
      this._textBoxName.Size = new System.Drawing.Size(459, 20);
      this._textBoxName.TabIndex = 1;
      // 
      // _labelName
      // 
      this._labelName.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelName.Location = new System.Drawing.Point(0, 0);
      this._labelName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelName.Name = "_labelName";
      this._labelName.Size = new System.Drawing.Size(164, 20);
      this._labelName.TabIndex = 0;
      this._labelName.Text = "Name:";
      this._labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ControlAccountConfiguration
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._tableLayoutPanel);
      this.LabelWidth = 164;
      this.Name = "ControlAccountConfiguration";
      this.Size = new System.Drawing.Size(623, 267);
      this._tableLayoutPanel.ResumeLayout(false);
      this._tableLayoutPanel.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
