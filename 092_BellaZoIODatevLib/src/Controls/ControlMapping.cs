/*
 * A WinForms user control for mapping imported Datev accounts onto BellaZo accounts, account
 * classes and account types. The host fills the left tree through the Add and Set overloads, and
 * fills the right list with imported IDatevAccount or IDatevAccountClass items, which the list
 * renders by calling back into Format. Whenever the file name, the Datev format or the mandatory
 * client changes, CanEnableButtonImport re-checks the import preconditions. As a side effect it
 * leaves the first failing reason in _status. User actions leave the control as events
 * (PerformImport, PerformAccountClassAssignment, the Demand events), and the host answers by
 * calling Set again. The grouping panel is shown only while IsModeAccountClassMapping is true.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.Lib.Controls
{
    /// <summary>
    /// Implements ICustomFormatter because the constructor installs this instance as the list
    /// view's Formatter, so every list cell is produced by Format.
    /// </summary>
    public class ControlMapping : ControlStandard, IControlMapping, ICustomFormatter
    {

        /// <summary>
        /// Raised when the tree's Demand event carries an array of key links or a single mapping.
        /// ControlTreeView_Demand forwards the argument unchanged.
        /// </summary>
        public event EventHandler<TypedEventArgs<IDatevAccountMappingAccountingKeyLink[]>> DemandAccountingKeyLinks;
        public event EventHandler<TypedEventArgs<IDatevAccountMapping>> DemandAccountMapping;

        public event EventHandler<TypedEventArgs<string>> FileNameChanged;
        public event EventHandler<TypedEventArgs<System.IO.FileInfo>> PerformImport;
        public event EventHandler<TypedEventArgs<DataAccountClassAssignment>> PerformAccountClassAssignment;
        /// <summary>
        /// This and the following custom events attach handlers straight to the child control's own
        /// event. This control never raises them itself.
        /// </summary>
        public event EventHandler AccountDegreeChanged
        {
            add { _controlNavigator.AccountDegreeChanged += value; }
            remove { _controlNavigator.AccountDegreeChanged -= value; }
        }
        public event DragEventHandler DragDropTreeViewMandatoryClient
        {
            add { _controlTreeView.DragDrop += value; }
            remove { _controlTreeView.DragDrop -= value; }
        }
        public event DragEventHandler DragEnterTreeViewMandatoryClient
        {
            add { _controlTreeView.DragEnter += value; }
            remove { _controlTreeView.DragEnter -= value; }
        }
        public event DragEventHandler DragOverTreeViewMandatoryClient
        {
            add { _controlTreeView.DragOver += value; }
            remove { _controlTreeView.DragOver -= value; }
        }
        public event EventHandler MandatoryClientChanged
        {
            add { _controlNavigator.MandatoryClientChanged += value; }
            remove { _controlNavigator.MandatoryClientChanged -= value; }
        }
        public event EventHandler SelectionMappingChanged
        {
            add { _controlSelectionMapping.Changed += value; }
            remove { _controlSelectionMapping.Changed -= value; }
        }

        /// <summary>
        /// Replaced as a whole by Set(IEnumerable&lt;IBaseSettings&gt;). Entries are matched to the
        /// selected mandatory client by reference equality.
        /// </summary>
        private readonly List<IBaseSettings> _baseSettings = new List<IBaseSettings>(0);
        /// <summary>
        /// Holds the message of the last failed validation check. The validation properties write
        /// it as a side effect of being read, and CanEnableButtonImport clears it when every check
        /// passes.
        /// </summary>
        private string _status = string.Empty;
        /// <summary>
        /// The account array last passed to Set(IDatevAccount[]). It stays unchanged while the list
        /// shows account classes, so discarding a grouping can restore it. It is null until that
        /// Set is first called.
        /// </summary>
        private IEnumerable<IDatevAccount> _datevAccounts;
        private bool _isModeAccountClassMapping;

        public ControlMapping()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which sets Formatter to null.
            _controlListViewData.Formatter = this;
            _buttonFileDialog.Click += ButtonFileDialog_Click;
            _controlNavigator.MandatoryClientChanged += ControlNavigator_MandatoryClientChanged;
            _textBoxFileName.TextChanged += TextBoxFileName_TextChanged;
            _controlDatevFormat.Changed += ControlDatevFormat_Changed;
            _controlTreeView.Changed += ControlTreeView_Changed;
            _buttonImport.Click += ButtonImport_Click;
            _buttonAccountClassAssignment.Click += ButtonAccountClassAssignment_Click;
            _buttonDiscardGrouping.Click += ButtonDiscardGrouping_Click;

            this._controlListViewData.AllowDrop = true;
            // Collapses the grouping panel at start, because _isModeAccountClassMapping starts out
            // false.
            SetPanelGroupingVisible();

            _controlTreeView.Demand +=
                new EventHandler<TypedEventArgs<object>>(ControlTreeView_Demand);
        }
        public AccountDegree AccountDegree
        {
            get { return _controlNavigator.AccountDegree; }
        }
        /// <summary>
        /// Calls IsMandantoryClientSelected first. With no client, _status holds that check's
        /// message and the base settings are never searched.
        /// </summary>
        private bool AreBaseSettingsAvaiable
        {
            get
            {
                if (!IsMandantoryClientSelected)
                    return false;
                if (_baseSettings.None(settings => settings.BellaZoMandatoryClient == this.SelectedMandatoryClient))
                {
                    _status = Properties.Resources.StatusMissingBaseSettingsForSelectedMandatoryClient;
                    return false;
                }
                return true;
            }
        }
        private bool CanEnableButtonImport
        {
            get
            {
                // The && operators short-circuit, so _status ends up holding the message of the
                // first failing check in this order: client, base settings, file name, Datev
                // format.
                var result = IsMandantoryClientSelected && AreBaseSettingsAvaiable && IsFileNameValid && IsDatevFormatAssigned;
                if (result == true)
                    _status = String.Empty;
                return result;
            }
        }
        private bool IsDatevFormatAssigned
        {
            get
            {
                if (!_controlDatevFormat.IsSelected)
                {
                    _status = Properties.Resources.StatusMissingDatevFormat;
                    return false;
                }
                return true;
            }
        }
        public bool IsFileNameAssigned
        {
            get { return !String.IsNullOrEmpty(_textBoxFileName.Text); }
        }
        public bool IsFileNameValid
        {
            get
            {
                var sb = new StringBuilder();
                // Passes the trimmed text. On failure, Util.IsFileNameValid writes its reason into
                // sb, and that text becomes the status.
                if (!Util.IsFileNameValid(_textBoxFileName.Text.Trim(), sb, IOType.Import, true))
                {
                    _status = sb.ToString();
                    return false;
                }
                return true;
            }
        }
        private bool IsMandantoryClientSelected
        {
            get
            {
                if (_controlNavigator.MandatoryClient == null)
                {
                    _status = Properties.Resources.StatusMissingMandatoryClient;
                    return false;
                }
                return true;
            }
        }
        public bool IsModeAccountClassMapping
        {
            get { return _isModeAccountClassMapping; }
            // Relayouts only on an actual change, so assigning the same value again does not touch
            // the panel.
            set
            {
                if (value != _isModeAccountClassMapping)
                {
                    _isModeAccountClassMapping = value;
                    SetPanelGroupingVisible();
                }
            }
        }
        public IDatevFormat SelectedIOFormat
        {
            get { return _controlDatevFormat.Selected; }
        }
        public IUserDeletableObject SelectedListViewItem
        {
            get { return _controlListViewData.Selected as IUserDeletableObject; }
        }
        public IMandatoryClient SelectedMandatoryClient
        {
            get { return _controlNavigator.MandatoryClient; }
            set { _controlNavigator.MandatoryClient = value; }
        }
        public SelectionMapping SelectedMapping
        {
            get
            {
                return _controlSelectionMapping.Selected;
            }
            set
            {
                _controlSelectionMapping.Selected = value;
            }
        }
        public string Status
        {
            get { return _status; }
        }
        public DataAccountClassAssignment ValueAccountClassAssignment
        {
            get
            {
                // The casts to byte stay in range because the designer limits the class length to
                // 1–4 (default 2) and the account length to 4–9 (default 4). A new object is built
                // on every read.
                return new DataAccountClassAssignment((byte)_numericUpDownAccountClassLength.Value, (byte)_numericUpDownAccountLength.Value, _datevAccounts);
            }
        }

        public void Add(IEnumerable<IDatevFormat> datevFormats)
        {
            _controlDatevFormat.Add(datevFormats.ToArray());
        }
        /// <summary>
        /// If no client was selected before, the first supplied client is selected. For an empty
        /// array FirstOrDefault yields null, and nothing stays selected.
        /// </summary>
        public void Add(IMandatoryClient[] mandatoryClients)
        {
            _controlNavigator.Add(mandatoryClients);
            if (_controlNavigator.MandatoryClient == null)
                _controlNavigator.MandatoryClient = mandatoryClients.FirstOrDefault();
        }
        public void Add(IDatevAccountClassMapping[] accountClassMappings)
        {
            // Adds each BellaZo account class that a mapping references and the tree does not yet
            // contain, then adds the mappings. The Where filter is evaluated lazily, item by item,
            // between the Add calls.
            foreach (var obj in accountClassMappings.Where(m => !_controlTreeView.Contains(m.AccountClassBellaZo)))
                _controlTreeView.Add(obj.AccountClassBellaZo);
            _controlTreeView.Add(accountClassMappings);
        }
        public void Add(IDatevAccountMapping[] accountMappings)
        {
            // The EndUpdate and Invalidate in the finally block run even if an Add throws, so the
            // tree never stays in update mode.
            _controlTreeView.BeginUpdate();
            try
            {
                // BellaZo accounts missing from the tree are added before the mappings that refer
                // to them.
                _controlTreeView
                    .Add(accountMappings
                            .Where(m => !_controlTreeView.Contains(m.AccountBellaZo))
                            .Select(m => m.AccountBellaZo));
                _controlTreeView
                    .Add(accountMappings);
            }
            finally
            {
                _controlTreeView.EndUpdate();
                _controlTreeView.Invalidate();
            }
        }
        public void Add(IDatevAccountMappingAccountingKeyLink[] accountingKeyMappings)
        {
            _controlTreeView.Add(accountingKeyMappings);
        }
        public void Clear()
        {
            _controlTreeView.Clear();
        }
        public void CollapseAllNodesInTreeViewMandatoryClient()
        {
            _controlTreeView.CollapseAll();
        }
        public void CollapseNode(IUserDeletableObject obj)
        {
            _controlTreeView.CollapseNode(obj);
        }
        public void ExpandAllNodesInTreeViewMandatoryClient()
        {
            _controlTreeView.ExpandAll();
        }
        public void ExpandNodeInTreeVievMandatoryClient(IUserDeletableObject obj)
        {
            _controlTreeView.Expand(obj);
        }
        /// <summary>
        /// Called for each list cell with that column's format key. For example, an IDatevAccount
        /// with format "fNumber" goes to FormatDatevAccount. Any other argument type throws.
        /// formatProvider is not used.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is IDatevAccount)
                return FormatDatevAccount(format, (IDatevAccount)arg);
            if (arg is IDatevAccountClass)
                return FormatDatevAccountClass(format, (IDatevAccountClass)arg);
            throw new ArgumentException(String.Format(Properties.Resources.ExceptionMessageInvalidObject, Properties.Resources.CaptionListView));
        }
        public IUserDeletableObject GetValueAtTreeViewMandatoryClient(Int32 x, Int32 y)
        {
            return _controlTreeView.GetValueAt(x, y);
        }
        /// <summary>
        /// IDatevAccountMapping is checked first and goes to the tree. Accounts and account classes
        /// are removed from the list, and objects of any other type are ignored.
        /// </summary>
        public void Remove(IUserDeletableObject @object)
        {
            if (@object is IDatevAccountMapping)
            {
                _controlTreeView.Remove(@object);
                return;
            }
            if (@object is IDatevAccount)
            {
                _controlListViewData.Remove(@object);
                return;
            }
            if (@object is IDatevAccountClass)
                _controlListViewData.Remove(@object);
        }
        public void Remove(IDatevAccount[] datevAccounts)
        {
            // Batches the per-item removals into one list update. The finally block ends the
            // update even if a removal throws.
            _controlListViewData.BeginUpdate();
            try
            {
                foreach (var item in datevAccounts)
                    this.Remove(item);
            }
            finally
            {
                _controlListViewData.EndUpdate();
                _controlListViewData.Invalidate();
            }
        }
        public void Set(IEnumerable<IBaseSettings> baseSettings)
        {
            _baseSettings.Clear();
            _baseSettings.AddRange(baseSettings);
            // The import button is re-evaluated only when a file name is present. Otherwise its
            // enabled state stays as it was.
            if (IsFileNameAssigned)
                SetButtonImportEnabled(CanEnableButtonImport);
        }
        public void Set(IDatevFormat format)
        {
            _controlDatevFormat.Set(format);
        }
        public void Set(IEnumerable<IAccountType> accountTypes, IEnumerable<AccountClass> accountClasseses, IEnumerable<IDatevAccountClassMapping> accountClassMappings)
        {
            _controlTreeView.Add(accountTypes);
            _controlTreeView.Add(accountClasseses);
            _controlTreeView.Add(accountClassMappings);
        }
        /// <summary>
        /// Besides the mappings, adds the available accounting key links of every mapping,
        /// flattened into one sequence. Unlike Add(IDatevAccountMapping[]), EndUpdate is not in a
        /// finally block.
        /// </summary>
        public void Set(IAccountType[] accountTypes, AccountClass[] accountClasseses, IAccount[] accounts, IDatevAccountMapping[] accountMappings)
        {
            _controlTreeView.BeginUpdate();
            _controlTreeView.Add(accountTypes);
            _controlTreeView.Add(accountClasseses);
            _controlTreeView.Add(accounts);
            _controlTreeView.Add(accountMappings);
            _controlTreeView.Add(accountMappings.SelectMany(m => m.GetAvailableAccountingKeyLinks));
            _controlTreeView.EndUpdate();
        }
        public void Set(IDatevAccount[] datevAccounts)
        {
            // Keeps the array itself so that ButtonDiscardGrouping_Click and
            // ValueAccountClassAssignment can reuse it. The list contents are then replaced, not
            // appended.
            _datevAccounts = datevAccounts;
            _controlListViewData.Clear();
            _controlListViewData.AddRange(datevAccounts);
            SetButtonGroupingEnabled();
        }
        /// <summary>
        /// Shows the grouping result in place of the accounts while leaving _datevAccounts
        /// untouched. Discarding the grouping is enabled only from here.
        /// </summary>
        public void Set(IEnumerable<IDatevAccountClass> datevAccountClasses)
        {
            _controlListViewData.Clear();
            _controlListViewData.AddRange(datevAccountClasses);
            SetButtonGroupingEnabled();
            SetButtonDiscardGroupingEnabled(true);
        }

        protected void ButtonAccountClassAssignment_Click(object sender, System.EventArgs e)
        {
            OnPerformAccountClassAssignment();
        }
        protected void ButtonImport_Click(object sender, System.EventArgs e)
        {
            OnPerformImport();
        }
        private void ButtonDiscardGrouping_Click(object sender, EventArgs e)
        {
            // Button2, which is No, is the default, so pressing Enter does not discard.
            if (MessageBox.Show(
                    Properties.Resources.QuestionDiscardGrouping,
                    Properties.Resources.CaptionDiscard,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Rebuilds the list from the stored accounts through Set(IDatevAccount[]), which
                // also re-evaluates the grouping button.
                Set(_datevAccounts.ToArray());
                SetButtonImportEnabled(this.CanEnableButtonImport);
                SetButtonDiscardGroupingEnabled(false);
            }
        }
        private void ButtonFileDialog_Click(object sender, EventArgs e)
        {
            // Clearing first means a cancelled dialog leaves the box empty. Each assignment raises
            // TextChanged, so choosing a file re-validates twice and raises FileNameChanged twice.
            _textBoxFileName.Text = String.Empty;
            if (_openFileDialog.ShowDialog() == DialogResult.OK)
                _textBoxFileName.Text = _openFileDialog.FileName;
        }
        private void ControlDatevFormat_Changed(object sender, System.EventArgs e)
        {
            SetButtonImportEnabled(CanEnableButtonImport);
        }
        private void ControlNavigator_MandatoryClientChanged(object sender, System.EventArgs e)
        {
            SetButtonImportEnabled(CanEnableButtonImport);
        }
        private void ControlTreeView_Changed(object sender, EventArgs e)
        {
            // The guard is needed because GetBaseSettings uses First, which throws when no entry
            // matches the selected client.
            if (AreBaseSettingsAvaiable)
                _controlTreeView.Context.Set<IBaseSettings>(GetBaseSettings());
        }
        private void ControlTreeView_Demand(object sender, TypedEventArgs<object> e)
        {
            // The two type checks are independent, and an argument of neither type is ignored.
            if (e.Argument is IDatevAccountMapping)
                OnDemandAccountMapping((IDatevAccountMapping)e.Argument);
            if (e.Argument is IDatevAccountMappingAccountingKeyLink[])
                OnDemandAccountingKeyLinks((IDatevAccountMappingAccountingKeyLink[])e.Argument);
        }
        private static string FormatDatevAccount(string format, IDatevAccount datevAccount)
        {
            switch (format)
            {
                case "fNumber":
                    // Left-pads the number to 14 characters so the numbers line up. For example,
                    // 1200 becomes ten spaces followed by "1200".
                    return datevAccount.AccountNumber.ToString().PadLeft(14);
                case "fName":
                    return datevAccount.Name;
                default:
                    throw new ArgumentException(String.Format(Properties.Resources.ExceptionMessageInvalidColumnFormat, format));
            }
        }
        private static string FormatDatevAccountClass(string format, IDatevAccountClass datevAccountClass)
        {
            switch (format)
            {
                case "fNumber":
                    // The class number is already a string and is returned without padding.
                    return datevAccountClass.Number;
                case "fName":
                    return datevAccountClass.Name;
                default:
                    throw new ArgumentException(String.Format(Properties.Resources.ExceptionMessageInvalidColumnFormat, format));
            }
        }
        private IBaseSettings GetBaseSettings()
        {
            // Throws InvalidOperationException when no entry matches. Callers check
            // AreBaseSettingsAvaiable first.
            return _baseSettings.First(settings => settings.BellaZoMandatoryClient == SelectedMandatoryClient);
        }
        private void OnDemandAccountingKeyLinks(IDatevAccountMappingAccountingKeyLink[] links)
        {
            if (DemandAccountingKeyLinks != null)
                DemandAccountingKeyLinks(this, new TypedEventArgs<IDatevAccountMappingAccountingKeyLink[]>(links));
        }
        private void OnDemandAccountMapping(IDatevAccountMapping mapping)
        {
            if (DemandAccountMapping != null)
                DemandAccountMapping(this, new TypedEventArgs<IDatevAccountMapping>(mapping));
        }
        private void OnFileNameChanged()
        {
            if (FileNameChanged != null)
                FileNameChanged(this, new TypedEventArgs<string>(_textBoxFileName.Text.Trim()));
        }
        private void OnPerformAccountClassAssignment()
        {
            if (PerformAccountClassAssignment != null)
                PerformAccountClassAssignment(this, new TypedEventArgs<DataAccountClassAssignment>(ValueAccountClassAssignment));
        }
        private void OnPerformImport()
        {
            // With no subscriber, nothing happens and the buttons keep their state. With one,
            // import is disabled and cancel enabled before the handler runs.
            if (PerformImport != null)
            {
                SetButtonImportEnabled(false);
                SetButtonCancelImportEnabled(true);
                PerformImport(this, new TypedEventArgs<FileInfo>(new FileInfo(_textBoxFileName.Text)));
            }
        }
        private void SetButtonCancelImportEnabled(bool enabled)
        {
            _buttonCancelImport.Enabled = enabled;
        }
        private void SetButtonDiscardGroupingEnabled(bool enabled)
        {
            _buttonDiscardGrouping.Enabled = enabled;
        }
        private void SetButtonGroupingEnabled()
        {
            // Enabled only in class mapping mode, and only while the list yields at least one
            // IDatevAccount.
            _buttonAccountClassAssignment.Enabled = IsModeAccountClassMapping && _controlListViewData.GetValues<IDatevAccount>().Any();
        }
        private void SetButtonImportEnabled(bool enabled)
        {
            _buttonImport.Enabled = enabled;
        }
        private void SetPanelGroupingVisible()
        {
            // The lower panel of the right split holds the grouping box and its buttons.
            _splitContainerRightFillBottom.Panel2Collapsed = !IsModeAccountClassMapping;
        }
        private void TextBoxFileName_TextChanged(object sender, System.EventArgs e)
        {
            // The import button is updated before subscribers hear of the new file name.
            SetButtonImportEnabled(CanEnableButtonImport);
            OnFileNameChanged();
        }

        /// <summary>
        /// Designer fields. The protected ones are open to derived controls, for example to add
        /// buttons to the additional-button panels.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.OpenFileDialog _openFileDialog;
        private ComponentSearch _componentSearch;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
        private System.Windows.Forms.Panel _panel0;
        private System.Windows.Forms.SplitContainer _splitContainerMain;
        protected ControlUserDeletableObjectTree _controlTreeView;
        private System.Windows.Forms.Panel _panelNavigationLeftTop;
        protected ControlSelectionMapping _controlSelectionMapping;
        private System.Windows.Forms.Panel _panelNavigator;
        private System.Windows.Forms.GroupBox _groupBoxNavigator;
        protected ControlNavigator _controlNavigator;
        private System.Windows.Forms.Panel _panelRightFill;
        private System.Windows.Forms.SplitContainer _splitContainerRightFillBottom;
        protected ControlUserDeletableObjectList _controlListViewData;
        private System.Windows.Forms.GroupBox _groupBoxGrouping;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelGrouping;
        protected System.Windows.Forms.NumericUpDown _numericUpDownAccountLength;
        private System.Windows.Forms.Label _labelAccountLength;
        private System.Windows.Forms.Label _labelAccountClassLength;
        protected System.Windows.Forms.NumericUpDown _numericUpDownAccountClassLength;
        protected System.Windows.Forms.Panel _panelButtonsGrouping;
        protected System.Windows.Forms.Panel _panelAdditionalButtonsGrouping;
        protected System.Windows.Forms.FlowLayoutPanel _flowLayoutPanelButtonsGroupingDefault;
        protected System.Windows.Forms.Button _buttonAccountClassAssignment;
        protected System.Windows.Forms.Button _buttonDiscardGrouping;
        private System.Windows.Forms.Panel _panelRigthFillTop;
        private System.Windows.Forms.Panel _panelRigthTop;
        protected System.Windows.Forms.Panel _panelButtonsImport;
        protected System.Windows.Forms.Panel _panelAdditionalButtonsImport;
        protected System.Windows.Forms.FlowLayoutPanel _flowLayoutPanelButtonsImportDefault;
        protected System.Windows.Forms.Button _buttonImport;
        protected System.Windows.Forms.Button _buttonCancelImport;
        protected ControlDatevFormat _controlDatevFormat;
        protected System.Windows.Forms.Panel _panelFile;
        protected System.Windows.Forms.GroupBox _groupBoxFile;
        protected System.Windows.Forms.TableLayoutPanel _tableLayoutPanelFile;
        protected System.Windows.Forms.TextBox _textBoxFileName;
        protected System.Windows.Forms.Button _buttonFileDialog;
        protected System.Windows.Forms.Label _labelFile;

        /// <summary>
        /// components owns the context menu strip and the search component. Child controls are
        /// disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The navigation and tree sit on the left; file selection, Datev
        /// format, import buttons, the list and the grouping panel sit on the right. The list's
        /// column format keys "fNumber" and "fName" are the ones Format accepts. The import,
        /// cancel, assignment and discard buttons all start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this._componentSearch = new ComponentSearch(this.components);
            this._controlListViewData = new ControlUserDeletableObjectList();
            this._panel0 = new System.Windows.Forms.Panel();
            this._splitContainerMain = new System.Windows.Forms.SplitContainer();
            this._controlTreeView = new ControlUserDeletableObjectTree();
            this._panelNavigationLeftTop = new System.Windows.Forms.Panel();
            this._controlSelectionMapping = new ControlSelectionMapping();
            this._panelNavigator = new System.Windows.Forms.Panel();
            this._groupBoxNavigator = new System.Windows.Forms.GroupBox();
            this._controlNavigator = new ControlNavigator();
            this._panelRightFill = new System.Windows.Forms.Panel();
            this._splitContainerRightFillBottom = new System.Windows.Forms.SplitContainer();
            this._groupBoxGrouping = new System.Windows.Forms.GroupBox();
            this._tableLayoutPanelGrouping = new System.Windows.Forms.TableLayoutPanel();
            this._numericUpDownAccountLength = new System.Windows.Forms.NumericUpDown();
            this._labelAccountLength = new System.Windows.Forms.Label();
            this._labelAccountClassLength = new System.Windows.Forms.Label();
            this._numericUpDownAccountClassLength = new System.Windows.Forms.NumericUpDown();
            this._panelButtonsGrouping = new System.Windows.Forms.Panel();
            this._panelAdditionalButtonsGrouping = new System.Windows.Forms.Panel();
            this._flowLayoutPanelButtonsGroupingDefault = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonAccountClassAssignment = new System.Windows.Forms.Button();
            this._buttonDiscardGrouping = new System.Windows.Forms.Button();
            this._panelRigthFillTop = new System.Windows.Forms.Panel();
            this._panelRigthTop = new System.Windows.Forms.Panel();
            this._panelButtonsImport = new System.Windows.Forms.Panel();
            this._panelAdditionalButtonsImport = new System.Windows.Forms.Panel();
            this._flowLayoutPanelButtonsImportDefault = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonImport = new System.Windows.Forms.Button();
            this._buttonCancelImport = new System.Windows.Forms.Button();
            this._controlDatevFormat = new ControlDatevFormat();
            this._panelFile = new System.Windows.Forms.Panel();
            this._groupBoxFile = new System.Windows.Forms.GroupBox();
            this._tableLayoutPanelFile = new System.Windows.Forms.TableLayoutPanel();
            this._textBoxFileName = new System.Windows.Forms.TextBox();
            this._buttonFileDialog = new System.Windows.Forms.Button();
            this._labelFile = new System.Windows.Forms.Label();
            this._panel0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerMain)).BeginInit();
            this._splitContainerMain.Panel1.SuspendLayout();
            this._splitContainerMain.Panel2.SuspendLayout();
            this._splitContainerMain.SuspendLayout();
            this._panelNavigationLeftTop.SuspendLayout();
            this._panelNavigator.SuspendLayout();
            this._groupBoxNavigator.SuspendLayout();
            this._panelRightFill.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerRightFillBottom)).BeginInit();
            this._splitContainerRightFillBottom.Panel1.SuspendLayout();
            this._splitContainerRightFillBottom.Panel2.SuspendLayout();
            this._splitContainerRightFillBottom.SuspendLayout();
            this._groupBoxGrouping.SuspendLayout();
            this._tableLayoutPanelGrouping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownAccountLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownAccountClassLength)).BeginInit();
            this._panelButtonsGrouping.SuspendLayout();
            this._flowLayoutPanelButtonsGroupingDefault.SuspendLayout();
            this._panelRigthTop.SuspendLayout();
            this._panelButtonsImport.SuspendLayout();
            this._flowLayoutPanelButtonsImportDefault.SuspendLayout();
            this._panelFile.SuspendLayout();
            this._groupBoxFile.SuspendLayout();
            this._tableLayoutPanelFile.SuspendLayout();
            this.SuspendLayout();
            //
            // _contextMenuStrip
            //
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.Size = new System.Drawing.Size(156, 26);
            //
            // _componentSearch
            //
            this._componentSearch.FormDetail = null;
            this._componentSearch.FormStartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this._componentSearch.NotifyFailedSearch = false;
            this._componentSearch.SimpleSearch = this._controlListViewData;
            this._componentSearch.ToolStrip = this._contextMenuStrip;
            //
            // _controlListViewData
            //
            this._controlListViewData.CheckBoxes = false;
            this._controlListViewData.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[] {
                System.Windows.Forms.HorizontalAlignment.Left,
                System.Windows.Forms.HorizontalAlignment.Left};
            this._controlListViewData.ColumnCaptions = new string[] {
                "Nummer",
                "Name"};
            this._controlListViewData.ColumnCount = 2;
            this._controlListViewData.ColumnFormats = new string[] {
                "fNumber",
                "fName"};
            this._controlListViewData.ColumnNames = new string[] {
                "Number",
                "Name"};
            this._controlListViewData.ColumnWidths = new int[] {
                90,
                350};
            this._controlListViewData.ContextMain = null;
            this._controlListViewData.ContextMenuStrip = this._contextMenuStrip;
            this._controlListViewData.DefaultContextMenuStrip = null;
            this._controlListViewData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlListViewData.Formatter = null;
            this._controlListViewData.ImageList = null;
            this._controlListViewData.Location = new System.Drawing.Point(0, 0);
            this._controlListViewData.MultiSelect = true;
            this._controlListViewData.Name = "_controlListViewData";
            this._controlListViewData.OrderingColumn = "Number";
            this._controlListViewData.Selected = null;
            this._controlListViewData.Size = new System.Drawing.Size(435, 327);
            this._controlListViewData.TabIndex = 0;
            //
            // _panel0
            //
            this._panel0.BackColor = System.Drawing.SystemColors.Control;
            this._panel0.Controls.Add(this._splitContainerMain);
            this._panel0.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panel0.Location = new System.Drawing.Point(0, 0);
            this._panel0.Name = "_panel0";
            this._panel0.Size = new System.Drawing.Size(800, 678);
            this._panel0.TabIndex = 1;
            //
            // _splitContainerMain
            //
            this._splitContainerMain.BackColor = System.Drawing.SystemColors.Control;
            this._splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this._splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this._splitContainerMain.Name = "_splitContainerMain";
            this._splitContainerMain.Panel1.Controls.Add(this._controlTreeView);
            this._splitContainerMain.Panel1.Controls.Add(this._panelNavigationLeftTop);
            this._splitContainerMain.Panel2.Controls.Add(this._panelRightFill);
            this._splitContainerMain.Panel2.Controls.Add(this._panelRigthTop);
            this._splitContainerMain.Size = new System.Drawing.Size(800, 678);
            this._splitContainerMain.SplitterDistance = 361;
            this._splitContainerMain.TabIndex = 2;
            //
            // _controlTreeView
            //
            this._controlTreeView.AllowDrop = true;
            this._controlTreeView.CheckBoxes = false;
            this._controlTreeView.ContextMain = null;
            this._controlTreeView.DefaultContextMenuStrip = null;
            this._controlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlTreeView.ImageIndex = null;
            this._controlTreeView.ImageList = null;
            this._controlTreeView.Location = new System.Drawing.Point(0, 156);
            this._controlTreeView.Name = "_controlTreeView";
            this._controlTreeView.ReadOnly = false;
            this._controlTreeView.Size = new System.Drawing.Size(361, 522);
            this._controlTreeView.TabIndex = 1;
            //
            // _panelNavigationLeftTop
            //
            this._panelNavigationLeftTop.Controls.Add(this._controlSelectionMapping);
            this._panelNavigationLeftTop.Controls.Add(this._panelNavigator);
            this._panelNavigationLeftTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelNavigationLeftTop.Location = new System.Drawing.Point(0, 0);
            this._panelNavigationLeftTop.Name = "_panelNavigationLeftTop";
            this._panelNavigationLeftTop.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this._panelNavigationLeftTop.Size = new System.Drawing.Size(361, 156);
            this._panelNavigationLeftTop.TabIndex = 0;
            //
            // _controlSelectionMapping
            //
            this._controlSelectionMapping.ContextMain = null;
            this._controlSelectionMapping.DefaultContextMenuStrip = null;
            this._controlSelectionMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSelectionMapping.Location = new System.Drawing.Point(0, 83);
            this._controlSelectionMapping.Name = "_controlSelectionMapping";
            this._controlSelectionMapping.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this._controlSelectionMapping.Selected = SelectionMapping.ShowMapped;
            this._controlSelectionMapping.Size = new System.Drawing.Size(361, 73);
            this._controlSelectionMapping.TabIndex = 1;
            //
            // _panelNavigator
            //
            this._panelNavigator.Controls.Add(this._groupBoxNavigator);
            this._panelNavigator.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelNavigator.Location = new System.Drawing.Point(0, 8);
            this._panelNavigator.Name = "_panelNavigator";
            this._panelNavigator.Size = new System.Drawing.Size(361, 75);
            this._panelNavigator.TabIndex = 0;
            //
            // _groupBoxNavigator
            //
            this._groupBoxNavigator.Controls.Add(this._controlNavigator);
            this._groupBoxNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBoxNavigator.Location = new System.Drawing.Point(0, 0);
            this._groupBoxNavigator.Name = "_groupBoxNavigator";
            this._groupBoxNavigator.Padding = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this._groupBoxNavigator.Size = new System.Drawing.Size(361, 75);
            this._groupBoxNavigator.TabIndex = 0;
            this._groupBoxNavigator.TabStop = false;
            this._groupBoxNavigator.Text = "Navigation";
            //
            // _controlNavigator
            //
            this._controlNavigator.AccountDegree = AccountDegree.OpenItem;
            this._controlNavigator.AutoCreateMenuForContext = false;
            this._controlNavigator.ContextMain = null;
            this._controlNavigator.DefaultContextMenuStrip = null;
            this._controlNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNavigator.Location = new System.Drawing.Point(3, 21);
            this._controlNavigator.Name = "_controlNavigator";
            this._controlNavigator.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._controlNavigator.ShowAccount = false;
            this._controlNavigator.ShowAccountDegree5 = false;
            this._controlNavigator.ShowAccountType = false;
            this._controlNavigator.Size = new System.Drawing.Size(355, 51);
            this._controlNavigator.TabIndex = 0;
            this._controlNavigator.TextLabelAccountType = "Konten&art:";
            //
            // _panelRightFill
            //
            this._panelRightFill.Controls.Add(this._splitContainerRightFillBottom);
            this._panelRightFill.Controls.Add(this._panelRigthFillTop);
            this._panelRightFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelRightFill.Location = new System.Drawing.Point(0, 186);
            this._panelRightFill.Name = "_panelRightFill";
            this._panelRightFill.Size = new System.Drawing.Size(435, 492);
            this._panelRightFill.TabIndex = 1;
            //
            // _splitContainerRightFillBottom
            //
            this._splitContainerRightFillBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainerRightFillBottom.Location = new System.Drawing.Point(0, 16);
            this._splitContainerRightFillBottom.Name = "_splitContainerRightFillBottom";
            this._splitContainerRightFillBottom.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this._splitContainerRightFillBottom.Panel1.Controls.Add(this._controlListViewData);
            this._splitContainerRightFillBottom.Panel2.Controls.Add(this._groupBoxGrouping);
            this._splitContainerRightFillBottom.Panel2.Controls.Add(this._panelButtonsGrouping);
            this._splitContainerRightFillBottom.Panel2MinSize = 126;
            this._splitContainerRightFillBottom.Size = new System.Drawing.Size(435, 476);
            this._splitContainerRightFillBottom.SplitterDistance = 327;
            this._splitContainerRightFillBottom.TabIndex = 2;
            //
            // _groupBoxGrouping
            //
            this._groupBoxGrouping.Controls.Add(this._tableLayoutPanelGrouping);
            this._groupBoxGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBoxGrouping.Location = new System.Drawing.Point(0, 0);
            this._groupBoxGrouping.Name = "_groupBoxGrouping";
            this._groupBoxGrouping.Padding = new System.Windows.Forms.Padding(8);
            this._groupBoxGrouping.Size = new System.Drawing.Size(435, 113);
            this._groupBoxGrouping.TabIndex = 13;
            this._groupBoxGrouping.TabStop = false;
            this._groupBoxGrouping.Text = "Ermittlung Kontenklassen";
            //
            // _tableLayoutPanelGrouping
            //
            this._tableLayoutPanelGrouping.ColumnCount = 2;
            this._tableLayoutPanelGrouping.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this._tableLayoutPanelGrouping.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelGrouping.Controls.Add(this._numericUpDownAccountLength, 1, 1);
            this._tableLayoutPanelGrouping.Controls.Add(this._labelAccountLength, 0, 1);
            this._tableLayoutPanelGrouping.Controls.Add(this._labelAccountClassLength, 0, 0);
            this._tableLayoutPanelGrouping.Controls.Add(this._numericUpDownAccountClassLength, 1, 0);
            this._tableLayoutPanelGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanelGrouping.Location = new System.Drawing.Point(8, 21);
            this._tableLayoutPanelGrouping.Name = "_tableLayoutPanelGrouping";
            this._tableLayoutPanelGrouping.RowCount = 2;
            this._tableLayoutPanelGrouping.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this._tableLayoutPanelGrouping.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelGrouping.Size = new System.Drawing.Size(419, 84);
            this._tableLayoutPanelGrouping.TabIndex = 14;
            //
            // _numericUpDownAccountLength
            //
            this._numericUpDownAccountLength.Location = new System.Drawing.Point(113, 31);
            this._numericUpDownAccountLength.Maximum = new decimal(new int[] {
                9,
                0,
                0,
                0});
            this._numericUpDownAccountLength.Minimum = new decimal(new int[] {
                4,
                0,
                0,
                0});
            this._numericUpDownAccountLength.Name = "_numericUpDownAccountLength";
            this._numericUpDownAccountLength.Size = new System.Drawing.Size(96, 20);
            this._numericUpDownAccountLength.TabIndex = 22;
            this._numericUpDownAccountLength.Value = new decimal(new int[] {
                4,
                0,
                0,
                0});
            //
            // _labelAccountLength
            //
            this._labelAccountLength.Dock = System.Windows.Forms.DockStyle.Top;
            this._labelAccountLength.Location = new System.Drawing.Point(3, 28);
            this._labelAccountLength.Name = "_labelAccountLength";
            this._labelAccountLength.Size = new System.Drawing.Size(104, 23);
            this._labelAccountLength.TabIndex = 21;
            this._labelAccountLength.Text = "Länge Konto";
            this._labelAccountLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _labelAccountClassLength
            //
            this._labelAccountClassLength.Dock = System.Windows.Forms.DockStyle.Top;
            this._labelAccountClassLength.Location = new System.Drawing.Point(3, 0);
            this._labelAccountClassLength.Name = "_labelAccountClassLength";
            this._labelAccountClassLength.Size = new System.Drawing.Size(104, 23);
            this._labelAccountClassLength.TabIndex = 0;
            this._labelAccountClassLength.Text = "Länge Kontenklasse";
            this._labelAccountClassLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _numericUpDownAccountClassLength
            //
            this._numericUpDownAccountClassLength.Location = new System.Drawing.Point(113, 3);
            this._numericUpDownAccountClassLength.Maximum = new decimal(new int[] {
                4,
                0,
                0,
                0});
            this._numericUpDownAccountClassLength.Minimum = new decimal(new int[] {
                1,
                0,
                0,
                0});
            this._numericUpDownAccountClassLength.Name = "_numericUpDownAccountClassLength";
            this._numericUpDownAccountClassLength.Size = new System.Drawing.Size(96, 20);
            this._numericUpDownAccountClassLength.TabIndex = 20;
            this._numericUpDownAccountClassLength.Value = new decimal(new int[] {
                2,
                0,
                0,
                0});
            //
            // _panelButtonsGrouping
            //
            this._panelButtonsGrouping.Controls.Add(this._panelAdditionalButtonsGrouping);
            this._panelButtonsGrouping.Controls.Add(this._flowLayoutPanelButtonsGroupingDefault);
            this._panelButtonsGrouping.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtonsGrouping.Location = new System.Drawing.Point(0, 113);
            this._panelButtonsGrouping.Name = "_panelButtonsGrouping";
            this._panelButtonsGrouping.Size = new System.Drawing.Size(435, 32);
            this._panelButtonsGrouping.TabIndex = 12;
            //
            // _panelAdditionalButtonsGrouping
            //
            this._panelAdditionalButtonsGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelAdditionalButtonsGrouping.Location = new System.Drawing.Point(0, 0);
            this._panelAdditionalButtonsGrouping.Name = "_panelAdditionalButtonsGrouping";
            this._panelAdditionalButtonsGrouping.Size = new System.Drawing.Size(224, 32);
            this._panelAdditionalButtonsGrouping.TabIndex = 0;
            //
            // _flowLayoutPanelButtonsGroupingDefault
            //
            this._flowLayoutPanelButtonsGroupingDefault.Controls.Add(this._buttonAccountClassAssignment);
            this._flowLayoutPanelButtonsGroupingDefault.Controls.Add(this._buttonDiscardGrouping);
            this._flowLayoutPanelButtonsGroupingDefault.Dock = System.Windows.Forms.DockStyle.Right;
            this._flowLayoutPanelButtonsGroupingDefault.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._flowLayoutPanelButtonsGroupingDefault.Location = new System.Drawing.Point(224, 0);
            this._flowLayoutPanelButtonsGroupingDefault.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this._flowLayoutPanelButtonsGroupingDefault.Name = "_flowLayoutPanelButtonsGroupingDefault";
            this._flowLayoutPanelButtonsGroupingDefault.Size = new System.Drawing.Size(211, 32);
            this._flowLayoutPanelButtonsGroupingDefault.TabIndex = 1;
            //
            // _buttonAccountClassAssignment
            //
            this._buttonAccountClassAssignment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._buttonAccountClassAssignment.Enabled = false;
            this._buttonAccountClassAssignment.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonAccountClassAssignment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._buttonAccountClassAssignment.Location = new System.Drawing.Point(112, 3);
            this._buttonAccountClassAssignment.Name = "_buttonAccountClassAssignment";
            this._buttonAccountClassAssignment.Size = new System.Drawing.Size(96, 24);
            this._buttonAccountClassAssignment.TabIndex = 2;
            this._buttonAccountClassAssignment.Text = "Ermitteln";
            //
            // _buttonDiscardGrouping
            //
            this._buttonDiscardGrouping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonDiscardGrouping.Enabled = false;
            this._buttonDiscardGrouping.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonDiscardGrouping.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._buttonDiscardGrouping.Location = new System.Drawing.Point(10, 3);
            this._buttonDiscardGrouping.Name = "_buttonDiscardGrouping";
            this._buttonDiscardGrouping.Size = new System.Drawing.Size(96, 24);
            this._buttonDiscardGrouping.TabIndex = 1;
            this._buttonDiscardGrouping.Text = "Verwerfen";
            //
            // _panelRigthFillTop
            //
            this._panelRigthFillTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelRigthFillTop.Location = new System.Drawing.Point(0, 0);
            this._panelRigthFillTop.Name = "_panelRigthFillTop";
            this._panelRigthFillTop.Size = new System.Drawing.Size(435, 16);
            this._panelRigthFillTop.TabIndex = 0;
            //
            // _panelRigthTop
            //
            this._panelRigthTop.Controls.Add(this._panelButtonsImport);
            this._panelRigthTop.Controls.Add(this._controlDatevFormat);
            this._panelRigthTop.Controls.Add(this._panelFile);
            this._panelRigthTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelRigthTop.Location = new System.Drawing.Point(0, 0);
            this._panelRigthTop.Name = "_panelRigthTop";
            this._panelRigthTop.Size = new System.Drawing.Size(435, 186);
            this._panelRigthTop.TabIndex = 0;
            //
            // _panelButtonsImport
            //
            this._panelButtonsImport.Controls.Add(this._panelAdditionalButtonsImport);
            this._panelButtonsImport.Controls.Add(this._flowLayoutPanelButtonsImportDefault);
            this._panelButtonsImport.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelButtonsImport.Location = new System.Drawing.Point(0, 154);
            this._panelButtonsImport.Name = "_panelButtonsImport";
            this._panelButtonsImport.Size = new System.Drawing.Size(435, 32);
            this._panelButtonsImport.TabIndex = 11;
            //
            // _panelAdditionalButtonsImport
            //
            this._panelAdditionalButtonsImport.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelAdditionalButtonsImport.Location = new System.Drawing.Point(0, 0);
            this._panelAdditionalButtonsImport.Name = "_panelAdditionalButtonsImport";
            this._panelAdditionalButtonsImport.Size = new System.Drawing.Size(227, 32);
            this._panelAdditionalButtonsImport.TabIndex = 0;
            //
            // _flowLayoutPanelButtonsImportDefault
            //
            this._flowLayoutPanelButtonsImportDefault.Controls.Add(this._buttonImport);
            this._flowLayoutPanelButtonsImportDefault.Controls.Add(this._buttonCancelImport);
            this._flowLayoutPanelButtonsImportDefault.Dock = System.Windows.Forms.DockStyle.Right;
            this._flowLayoutPanelButtonsImportDefault.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._flowLayoutPanelButtonsImportDefault.Location = new System.Drawing.Point(227, 0);
            this._flowLayoutPanelButtonsImportDefault.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this._flowLayoutPanelButtonsImportDefault.Name = "_flowLayoutPanelButtonsImportDefault";
            this._flowLayoutPanelButtonsImportDefault.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this._flowLayoutPanelButtonsImportDefault.Size = new System.Drawing.Size(208, 32);
            this._flowLayoutPanelButtonsImportDefault.TabIndex = 1;
            //
            // _buttonImport
            //
            this._buttonImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._buttonImport.Enabled = false;
            this._buttonImport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonImport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._buttonImport.Location = new System.Drawing.Point(105, 3);
            this._buttonImport.Name = "_buttonImport";
            this._buttonImport.Size = new System.Drawing.Size(96, 24);
            this._buttonImport.TabIndex = 2;
            this._buttonImport.Text = "Einlesen";
            //
            // _buttonCancelImport
            //
            this._buttonCancelImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonCancelImport.Enabled = false;
            this._buttonCancelImport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonCancelImport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._buttonCancelImport.Location = new System.Drawing.Point(3, 3);
            this._buttonCancelImport.Name = "_buttonCancelImport";
            this._buttonCancelImport.Size = new System.Drawing.Size(96, 24);
            this._buttonCancelImport.TabIndex = 1;
            this._buttonCancelImport.Text = "Abbrechen";
            //
            // _controlDatevFormat
            //
            this._controlDatevFormat.ContextMain = null;
            this._controlDatevFormat.DefaultContextMenuStrip = null;
            this._controlDatevFormat.Dock = System.Windows.Forms.DockStyle.Top;
            this._controlDatevFormat.Location = new System.Drawing.Point(0, 93);
            this._controlDatevFormat.Margin = new System.Windows.Forms.Padding(0);
            this._controlDatevFormat.Name = "_controlDatevFormat";
            this._controlDatevFormat.Padding = new System.Windows.Forms.Padding(14, 8, 8, 8);
            this._controlDatevFormat.Selected = null;
            this._controlDatevFormat.Size = new System.Drawing.Size(435, 61);
            this._controlDatevFormat.TabIndex = 10;
            this._controlDatevFormat.TextLabelFormat = "Format";
            //
            // _panelFile
            //
            this._panelFile.Controls.Add(this._groupBoxFile);
            this._panelFile.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelFile.Location = new System.Drawing.Point(0, 0);
            this._panelFile.Name = "_panelFile";
            this._panelFile.Padding = new System.Windows.Forms.Padding(8);
            this._panelFile.Size = new System.Drawing.Size(435, 93);
            this._panelFile.TabIndex = 6;
            //
            // _groupBoxFile
            //
            this._groupBoxFile.Controls.Add(this._tableLayoutPanelFile);
            this._groupBoxFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBoxFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._groupBoxFile.Location = new System.Drawing.Point(8, 8);
            this._groupBoxFile.Name = "_groupBoxFile";
            this._groupBoxFile.Padding = new System.Windows.Forms.Padding(8);
            this._groupBoxFile.Size = new System.Drawing.Size(419, 77);
            this._groupBoxFile.TabIndex = 0;
            this._groupBoxFile.TabStop = false;
            this._groupBoxFile.Text = "Dateiauswahl";
            //
            // _tableLayoutPanelFile
            //
            this._tableLayoutPanelFile.ColumnCount = 3;
            this._tableLayoutPanelFile.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 91F));
            this._tableLayoutPanelFile.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelFile.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelFile.Controls.Add(this._textBoxFileName, 1, 0);
            this._tableLayoutPanelFile.Controls.Add(this._buttonFileDialog, 2, 0);
            this._tableLayoutPanelFile.Controls.Add(this._labelFile, 0, 0);
            this._tableLayoutPanelFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanelFile.Location = new System.Drawing.Point(8, 21);
            this._tableLayoutPanelFile.Name = "_tableLayoutPanelFile";
            this._tableLayoutPanelFile.RowCount = 1;
            this._tableLayoutPanelFile.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelFile.Size = new System.Drawing.Size(403, 48);
            this._tableLayoutPanelFile.TabIndex = 0;
            //
            // _textBoxFileName
            //
            this._textBoxFileName.Dock = System.Windows.Forms.DockStyle.Top;
            this._textBoxFileName.Location = new System.Drawing.Point(94, 3);
            this._textBoxFileName.Name = "_textBoxFileName";
            this._textBoxFileName.Size = new System.Drawing.Size(282, 20);
            this._textBoxFileName.TabIndex = 0;
            //
            // _buttonFileDialog
            //
            this._buttonFileDialog.Dock = System.Windows.Forms.DockStyle.Top;
            this._buttonFileDialog.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonFileDialog.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._buttonFileDialog.Location = new System.Drawing.Point(379, 2);
            this._buttonFileDialog.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this._buttonFileDialog.Name = "_buttonFileDialog";
            this._buttonFileDialog.Size = new System.Drawing.Size(24, 21);
            this._buttonFileDialog.TabIndex = 1;
            this._buttonFileDialog.Text = "...";
            //
            // _labelFile
            //
            this._labelFile.Dock = System.Windows.Forms.DockStyle.Top;
            this._labelFile.Location = new System.Drawing.Point(3, 0);
            this._labelFile.Name = "_labelFile";
            this._labelFile.Size = new System.Drawing.Size(85, 27);
            this._labelFile.TabIndex = 5;
            this._labelFile.Text = "Datei";
            this._labelFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // ControlMapping
            //
            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._panel0);
            this.Name = "ControlMapping";
            this.Size = new System.Drawing.Size(800, 678);
            this._panel0.ResumeLayout(false);
            this._splitContainerMain.Panel1.ResumeLayout(false);
            this._splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerMain)).EndInit();
            this._splitContainerMain.ResumeLayout(false);
            this._panelNavigationLeftTop.ResumeLayout(false);
            this._panelNavigator.ResumeLayout(false);
            this._groupBoxNavigator.ResumeLayout(false);
            this._panelRightFill.ResumeLayout(false);
            this._splitContainerRightFillBottom.Panel1.ResumeLayout(false);
            this._splitContainerRightFillBottom.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerRightFillBottom)).EndInit();
            this._splitContainerRightFillBottom.ResumeLayout(false);
            this._groupBoxGrouping.ResumeLayout(false);
            this._tableLayoutPanelGrouping.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownAccountLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownAccountClassLength)).EndInit();
            this._panelButtonsGrouping.ResumeLayout(false);
            this._flowLayoutPanelButtonsGroupingDefault.ResumeLayout(false);
            this._panelRigthTop.ResumeLayout(false);
            this._panelButtonsImport.ResumeLayout(false);
            this._flowLayoutPanelButtonsImportDefault.ResumeLayout(false);
            this._panelFile.ResumeLayout(false);
            this._groupBoxFile.ResumeLayout(false);
            this._tableLayoutPanelFile.ResumeLayout(false);
            this._tableLayoutPanelFile.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
