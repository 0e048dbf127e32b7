/*
 * Shows a WinForms budget report as a tree grid of plan rows, positions and optional groups, with
 * limit, value and difference columns for each report period plus, when AreMultiple holds for the
 * period list, a sum set. The user picks a plan, grouping, transaction data, adjustment type and
 * period range; UpdateCanExecute gates the execute button, and the three buttons only raise
 * events, so a subscriber must assign Report, whose setter calls Rebuild. Rebuild clears and
 * refills columns, nodes and the period menu from that report. It then restores expanded rows and
 * hidden periods from Settings.Default and applies the visibility chosen on the column tool strip.
 * Changing plan, transaction data, grouping or adjustment type calls Reset, which drops the report
 * and empties the grid.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;
using System.Windows.Forms;
using BellaZo.Budget.Report.Properties;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Collections.Specialized;

namespace BellaZo.Budget.Report
{
    public sealed class FormReport : FormStandard, ISettingTransactionData, INotifyPropertyChanged,
        ISettingValueColors, ISettingNullValues
    {
        /// <summary>
        /// Assessments handed in through AddRange; they only feed MustChooseAssessment and are
        /// never removed.
        /// </summary>
        private readonly List<Assessment> _assessments = new List<Assessment>();
        /// <summary>
        /// Grid column ids of the per-period difference columns, filled by AddPeriodColumns and
        /// emptied by Clear, like the limit and value maps beside it.
        /// </summary>
        private readonly Dictionary<IPeriod, int> _colsDifference = new Dictionary<IPeriod, int>();
        private readonly Dictionary<IPeriod, int> _colsLimit = new Dictionary<IPeriod, int>();
        /// <summary>
        /// Value column ids per period. Besides the period-to-column lookup, UpdateContext also
        /// indexes it by column id (ContainsValue, then [columnId]) to find the period of the
        /// selected cell.
        /// </summary>
        private readonly Map<IPeriod, int> _colsValue = new Map<IPeriod, int>();
        /// <summary>
        /// Links each dynamic period menu item to its period; its keys are the only menu items
        /// Clear removes, so the two fixed "all periods" items stay.
        /// </summary>
        private readonly Map<ToolStripMenuItem, IPeriod> _menuItemsPeriod = new Map<ToolStripMenuItem, IPeriod>();
        /// <summary>
        /// Remembers which node keys are expanded, seeded from Settings.Default.ExpandedRows; node
        /// ids are re-registered on every Rebuild through Add, and
        /// Grid_AfterCollapse/Grid_AfterExpand report user changes to it.
        /// </summary>
        private readonly NodesStateStorage _storage = new NodesStateStorage(Settings.Default.ExpandedRows);
        /// <summary>
        /// Column ids of the sum columns; they are set only when AddSumColumns ran, so they may
        /// only be read when AreMultiple holds for the current periods.
        /// </summary>
        private int _colSumDifference;
        private int _colSumLimit;
        private int _colSumValue;
        /// <summary>
        /// The plan whose Changed event is currently observed; ObservePlan keeps exactly this one
        /// subscribed.
        /// </summary>
        private IPlan _plan;
        private PlanReport _report;

        /// <summary>
        /// Container owning designer components such as _componentDropDownOpener; disposed in
        /// Dispose.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel _tableLayoutPanel;
        private Panel _panel;
        private FlowLayoutPanel _flowLayoutPanel;
        private Button _buttonExecute;
        private Button _buttonExport;
        private Button _buttonPrint;
        private Label _labelPlan;
        private Label _labelTransactionData;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxPlan;
        private ControlTransactionDataEnum _controlTransactionDataEnum;
        private ControlSubtotalGrid _grid;
        private ToolStripContainer _toolStripContainer;
        private ToolStripValueColors _toolStripIAmountTextColors;
        private ToolStripExpandAndCollapseAll _toolStripIExpandable;
        private ToolStrip _toolStripColumns;
        private ToolStripButton _toolStripButtonDifference;
        private ToolStripButton _toolStripButtonLimit;
        private ToolStripButton _toolStripButtonValue;
        private ToolStripDropDownButton _toolStripDropDownButtonPeriods;
        private ComponentDropDownOpener _componentDropDownOpener;
        private Label _labelGroup;
        private Label _labelAdjustmentType;
        private ControlAdjustmentType _controlAdjustmentType;
        private ToolStripNullValueVisibility _toolStripNullValueVisibility;
        private ControlGrouping _controlGrouping;
        private ControlPeriodPicker _controlPeriodPicker;
        private ToolStripMenuItem _toolStripMenuItemCheckAllperiods;
        private ToolStripMenuItem _toolStripMenuItemUncheckAllPeriods;

        public FormReport()
        {
            InitializeComponent();

            // Runs before the CheckedChanged handlers are attached below, so restoring the saved
            // states writes nothing back to Settings and triggers no column update.
            RestoreSettingsVisibleLimitsTransactionDatasDifferences();

            _toolStripButtonLimit.CheckedChanged += ToolStripButtonLimit_CheckedChanged;
            _toolStripButtonValue.CheckedChanged += ToolStripButtonValue_CheckedChanged;
            _toolStripButtonDifference.CheckedChanged += ToolStripButtonDifference_CheckedChanged;

            _grid.AfterCollapse += Grid_AfterCollapse;
            _grid.AfterExpand += Grid_AfterExpand;

            // The string is assigned as is to the grid context's default rank function.
            _grid.Context.RankDefaultFunction = "base-10_report_20_balances";
            // Attached here rather than in InitializeComponent; any grouping change calls Reset.
            _controlGrouping.Changed += ControlGrouping_Changed;

            UpdateTransactionDataCaption();
            UpdateCanExecute();
        }

        public DateTime Begin
        {
            // GetValueOrDefault yields DateTime.MinValue when the picker is empty, so callers
            // should check IsReportPeriodAssigned first; End below behaves the same.
            get { return _controlPeriodPicker.Begin.GetValueOrDefault(); }
        }

        public bool CanDemandBalances
        {
            // Mirrors the execute button, whose Enabled state UpdateCanExecute keeps in sync with
            // all preconditions.
            get { return _buttonExecute.Enabled; }
        }

        public DateTime End
        {
            get { return _controlPeriodPicker.End.GetValueOrDefault(); }
        }

        /// <summary>
        /// True when exactly one of the three column kinds is switched on; e.g. limit on, value and
        /// difference off gives true, two on gives false. UpdateColumnWidth uses it to widen the
        /// lone column.
        /// </summary>
        private bool IsOnlyOneValueColumnVisible
        {
            get
            {
                return (_toolStripButtonLimit.Checked && !_toolStripButtonValue.Checked &&
                        !_toolStripButtonDifference.Checked) ||
                       (_toolStripButtonValue.Checked && !_toolStripButtonLimit.Checked &&
                        !_toolStripButtonDifference.Checked) ||
                       (_toolStripButtonDifference.Checked && !_toolStripButtonLimit.Checked &&
                        !_toolStripButtonValue.Checked);
            }
        }

        public bool IsReportPeriodAssigned
        {
            get { return _controlPeriodPicker.Begin.HasValue && _controlPeriodPicker.End.HasValue; }
        }

        public bool MustChooseAssessment
        {
            // True once any added assessment passes Available(); then a plan without an assessment
            // blocks execution in UpdateCanExecute.
            get { return _assessments.Available().Any(); }
        }

        public NullValueVisibility NullValueVisibility
        {
            get => _grid.NullValueVisibility;
            set => _grid.NullValueVisibility = value;
        }

        public PlanReport Report
        {
            get { return _report; }
            // Assigning, including null, rebuilds the whole grid at once.
            set
            {
                _report = value;
                Rebuild();
            }
        }

        public AdjustmentType SelectedAdjustmentType => _controlAdjustmentType.AdjustmentType;

        public Group SelectedGroup
        {
            // Returns a group only in Single grouping mode; Rebuild uses a non-null result to show
            // just that group.
            get
            {
                if (SelectedGroupingType != GroupingType.Single)
                {
                    return null;
                }

                return _controlGrouping.Group;
            }
        }

        public GroupingType SelectedGroupingType
        {
            get { return _controlGrouping.Selected; }
        }

        public IPlan SelectedPlan
        {
            get { return _comboBoxPlan.Selected as IPlan; }
        }

        public bool ShowDifference
        {
            get { return _toolStripButtonDifference.Checked; }
        }

        public bool ShowLimit
        {
            get { return _toolStripButtonLimit.Checked; }
        }

        public bool ShowValue
        {
            get { return _toolStripButtonValue.Checked; }
        }

        public Color TextColorNegative
        {
            get => _grid.TextColorNegative;
            set => _grid.TextColorNegative = value;
        }

        public Color TextColorPositive
        {
            get => _grid.TextColorPositive;
            set => _grid.TextColorPositive = value;
        }

        public Color TextColorZero
        {
            get => _grid.TextColorZero;
            set => _grid.TextColorZero = value;
        }

        public TransactionDataEnum TransactionData
        {
            get => _controlTransactionDataEnum.Selected;
            set => _controlTransactionDataEnum.Selected = value;
        }

        /// <summary>
        /// The form only raises these three events from its buttons; building the PlanReport and
        /// assigning Report is done by subscribers.
        /// </summary>
        public event EventHandler DemandExcelExport;

        public event EventHandler DemandPlanReport;

        public event EventHandler DemandPrintPreview;

        /// <summary>
        /// Only plans whose GetReportAccessIsGranted returns true for CurrentUser reach the combo
        /// box.
        /// </summary>
        public void AddRange(IEnumerable<IPlan> plans) =>
            _comboBoxPlan.Add(GetPlansReportAccessIsGranted(plans));

        IEnumerable<IPlan> GetPlansReportAccessIsGranted(IEnumerable<IPlan> plans) =>
            plans.Where(p => p.GetReportAccessIsGranted(CurrentUser));

        /// <summary>
        /// Falls back to an empty array when no plan is selected, so UpdateComboBoxGroup can
        /// enumerate it safely.
        /// </summary>
        IEnumerable<Group> GetGroupsReportAccessGranted() =>
            SelectedPlan?.GetGroupsReportAccessGranted(CurrentUser) ?? new Group[]{};

        [AddData(AddDataEnum.NoAdd)]
        public void AddRange(IEnumerable<Assessment> assessments)
        {
            // Null is rejected via Condition.ArgumentIsNotNull; repeated calls append, with no
            // duplicate check.
            Condition.ArgumentIsNotNull(assessments, nameof(assessments));

            _assessments.AddRange(assessments);
        }

        /// <summary>
        /// Maps each collapsed grid row back to the object it was added with (GroupRow,
        /// GroupPosition or Group).
        /// </summary>
        public List<INumberNameDescriptionObject> GetCollapsed() =>
            _grid.GetCollapsedRows().Select(r => _grid.GetObject(r)).ToList();

        /// <summary>
        /// A period counts as hidden when its menu item is unchecked.
        /// </summary>
        public List<IPeriod> GetHiddenPeriods() =>
            _menuItemsPeriod.Where(pair => !pair.Key.Checked).Select(pair => pair.Value).ToList();

        public override void Select(object element)
        {
            // Elements other than IPlan are ignored.
            var plan = element as IPlan;
            if (plan != null)
            {
                _comboBoxPlan.Selected = plan;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds a row under a parent node for a group context, then recurses: child rows first,
        /// then positions. The node id is registered in _storage under the GroupRow key so
        /// expansion can be restored after a rebuild.
        /// </summary>
        private void Add(int parent, IRow row, Group group)
        {
            var groupRow = new GroupRow(group, row);
            int node = _grid.AddNode(parent, groupRow, string.Empty);
            _storage.Add(groupRow.Key, node);

            foreach (IRow r in row.GetAvailableChildRowsNextLevel())
            {
                Add(node, r, group);
            }

            foreach (IPosition p in row.GetAvailablePositions())
            {
                Add(node, p, group);
            }
        }

        /// <summary>
        /// Leaf position node under a parent, carrying its per-column amounts from GetValues.
        /// </summary>
        private void Add(int parent, IPosition position, Group group)
        {
            var groupPosition = new GroupPosition{Group = group, Position = position};
            _grid.AddNode(parent, groupPosition, string.Empty, GetValues(position, group));
        }

        /// <summary>
        /// Root-level position node, used when no grouping applies.
        /// </summary>
        private void Add(IPosition position, Group group)
        {
            var groupPosition = new GroupPosition { Group = group, Position = position };
            _grid.AddNode(groupPosition, string.Empty, GetValues(position, group));
        }

        /// <summary>
        /// Root row without a group. Unlike the grouped overload, positions come before child rows
        /// here; deeper levels go through the grouped overload with a null group and list rows
        /// first.
        /// </summary>
        private void Add(IRow row)
        {
            var groupRow = new GroupRow(row);
            int node = _grid.AddNode(groupRow, string.Empty);
            _storage.Add(groupRow.Key, node);

            foreach (IPosition p in row.GetAvailablePositions())
            {
                Add(node, p, null);
            }

            foreach (IRow r in row.GetAvailableChildRowsNextLevel())
            {
                Add(node, r, null);
            }
        }

        /// <summary>
        /// One top node per group, registered in _storage under "G" plus the group number, with the
        /// plan's root rows and root positions ordered by number below it.
        /// </summary>
        private void Add(Group group)
        {
            int groupRow = _grid.AddNode(group, string.Empty);
            _storage.Add("G" + group.Number, groupRow);

            foreach (IRow r in _report.Plan.GetAvailableRootRows().OrderByNumber())
            {
                Add(groupRow, r, group);
            }

            foreach (IPosition p in _report.Plan.GetAvailableRootPositions().OrderByNumber())
            {
                Add(groupRow, p, group);
            }
        }

        /// <summary>
        /// Adds three columns per period in the order limit, value, difference; the value caption
        /// follows TransactionData at build time, so a changed data kind needs a rebuild.
        /// </summary>
        private void AddPeriodColumns(IPeriod period)
        {
            string periodName = period.ToString();

            _colsLimit[period] = _grid.AddColumn(period, _report.Plan.AccountingUnit.NumberFormatInfo, true,
                                                 periodName, Resources.CaptionLimit);
            _colsValue[period] = _grid.AddColumn(period, _report.Plan.AccountingUnit.NumberFormatInfo, true,
                                                 periodName, GetValueCaption());
            _colsDifference[period] = _grid.AddColumn(period, _report.Plan.AccountingUnit.NumberFormatInfo, true,
                                                      periodName, Resources.CaptionDiff);
        }

        /// <summary>
        /// Same three kinds for the total over all periods, headed by GetSumPeriod; Rebuild calls
        /// this only when AreMultiple holds for the periods.
        /// </summary>
        private void AddSumColumns()
        {
            string sumPeriodName = _report.GetSumPeriod();

            _colSumLimit = _grid.AddColumn(_report.Plan.AccountingUnit.NumberFormatInfo, true,
                                  sumPeriodName, Resources.CaptionLimit);
            _colSumValue = _grid.AddColumn(_report.Plan.AccountingUnit.NumberFormatInfo, true,
                                  sumPeriodName, GetValueCaption());
            _colSumDifference = _grid.AddColumn(_report.Plan.AccountingUnit.NumberFormatInfo, true,
                                  sumPeriodName, Resources.CaptionDiff);
        }

        private void AddToolStripItem(IPeriod period)
        {
            // Starts checked; RestoreSettings later unchecks periods saved as hidden.
            var toolStripItem = new ToolStripMenuItem(period.ToString()) { Checked = true, CheckOnClick = true};
            toolStripItem.CheckedChanged += DropDownItemPeriod_CheckedChanged;

            _toolStripDropDownButtonPeriods.DropDown.Items.Add(toolStripItem);

            _menuItemsPeriod.Add(toolStripItem, period);
        }

        private void ButtonExecute_Click(object sender, EventArgs e)
        {
            OnDemandPlanReport();
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            OnDemandExcelExport();
        }

        private void ButtonPrint_Click(object sender, EventArgs e)
        {
            OnDemandPrintPreview();
        }

        /// <summary>
        /// Empties the grid, the column maps, the node state and the dynamic period menu items;
        /// their handlers are detached first so removal raises no visibility updates. Export and
        /// print stay off until a rebuild with a report.
        /// </summary>
        private void Clear()
        {
            _grid.ClearColumns();
            _grid.ClearNodes();
            _colsDifference.Clear();
            _colsLimit.Clear();
            _colsValue.Clear();

            _storage.Clear();

            foreach (var item in _menuItemsPeriod.Keys)
            {
                item.CheckedChanged -= DropDownItemPeriod_CheckedChanged;
                _toolStripDropDownButtonPeriods.DropDownItems.Remove(item);
            }

            _menuItemsPeriod.Clear();

            _buttonExport.Enabled = false;
            _buttonPrint.Enabled = false;
        }

        private void ComboBoxPlan_SelectedChanged(object sender, EventArgs e)
        {
            // Order matters: Reset drops the old report before the plan subscription, captions,
            // groups, period range and restrictions are refreshed, and UpdateCanExecute runs last
            // so it sees all new state. The transaction data control's Changed is also wired to
            // this handler.
            Reset();
            ObservePlan();
            UpdateTransactionDataCaption();
            UpdateComboBoxGroup();
            UpdatePeriodPicker();
            UpdateReportRestrictions();
            UpdateDetails();
            UpdateCanExecute();
        }

        private void UpdateReportRestrictions()
        {
            // The "none" grouping option is enabled only when the user has report rights for every
            // group; with no plan, null is not equal to true, so it is disabled.
            _controlGrouping.SetEnabledRadioButtonNone(SelectedPlan?.HasReportRightsForAllGroups(CurrentUser) == true);

            if (SelectedPlan?.HasReportRightsForAllGroups(CurrentUser) == false)
            {
                // Without rights for all groups, the null value filter is forced to All and
                // locked; with no plan or full rights it stays editable.
                _toolStripNullValueVisibility.Set(NullValueVisibility.All);
                _toolStripNullValueVisibility.Enabled = false;
            }
            else
            {
                _toolStripNullValueVisibility.Enabled = true;
            }
        }

        private void ControlAdjustmentType_Changed(object sender, EventArgs e)
        {
            Reset();
        }

        private void ControlGrouping_Changed(object sender, EventArgs e)
        {
            Reset();
        }

        private void ControlPeriodPicker_Changed(object sender, EventArgs e)
        {
            // The result is ignored here; UpdateCanExecute runs the same check again and sets the
            // status.
            ValidateReportPeriod();
            UpdateCanExecute();
        }

        private void DropDownItemPeriod_CheckedChanged(object sender, EventArgs e)
        {
            var item = (ToolStripMenuItem)sender;

            IPeriod period = GetPeriod(item);

            SetColumnsVisible(period, item.Checked);
        }

        private void FormReport_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Persists every Settings.Default value changed while the form was open, including
            // expanded rows, hidden periods and column kinds.
            Settings.Default.Save();
        }

        private IPeriod GetPeriod(ToolStripMenuItem toolStripMenuItem)
            => _menuItemsPeriod[toolStripMenuItem];

        private string GetValueCaption()
        {
            return TransactionData == TransactionDataEnum.RealData ? Resources.CaptionActual : Resources.CaptionForecast;
        }

        /// <summary>
        /// Builds the amounts for one position keyed by grid column id: three per period, plus
        /// three sums when AreMultiple holds, the same test Rebuild used to create the sum columns.
        /// For example two periods give six period entries and three sum entries, nine in all.
        /// </summary>
        private Dictionary<int, decimal> GetValues(IPosition position, Group group)
        {
            var ret = new Dictionary<int, decimal>();
            List<IPeriod> periods = _report.GetPeriods();

            foreach (IPeriod p in periods)
            {
                // These lookups need AddPeriodColumns to have run for every period returned here,
                // which Rebuild ensures before any nodes are added.
                int col = _colsValue[p], colLimit = _colsLimit[p], colDifference = _colsDifference[p];
                decimal limit = Report.GetLimit(position, p, group);
                decimal value = Report.GetValue(position, p, group);
                decimal difference = Report.GetDifference(position, p, group);

                ret[colLimit] = limit;
                ret[col] = value;
                ret[colDifference] = difference;
            }

            if (periods.AreMultiple())
            {
                ret[_colSumLimit] = Report.GetLimitSum(position, group);
                ret[_colSumValue] = Report.GetValueSum(position, group);
                ret[_colSumDifference] = Report.GetDifferenceSum(position, group);
            }

            return ret;
        }

        private void Grid_AfterCollapse(object sender, TypedEventArgs<int> e)
        {
            // Only user actions arrive here, since Rebuild detaches both handlers while it
            // rebuilds and restores nodes.
            _storage.Collapse(e.Argument);
        }

        private void Grid_AfterExpand(object sender, TypedEventArgs<int> e)
        {
            _storage.Expand(e.Argument);
        }

        private void Grid_SelectedChanged(object sender, EventArgs e)
        {
            UpdateContext();
        }

        private void ObservePlan()
        {
            // Detach from the previous plan first, so an old plan no longer refreshes this form.
            if (_plan != null)
            {
                _plan.Changed -= Plan_Changed;
            }

            _plan = (IPlan)_comboBoxPlan.Selected;

            if (_plan != null)
            {
                _plan.Changed += Plan_Changed;
            }
        }

        private void OnDemandExcelExport()
        {
            DemandExcelExport?.Invoke(this, EventArgs.Empty);
        }

        private void OnDemandPlanReport()
        {
            DemandPlanReport?.Invoke(this, EventArgs.Empty);
        }

        private void OnDemandPrintPreview()
        {
            DemandPrintPreview?.Invoke(this, EventArgs.Empty);
        }

        private void Plan_Changed(object sender, EventArgs e)
        {
            // A change in the plan refreshes the group choices and the period range but keeps the
            // current report.
            UpdateComboBoxGroup();
            UpdatePeriodPicker();
        }

        private void Rebuild()
        {
            // Detached so collapse or expand events raised by clearing, adding nodes and
            // RestoreSettings do not overwrite the stored expansion state.
            _grid.AfterCollapse -= Grid_AfterCollapse;
            _grid.AfterExpand -= Grid_AfterExpand;

            _grid.BeginUpdate();

            Clear();

            if (_report != null)
            {
                List<IPeriod> periods = _report.GetPeriods();

                foreach (IPeriod period in periods)
                {
                    AddPeriodColumns(period);
                    AddToolStripItem(period);
                }

                // Sum columns exist only when AreMultiple holds; GetValues, UpdateVisibleColumns
                // and UpdateContext repeat this test before touching them.
                if (periods.AreMultiple())
                {
                    AddSumColumns();
                }

                // Three layouts: one chosen group, every granted group in Separate mode, or the
                // ungrouped plan tree with root rows before root positions.
                if (SelectedGroup != null)
                {
                    Add(SelectedGroup);
                }
                else if (_controlGrouping.Selected == GroupingType.Separate)
                {
                    foreach (Group g in _report.Plan.GetGroupsReportAccessGranted(CurrentUser).OrderByNumber())
                    {
                        Add(g);
                    }
                }
                else
                {
                    foreach (IRow r in _report.Plan.GetAvailableRootRows().OrderByNumber())
                    {
                        Add(r);
                    }

                    foreach (IPosition p in _report.Plan.GetAvailableRootPositions().OrderByNumber())
                    {
                        Add(p, null);
                    }
                }
            }

            _grid.EndUpdate();

            // Runs after EndUpdate so the restored collapse state and menu checks apply to the
            // finished tree; setting a menu item's Checked goes through
            // DropDownItemPeriod_CheckedChanged.
            RestoreSettings();

            UpdateVisibleColumns();

            _grid.AfterCollapse += Grid_AfterCollapse;
            _grid.AfterExpand += Grid_AfterExpand;

            UpdateCanExecute();

            _buttonExport.Enabled = _report != null;
            _buttonPrint.Enabled = _report != null;
        }

        private void Reset()
        {
            // The Report setter already calls Rebuild with a null report, which clears the grid
            // and disables export and print.
            Report = null;
            Rebuild();
        }

        private void RestoreSettings()
        {
            if (_report != null)
            {
                // Collapses everything, then reopens only nodes whose keys _storage holds as
                // expanded.
                _grid.CollapseAll();

                foreach (int r in _storage.GetExpanded())
                {
                    _grid.SetCollapsed(r, false);
                }

                // Hidden periods are stored as invariant-culture id strings; a missing collection
                // means none are hidden.
                StringCollection hiddenPeriods = Settings.Default.HiddenPeriods ?? new StringCollection();

                foreach (var pair in _menuItemsPeriod)
                {
                    IPeriod period = pair.Value;
                    pair.Key.Checked =
                        !hiddenPeriods.Contains(period.Id.ToString(CultureInfo.InvariantCulture));
                }
            }

        }

        private void RestoreSettingsVisibleLimitsTransactionDatasDifferences()
        {
            _toolStripButtonLimit.Checked = Settings.Default.ShowLimits;
            _toolStripButtonValue.Checked = Settings.Default.ShowTransactionData;
            _toolStripButtonDifference.Checked = Settings.Default.ShowDifferences;
        }

        private void SetAllPeriodsChecked(bool checkedState)
        {
            // When an item already has the requested state, setting Checked raises no
            // CheckedChanged, so the direct SetColumnsVisible call still applies visibility and
            // settings.
            foreach (var pair in _menuItemsPeriod)
            {
                pair.Key.Checked = checkedState;
                SetColumnsVisible(pair.Value, checkedState);
            }
        }

        private void SetColumnsVisible(IPeriod period, bool visible)
        {
            // A column shows only when both its kind button and its period are checked.
            _grid.SetColumnVisible(_toolStripButtonLimit.Checked && visible, _colsLimit[period]);
            _grid.SetColumnVisible(_toolStripButtonValue.Checked && visible, _colsValue[period]);
            _grid.SetColumnVisible(_toolStripButtonDifference.Checked && visible, _colsDifference[period]);

            if (Settings.Default.HiddenPeriods == null)
            {
                Settings.Default.HiddenPeriods = new StringCollection();
            }

            // Keeps HiddenPeriods free of duplicates: an id is added only if absent and removed
            // only if present.
            if (visible &&
                Settings.Default.HiddenPeriods.Contains(period.Id.ToString(CultureInfo.InvariantCulture)))
            {
                Settings.Default.HiddenPeriods.Remove(period.Id.ToString(CultureInfo.InvariantCulture));
            }
            else if (!visible && !Settings.Default.HiddenPeriods.Contains(period.Id.ToString(CultureInfo.InvariantCulture)))
            {
                Settings.Default.HiddenPeriods.Add(period.Id.ToString(CultureInfo.InvariantCulture));
            }
        }

        private void ToolStripButtonDifference_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.ShowDifferences = _toolStripButtonDifference.Checked;
            UpdateVisibleColumns();
        }

        private void ToolStripButtonLimit_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.ShowLimits = _toolStripButtonLimit.Checked;
            UpdateVisibleColumns();
        }

        private void ToolStripButtonValue_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.ShowTransactionData = _toolStripButtonValue.Checked;
            UpdateVisibleColumns();
        }

        private void ToolStripMenuItemCheckAllPeriods_Click(object sender, EventArgs e)
        {
            SetAllPeriodsChecked(true);
        }

        private void ToolStripMenuItemUnCheckAllPeriods_Click(object sender, EventArgs e)
        {
            SetAllPeriodsChecked(false);
        }

        private void UpdateCanExecute()
        {
            // Checks run in a fixed order and the first failing one sets Status and disables
            // execution: plan, assessment, groups, chosen group, period range. Only when all pass
            // is the status Ready.
            if (SelectedPlan == null)
            {
                Status = Resources.StatusSelectPlan;
                _buttonExecute.Enabled = false;
            }
            else if (SelectedPlan.Assessment == null && MustChooseAssessment)
            {
                Status = Resources.StatusNoAssessment;
                _buttonExecute.Enabled = false;
            }
            else if (SelectedPlan.GetAvailableGroups().None() && _controlGrouping.Selected != GroupingType.None)
            {
                Status = Resources.StatusNoGroups;
                _buttonExecute.Enabled = false;
            }
            else if (_controlGrouping.Selected == GroupingType.Single && _controlGrouping.Group == null)
            {
                Status = Resources.StatusSelectGroup;
                _buttonExecute.Enabled = false;
            }
            else if (!ValidateReportPeriod())
            {
                Status = Resources.StatusInvalidReportPeriod;
                _buttonExecute.Enabled = false;
            }
            else
            {
                Status = Resources.StatusReady;
                _buttonExecute.Enabled = true;
            }
        }

        private void UpdateColumnsWidth()
        {
            // Only checked periods are resized; the sum columns keep their width.
            foreach (var pair in _menuItemsPeriod)
            {
                if (pair.Key.Checked)
                {
                    var period = GetPeriod(pair.Key);

                    UpdateColumnWidth(_colsValue[period]);
                    UpdateColumnWidth(_colsLimit[period]);
                    UpdateColumnWidth(_colsDifference[period]);
                }
            }
        }

        private void UpdateColumnWidth(int columnId)
        {
            // Hidden columns are skipped; a visible one gets 180 when it is the only kind shown,
            // otherwise the grid's default width.
            if (_grid.GetVisible(columnId))
            {
                if (IsOnlyOneValueColumnVisible)
                {
                    _grid.SetColumnWidth(columnId, 180);
                }
                else
                {
                    _grid.SetColumnDefaultWidth(columnId);
                }
            }
        }

        private void UpdateComboBoxGroup()
        {
            // Grouping mode and group are captured before Clear empties the control, then restored
            // only if the new plan still offers groups, or that group.
            var group = _controlGrouping.Selected;
            var selectedGroup = _controlGrouping.Group;

            _controlGrouping.Clear();

            if (SelectedPlan != null)
            {
                var availableGroups = GetGroupsReportAccessGranted().ToArray();

                // With no granted groups the grouping control is disabled.
                _controlGrouping.Enabled = availableGroups.Any();

                _controlGrouping.AddRange(availableGroups);

                if (availableGroups.Any())
                {
                    _controlGrouping.Selected = group;
                }

                if (availableGroups.Contains(selectedGroup))
                {
                    _controlGrouping.Group = selectedGroup;
                }
            }
        }

        private void UpdateContext()
        {
            // BeginUpdate's return value must be handed back to EndUpdate, so the clears and adds
            // below are published together.
            bool accumulate = _grid.Context.BeginUpdate();

            _grid.Context.Clear<SimpleBalance>();
            _grid.Context.Clear<IRow>();
            _grid.Context.Clear<IPosition>();

            if (_report != null)
            {
                // Only GroupPosition and GroupRow selections add context; group nodes leave it
                // empty.
                if (_grid.Selected is GroupPosition)
                {
                    var groupPosition = ((GroupPosition) _grid.Selected);

                    UpdateContext(groupPosition);
                }
                else if (_grid.Selected is GroupRow)
                {
                    var groupRow = ((GroupRow) _grid.Selected);

                    UpdateContext(groupRow);
                }
            }

            _grid.Context.EndUpdate(accumulate);
        }

        /// <summary>
        /// Adds the selected position; balances are added only when the selected cell is a
        /// per-period value column or the value sum column, not a limit or difference column.
        /// </summary>
        private void UpdateContext(GroupPosition groupPosition)
        {
            _grid.Context.Add(groupPosition.Position);

            int? columnId = _grid.SelectedColumnId;

            if (columnId.HasValue)
            {
                if (_colsValue.ContainsValue(columnId.Value))
                {
                    IPeriod period = _colsValue[columnId.Value];

                    // With a group the balances are taken for that group, otherwise for the
                    // position as a whole.
                    SimpleBalance[] balances = groupPosition.Group == null
                        ? _report.GetBalances(groupPosition.Position, period).ToArray()
                        : _report.GetBalances(groupPosition.Position, period, groupPosition.Group).ToArray();

                    if (balances.Any())
                    {
                        _grid.Context.AddRange(balances);
                    }
                }

                if (columnId.Value == _colSumValue)
                {
                    SimpleBalance[] balances = groupPosition.Group == null
                        ? _report.GetBalances(groupPosition.Position).ToArray()
                        : _report.GetBalances(groupPosition.Position, groupPosition.Group).ToArray();

                    if (balances.Any())
                    {
                        // The sum spans from the earliest period begin to the latest period end.
                        DateTime begin = _report.GetPeriods().Min(p => p.Begin),
                            end = _report.GetPeriods().Max(p => p.End);
                        var accumulator = new SimpleBalanceAccumulator();

                        // Each balance becomes a SimpleBalance over that whole span holding one
                        // Part with its amount, and all are passed through a
                        // SimpleBalanceAccumulator before being added to the context.
                        accumulator.AddRange(balances.Select(b =>
                        {
                            var part = new SimpleBalance.Part(b.Amount, b.DefaultAccountingUnit,
                                                              b.Amount, new DateTime?(DateTime.MinValue),
                                                              new DateTime?(DateTime.MinValue), false, false);
                            var sum = new SimpleBalance(b.DefaultAccountingUnit, b.Assessment, begin, end,
                                                        b.GetAccountOptions(), b.TransactionData);

                            sum.Add(part);

                            return sum;
                        }));

                        _grid.Context.AddRange(accumulator.GetBalances().ToList());
                    }
                }
            }
        }

        private void UpdateContext(GroupRow groupRow)
        {
            // Rows contribute only the row itself, with no balances.
            _grid.Context.Add(groupRow.Row);
        }

        private void UpdateDetails()
        {
            Details = SelectedPlan?.ToString() ?? string.Empty;
        }

        private void UpdatePeriodPicker()
        {
            // A plan without open periods gets a fixed range from its first to its last period in
            // ascending order; in every other case both dates are cleared.
            if (SelectedPlan != null && !SelectedPlan.HasOpenPeriods)
            {
                IPeriod[] periods = SelectedPlan.GetAvailablePeriodsAscending().ToArray();

                if (periods.Any())
                {
                    _controlPeriodPicker.Begin = periods.First().Begin;
                    _controlPeriodPicker.End = periods.Last().End;

                    return;
                }
            }

            _controlPeriodPicker.Begin = null;
            _controlPeriodPicker.End = null;
        }

        private void UpdateTransactionDataCaption()
        {
            // Keeps the value button's text equal to the value column caption.
            _toolStripButtonValue.Text = GetValueCaption();
        }

        private void UpdateVisibleColumns()
        {
            // Without a report no columns exist, so nothing is done.
            if (_report != null)
            {
                var visible = new List<int>();
                var invisible = new List<int>();

                // Sorts every period column into a visible or invisible list by its period check
                // and kind button, so the grid gets two batch calls instead of one per column.
                foreach (var pair in _menuItemsPeriod)
                {
                    bool periodVisible = pair.Key.Checked;
                    IPeriod period = GetPeriod(pair.Key);
                    int valueCol = _colsValue[period];
                    int limitCol = _colsLimit[period];
                    int differenceCol = _colsDifference[period];

                    if (periodVisible)
                    {
                        if (_toolStripButtonValue.Checked)
                        {
                            visible.Add(valueCol);
                        }
                        else
                        {
                            invisible.Add(valueCol);
                        }

                        if (_toolStripButtonLimit.Checked)
                        {
                            visible.Add(limitCol);
                        }
                        else
                        {
                            invisible.Add(limitCol);
                        }

                        if (_toolStripButtonDifference.Checked)
                        {
                            visible.Add(differenceCol);
                        }
                        else
                        {
                            invisible.Add(differenceCol);
                        }
                    }
                    else
                    {
                        invisible.Add(valueCol);
                        invisible.Add(limitCol);
                        invisible.Add(differenceCol);
                    }
                }

                // Sum columns follow only the kind buttons, since they belong to no period.
                if (_report.GetPeriods().AreMultiple())
                {
                    if (_toolStripButtonValue.Checked)
                    {
                        visible.Add(_colSumValue);
                    }
                    else
                    {
                        invisible.Add(_colSumValue);
                    }

                    if (_toolStripButtonLimit.Checked)
                    {
                        visible.Add(_colSumLimit);
                    }
                    else
                    {
                        invisible.Add(_colSumLimit);
                    }

                    if (_toolStripButtonDifference.Checked)
                    {
                        visible.Add(_colSumDifference);
                    }
                    else
                    {
                        invisible.Add(_colSumDifference);
                    }
                }

                _grid.SetColumnVisible(true, visible.ToArray());
                _grid.SetColumnVisible(false, invisible.ToArray());

                UpdateColumnsWidth();
            }
        }

        /// <summary>
        /// Valid when the plan has open periods and both dates are empty, or when the begin equals
        /// the begin of some period and the end equals the end of some period. With periods P1, P2
        /// and P3, Begin = P2.Begin and End = P3.End is valid, while a begin inside P2 is not. No
        /// selected plan, or a plan with no periods, is always invalid.
        /// </summary>
        private bool ValidateReportPeriod()
        {
            if(SelectedPlan == null) return false;

            IPeriod[] periods = SelectedPlan.GetAvailablePeriodsAscending().ToArray();

            if(periods.None()) return false;

            return (SelectedPlan.HasOpenPeriods &&
                     _controlPeriodPicker.Begin == null && _controlPeriodPicker.End == null) ||
                         (periods.Any(p => p.Begin == _controlPeriodPicker.Begin) &&
                          periods.Any(p => p.End == _controlPeriodPicker.End));
        }

        /// <summary>
        /// Builds the layout: a three-column, six-row table with labels in the first column, inputs
        /// in the second and the period picker spanning the first two rows of the third. A
        /// right-to-left button row and the tool strip container with the grid sit below. The plan
        /// combo box and the transaction data control share the same change handler, and all three
        /// buttons start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(FormReport));
            _tableLayoutPanel = new TableLayoutPanel();
            _controlPeriodPicker = new ControlPeriodPicker();
            _labelAdjustmentType = new Label();
            _flowLayoutPanel = new FlowLayoutPanel();
            _buttonExecute = new Button();
            _buttonExport = new Button();
            _buttonPrint = new Button();
            _labelPlan = new Label();
            _labelTransactionData = new Label();
            _comboBoxPlan = new ComboBoxVisibleUniqueObjectExtended();
            _controlTransactionDataEnum = new ControlTransactionDataEnum();
            _toolStripContainer = new ToolStripContainer();
            _grid = new ControlSubtotalGrid();
            _toolStripNullValueVisibility = new ToolStripNullValueVisibility();
            _toolStripIAmountTextColors = new ToolStripValueColors();
            _toolStripIExpandable = new ToolStripExpandAndCollapseAll();
            _toolStripColumns = new ToolStrip();
            _toolStripButtonLimit = new ToolStripButton();
            _toolStripButtonValue = new ToolStripButton();
            _toolStripButtonDifference = new ToolStripButton();
            _toolStripDropDownButtonPeriods = new ToolStripDropDownButton();
            _toolStripMenuItemCheckAllperiods = new ToolStripMenuItem();
            _toolStripMenuItemUncheckAllPeriods = new ToolStripMenuItem();
            _labelGroup = new Label();
            _controlAdjustmentType = new ControlAdjustmentType();
            _controlGrouping = new ControlGrouping();
            _panel = new Panel();
            _componentDropDownOpener = new ComponentDropDownOpener(components);
            _tableLayoutPanel.SuspendLayout();
            _flowLayoutPanel.SuspendLayout();
            _toolStripContainer.ContentPanel.SuspendLayout();
            _toolStripContainer.TopToolStripPanel.SuspendLayout();
            _toolStripContainer.SuspendLayout();
            _toolStripColumns.SuspendLayout();
            _panel.SuspendLayout();
            SuspendLayout();

            _tableLayoutPanel.ColumnCount = 3;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 312F));
            _tableLayoutPanel.Controls.Add(_controlPeriodPicker, 2, 0);
            _tableLayoutPanel.Controls.Add(_labelAdjustmentType, 0, 3);
            _tableLayoutPanel.Controls.Add(_flowLayoutPanel, 0, 4);
            _tableLayoutPanel.Controls.Add(_labelPlan, 0, 0);
            _tableLayoutPanel.Controls.Add(_labelTransactionData, 0, 2);
            _tableLayoutPanel.Controls.Add(_comboBoxPlan, 1, 0);
            _tableLayoutPanel.Controls.Add(_controlTransactionDataEnum, 1, 2);
            _tableLayoutPanel.Controls.Add(_toolStripContainer, 0, 5);
            _tableLayoutPanel.Controls.Add(_labelGroup, 0, 1);
            _tableLayoutPanel.Controls.Add(_controlAdjustmentType, 1, 3);
            _tableLayoutPanel.Controls.Add(_controlGrouping, 1, 1);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(8, 16);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 6;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new Size(1268, 635);
            _tableLayoutPanel.TabIndex = 1;

            _controlPeriodPicker.AutoScroll = true;
            _controlPeriodPicker.AutoSelect = true;
            _controlPeriodPicker.Begin = null;
            _controlPeriodPicker.DatePeriod = null;
            _controlPeriodPicker.Dock = DockStyle.Fill;
            _controlPeriodPicker.End = null;
            _controlPeriodPicker.LabelWidth = 96;
            _controlPeriodPicker.Location = new Point(960, 0);
            _controlPeriodPicker.Margin = new Padding(4, 0, 4, 0);
            _controlPeriodPicker.Name = "_controlPeriodPicker";
            _tableLayoutPanel.SetRowSpan(_controlPeriodPicker, 2);
            _controlPeriodPicker.Size = new Size(304, 48);
            _controlPeriodPicker.TabIndex = 10;
            _controlPeriodPicker.Changed += ControlPeriodPicker_Changed;

            _labelAdjustmentType.AutoSize = true;
            _labelAdjustmentType.Dock = DockStyle.Fill;
            _labelAdjustmentType.Location = new Point(0, 72);
            _labelAdjustmentType.Margin = new Padding(0, 0, 0, 4);
            _labelAdjustmentType.Name = "_labelAdjustmentType";
            _labelAdjustmentType.Size = new Size(104, 20);
            _labelAdjustmentType.TabIndex = 6;
            _labelAdjustmentType.Text = "Anpassung:";
            _labelAdjustmentType.TextAlign = ContentAlignment.MiddleLeft;

            _tableLayoutPanel.SetColumnSpan(_flowLayoutPanel, 3);
            _flowLayoutPanel.Controls.Add(_buttonExecute);
            _flowLayoutPanel.Controls.Add(_buttonExport);
            _flowLayoutPanel.Controls.Add(_buttonPrint);
            _flowLayoutPanel.Dock = DockStyle.Fill;
            _flowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
            _flowLayoutPanel.Location = new Point(0, 96);
            _flowLayoutPanel.Margin = new Padding(0);
            _flowLayoutPanel.Name = "_flowLayoutPanel";
            _flowLayoutPanel.Size = new Size(1268, 30);
            _flowLayoutPanel.TabIndex = 8;

            _buttonExecute.Enabled = false;
            _buttonExecute.FlatStyle = FlatStyle.System;
            _buttonExecute.Location = new Point(1172, 3);
            _buttonExecute.Margin = new Padding(8, 3, 0, 3);
            _buttonExecute.Name = "_buttonExecute";
            _buttonExecute.Size = new Size(96, 24);
            _buttonExecute.TabIndex = 2;
            _buttonExecute.Text = "Auswerten";
            _buttonExecute.Click += ButtonExecute_Click;

            _buttonExport.Enabled = false;
            _buttonExport.FlatStyle = FlatStyle.System;
            _buttonExport.Location = new Point(1068, 3);
            _buttonExport.Margin = new Padding(8, 3, 0, 3);
            _buttonExport.Name = "_buttonExport";
            _buttonExport.Size = new Size(96, 24);
            _buttonExport.TabIndex = 1;
            _buttonExport.Text = "Exportieren";
            _buttonExport.Click += ButtonExport_Click;

            _buttonPrint.Enabled = false;
            _buttonPrint.FlatStyle = FlatStyle.System;
            _buttonPrint.Location = new Point(964, 3);
            _buttonPrint.Margin = new Padding(8, 3, 0, 3);
            _buttonPrint.Name = "_buttonPrint";
            _buttonPrint.Size = new Size(96, 24);
            _buttonPrint.TabIndex = 0;
            _buttonPrint.Text = "Drucken";
            _buttonPrint.Click += ButtonPrint_Click;

            _labelPlan.AutoSize = true;
            _labelPlan.Dock = DockStyle.Fill;
            _labelPlan.Location = new Point(0, 0);
            _labelPlan.Margin = new Padding(0, 0, 0, 4);
            _labelPlan.Name = "_labelPlan";
            _labelPlan.Size = new Size(104, 20);
            _labelPlan.TabIndex = 0;
            _labelPlan.Text = "Plan:";
            _labelPlan.TextAlign = ContentAlignment.MiddleLeft;

            _labelTransactionData.AutoSize = true;
            _labelTransactionData.Dock = DockStyle.Fill;
            _labelTransactionData.Location = new Point(0, 48);
            _labelTransactionData.Margin = new Padding(0, 0, 0, 4);
            _labelTransactionData.Name = "_labelTransactionData";
            _labelTransactionData.Size = new Size(104, 20);
            _labelTransactionData.TabIndex = 4;
            _labelTransactionData.Text = "Grundlage:";
            _labelTransactionData.TextAlign = ContentAlignment.MiddleLeft;

            _comboBoxPlan.Dock = DockStyle.Fill;
            _comboBoxPlan.Location = new Point(104, 0);
            _comboBoxPlan.Margin = new Padding(0);
            _comboBoxPlan.MinDropDownWidth = 200;
            _comboBoxPlan.Name = "_comboBoxPlan";
            _comboBoxPlan.SelectedIndex = -1;
            _comboBoxPlan.Size = new Size(852, 24);
            _comboBoxPlan.TabIndex = 1;
            _comboBoxPlan.SelectedChanged += ComboBoxPlan_SelectedChanged;

            _controlTransactionDataEnum.AutoCreateMenuForContext = false;
            _controlTransactionDataEnum.ContextMain = null;
            _controlTransactionDataEnum.DefaultContextMenuStrip = null;
            _controlTransactionDataEnum.Dock = DockStyle.Fill;
            _controlTransactionDataEnum.Location = new Point(104, 48);
            _controlTransactionDataEnum.Margin = new Padding(0);
            _controlTransactionDataEnum.Name = "_controlTransactionDataEnum";
            _controlTransactionDataEnum.Size = new Size(852, 24);
            _controlTransactionDataEnum.TabIndex = 5;
            _controlTransactionDataEnum.Changed += ComboBoxPlan_SelectedChanged;

            _tableLayoutPanel.SetColumnSpan(_toolStripContainer, 3);
            _toolStripContainer.ContentPanel.Controls.Add(_grid);
            _toolStripContainer.ContentPanel.Size = new Size(1262, 478);
            _toolStripContainer.Dock = DockStyle.Fill;
            _toolStripContainer.Location = new Point(3, 129);
            _toolStripContainer.Name = "_toolStripContainer";
            _toolStripContainer.Size = new Size(1262, 503);
            _toolStripContainer.TabIndex = 9;
            _toolStripContainer.Text = "toolStripContainer1";
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripNullValueVisibility);
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripIAmountTextColors);
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripIExpandable);
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripColumns);

            _grid.AutoHideEmptyColumns = false;
            _grid.ColumnsWidth = (Dictionary<string, int>)resources.GetObject("_grid.ColumnsWidth");
            _grid.ContextCategory = ContextFunctionCategory.Report;
            _grid.ContextMain = null;
            _grid.Dock = DockStyle.Fill;
            _grid.EnableRemarks = true;
            _grid.ExtraHeaders = 1;
            _grid.Location = new Point(0, 0);
            _grid.Margin = new Padding(0);
            _grid.Name = "_grid";
            _grid.NullValueVisibility = default(NullValueVisibility);
            _grid.PreSetColumnsFixed = true;
            _grid.RootSymbol = null;
            _grid.Size = new Size(1262, 478);
            _grid.TabIndex = 0;
            _grid.TextColorZero = Color.Black;
            _grid.VisibleColumns = new[] { "ColumnNumber", "ColumnName", "ColumnRemarks" };
            _grid.VisibleRemarks = true;
            _grid.SelectedChanged += Grid_SelectedChanged;

            _toolStripNullValueVisibility.Control = _grid;
            _toolStripNullValueVisibility.Dock = DockStyle.None;
            _toolStripNullValueVisibility.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            _toolStripNullValueVisibility.Location = new Point(486, 0);
            _toolStripNullValueVisibility.Name = "_toolStripNullValueVisibility";
            _toolStripNullValueVisibility.Size = new Size(328, 25);
            _toolStripNullValueVisibility.TabIndex = 3;

            _toolStripIAmountTextColors.Control = _grid;
            _toolStripIAmountTextColors.Dock = DockStyle.None;
            _toolStripIAmountTextColors.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            _toolStripIAmountTextColors.Location = new Point(341, 0);
            _toolStripIAmountTextColors.Name = "_toolStripIAmountTextColors";
            _toolStripIAmountTextColors.Size = new Size(145, 25);
            _toolStripIAmountTextColors.TabIndex = 2;

            _toolStripIExpandable.ControlExpandAndCollapseAll = _grid;
            _toolStripIExpandable.Dock = DockStyle.None;
            _toolStripIExpandable.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            _toolStripIExpandable.Location = new Point(283, 0);
            _toolStripIExpandable.Name = "_toolStripIExpandable";
            _toolStripIExpandable.Size = new Size(58, 25);
            _toolStripIExpandable.TabIndex = 1;

            _toolStripColumns.Dock = DockStyle.None;
            _toolStripColumns.Items.AddRange(new ToolStripItem[]
            {
                _toolStripButtonLimit, _toolStripButtonValue, _toolStripButtonDifference,
                _toolStripDropDownButtonPeriods
            });
            _toolStripColumns.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            _toolStripColumns.Location = new Point(3, 0);
            _toolStripColumns.Name = "_toolStripColumns";
            _toolStripColumns.Size = new Size(280, 25);
            _toolStripColumns.TabIndex = 0;

            _toolStripButtonLimit.Checked = true;
            _toolStripButtonLimit.CheckOnClick = true;
            _toolStripButtonLimit.CheckState = CheckState.Checked;
            _toolStripButtonLimit.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonLimit.Image = (Image)resources.GetObject("_toolStripButtonLimit.Image");
            _toolStripButtonLimit.ImageTransparentColor = Color.Magenta;
            _toolStripButtonLimit.Name = "_toolStripButtonLimit";
            _toolStripButtonLimit.Size = new Size(54, 22);
            _toolStripButtonLimit.Text = "Vorgabe";

            _toolStripButtonValue.Checked = true;
            _toolStripButtonValue.CheckOnClick = true;
            _toolStripButtonValue.CheckState = CheckState.Checked;
            _toolStripButtonValue.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonValue.Image = (Image)resources.GetObject("_toolStripButtonValue.Image");
            _toolStripButtonValue.ImageTransparentColor = Color.Magenta;
            _toolStripButtonValue.Name = "_toolStripButtonValue";
            _toolStripButtonValue.Size = new Size(82, 22);
            _toolStripButtonValue.Text = "Ist/Erwartung";

            _toolStripButtonDifference.Checked = true;
            _toolStripButtonDifference.CheckOnClick = true;
            _toolStripButtonDifference.CheckState = CheckState.Checked;
            _toolStripButtonDifference.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonDifference.ImageTransparentColor = Color.Magenta;
            _toolStripButtonDifference.Name = "_toolStripButtonDifference";
            _toolStripButtonDifference.Size = new Size(58, 22);
            _toolStripButtonDifference.Text = "Differenz";

            _toolStripDropDownButtonPeriods.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripDropDownButtonPeriods.DropDownItems.AddRange(new ToolStripItem[]
            {
                _toolStripMenuItemCheckAllperiods, _toolStripMenuItemUncheckAllPeriods
            });
            _toolStripDropDownButtonPeriods.Image = (Image)resources.GetObject("_toolStripDropDownButtonPeriods.Image");
            _toolStripDropDownButtonPeriods.ImageTransparentColor = Color.Magenta;
            _toolStripDropDownButtonPeriods.Name = "_toolStripDropDownButtonPeriods";
            _toolStripDropDownButtonPeriods.Size = new Size(74, 22);
            _toolStripDropDownButtonPeriods.Text = "Zeiträume";

            _toolStripMenuItemCheckAllperiods.Name = "_toolStripMenuItemCheckAllperiods";
            _toolStripMenuItemCheckAllperiods.Size = new Size(203, 22);
            _toolStripMenuItemCheckAllperiods.Text = "alle Zeiträume anzeigen";
            _toolStripMenuItemCheckAllperiods.Click += ToolStripMenuItemCheckAllPeriods_Click;

            _toolStripMenuItemUncheckAllPeriods.Name = "_toolStripMenuItemUncheckAllPeriods";
            _toolStripMenuItemUncheckAllPeriods.Size = new Size(203, 22);
            _toolStripMenuItemUncheckAllPeriods.Text = "alle Zeiträume abwählen";
            _toolStripMenuItemUncheckAllPeriods.Click += ToolStripMenuItemUnCheckAllPeriods_Click;

            _labelGroup.AutoSize = true;
            _labelGroup.Dock = DockStyle.Fill;
            _labelGroup.Location = new Point(0, 24);
            _labelGroup.Margin = new Padding(0, 0, 0, 4);
            _labelGroup.Name = "_labelGroup";
            _labelGroup.Size = new Size(104, 20);
            _labelGroup.TabIndex = 2;
            _labelGroup.Text = "Gruppierung:";
            _labelGroup.TextAlign = ContentAlignment.MiddleLeft;

            _controlAdjustmentType.AdjustmentType = default(AdjustmentType);
            _controlAdjustmentType.ContextMain = null;
            _controlAdjustmentType.DefaultContextMenuStrip = null;
            _controlAdjustmentType.Dock = DockStyle.Fill;
            _controlAdjustmentType.Location = new Point(104, 72);
            _controlAdjustmentType.Margin = new Padding(0);
            _controlAdjustmentType.Name = "_controlAdjustmentType";
            _controlAdjustmentType.Size = new Size(852, 24);
            _controlAdjustmentType.TabIndex = 7;
            _controlAdjustmentType.Changed += ControlAdjustmentType_Changed;

            _controlGrouping.ContextMain = null;
            _controlGrouping.DefaultContextMenuStrip = null;
            _controlGrouping.Dock = DockStyle.Fill;
            _controlGrouping.Group = null;
            _controlGrouping.Location = new Point(104, 24);
            _controlGrouping.Margin = new Padding(0);
            _controlGrouping.Name = "_controlGrouping";
            _controlGrouping.Selected = GroupingType.None;
            _controlGrouping.Size = new Size(852, 24);
            _controlGrouping.TabIndex = 3;

            _panel.Controls.Add(_tableLayoutPanel);
            _panel.Dock = DockStyle.Fill;
            _panel.Location = new Point(0, 0);
            _panel.Name = "_panel";
            _panel.Padding = new Padding(8, 16, 8, 8);
            _panel.Size = new Size(1284, 659);
            _panel.TabIndex = 0;

            _componentDropDownOpener.ToolStripDropDownItem = _toolStripDropDownButtonPeriods;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1284, 681);
            Controls.Add(_panel);
            Name = "FormReport";
            Text = "Budgetreport";
            FormClosing += FormReport_FormClosing;
            Controls.SetChildIndex(_panel, 0);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            _flowLayoutPanel.ResumeLayout(false);
            _toolStripContainer.ContentPanel.ResumeLayout(false);
            _toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            _toolStripContainer.TopToolStripPanel.PerformLayout();
            _toolStripContainer.ResumeLayout(false);
            _toolStripContainer.PerformLayout();
            _toolStripColumns.ResumeLayout(false);
            _toolStripColumns.PerformLayout();
            _panel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
