/*
 * Shows the accounting rows of a set of accounting circles in one grid. The toolbars are wired to
 * that same grid by the designer, and the view properties here pass straight through to it. The
 * form starts disabled with grid rebuilds suppressed, and Add stores the circles, turns them into
 * rows and enables the form. OnLoad takes a snapshot of the view flags, CustomizeView overrides
 * them and marks the form, and the Closing handler then writes the snapshot back. Export and print
 * pass the form caption to the grid as titles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.Base.ReportsLib.Properties;


namespace BellaZo.Base.Lib
{
    public partial class FormAccountingCircle : FormReport
        , ISettingCompressed, ISettingAccountDegrees, ISettingCancelation, IControlDefaultAccountingUnit, ISettingsColumnsBase, ISettingsFormUserViews
    {
        /// <summary>
        /// Set only by CustomizeView; tells the Closing handler to restore the snapshot taken in
        /// OnLoad.
        /// </summary>
        private bool _resetUserViewSettings;
        /// <summary>
        /// Snapshot of the six grid view flags, taken in OnLoad; null until then.
        /// </summary>
        private SettingsReportAccountingCircle _userViewSettings;
        /// <summary>
        /// Every circle passed to Add since the last Clear, in the order handed to the grid;
        /// GetAccountingCircles reads it.
        /// </summary>
        private readonly List<AccountingCircle> _accountingCircles = new List<AccountingCircle>();

        public Dictionary<string, int> ColumnsOrder { get; set; } = new Dictionary<string, int>();

        public FormAccountingCircle()
        {
            InitializeComponent();

            // Points the base class grid field at the designer's grid, so FormReport's Ctrl+F3
            // filter reads the rows shown here.
            ReportGrid = _grid;

            Closing += FormAccountingCircle_Closing;

            // Only CustomizeView and ResetUserDefaultViewSettings in this class switch the
            // suppression off again.
            _grid.SuppressRebuild(true);

            // Stays disabled until Add has filled the grid.
            Enabled = false;

            _toolStripManagementFormUserSettings.Form = this;

            // Replaces the widths that the designer loaded from resources with an empty
            // dictionary.
            ColumnsWidth = new Dictionary<string, int>();
        }

        public Dictionary<string, int> ColumnsWidth
        {
            get { return _grid.ColumnsWidth; }
            set { _grid.ColumnsWidth = value; }
        }

        public IAccountingUnit DefaultAccountingUnit { get; set; }

        public bool ShowCancelation
        {
            get { return _grid.ShowCancelation; }
            set { _grid.ShowCancelation = value; }
        }

        public bool ShowCompressed
        {
            get { return _grid.ShowCompressed; }
            set { _grid.ShowCompressed = value; }
        }

        public bool ShowDegreeInternal
        {
            get { return _grid.ShowDegreeInternal; }
            set { _grid.ShowDegreeInternal = value; }
        }

        public bool ShowDegreeMain
        {
            get { return _grid.ShowDegreeMain; }
            set { _grid.ShowDegreeMain = value; }
        }

        public bool ShowDegreeOpenItem
        {
            get { return _grid.ShowDegreeOpenItem; }
            set { _grid.ShowDegreeOpenItem = value; }
        }

        public bool StrikeoutCancelation
        {
            get { return _grid.StrikeoutCancelation; }
            set { _grid.StrikeoutCancelation = value; }
        }

        public ToolStripManagementFormUserSettings ToolStripManagementFormUserSettings { get { return _toolStripManagementFormUserSettings; } }

        public string[] VisibleColumns
        {
            get { return _grid.VisibleColumns; }
            set { _grid.VisibleColumns = value; }
        }

        public void Add(IAccountingUnit defAccountingUnit, IEnumerable<AccountingCircle> accountingCircles)
        {
            Add(defAccountingUnit, accountingCircles, AccountingCircleOrdering.OrderByAccountingDate);
        }

        public void Add(IAccountingUnit defAccountingUnit, IEnumerable<AccountingCircle> accountingCircles, AccountingCircleOrdering ordering)
        {
            // Default keeps the caller's order, and any other value goes through OrderBy.
            var circles = ordering == AccountingCircleOrdering.Default
                ? accountingCircles
                : accountingCircles.OrderBy(ordering);

            // The array makes the sequence enumerate once, so the stored list and the grid rows
            // come from the same circles.
            var acs = circles.ToArray();
            _accountingCircles.AddRange(acs);

            // Rows are sorted by id within each circle and then joined in circle order.
            var ars = acs.SelectMany(c => c.GetAccountingRows().OrderById());

            // Saves the caller's status text and restores it after the grid build, so the building
            // message shows only while Show runs.
            var status = Status;

            Status = Resources.StatusBuildingView;
            _grid.Show(defAccountingUnit, ars);
            Status = status;

            Enabled = true;

        }

        public void Clear()
        {
            // Empties grid and stored circles together; the form stays enabled.
            _grid.Clear();
            _accountingCircles.Clear();
        }

        public void CustomizeView(SettingsReportAccountingCircle settings)
        {
            Condition.ArgumentIsNotNull(settings, "settings");

            _grid.SuppressRebuild(true);

            _grid.ShowCancelation = settings.ShowCancelation;
            _grid.StrikeoutCancelation = settings.StrikeoutCancelation;
            _grid.ShowCompressed = settings.ShowCompressed;

            _grid.ShowDegreeMain = settings.ShowDegreeMain;
            _grid.ShowDegreeInternal = settings.ShowDegreeInternal;
            _grid.ShowDegreeOpenItem = settings.ShowDegreeOpenItem;

            // Marks the view as customized, so closing the form restores the settings captured in
            // OnLoad.
            _resetUserViewSettings = true;

            _grid.SuppressRebuild(false);
        }

        public IEnumerable<AccountingCircle> GetAccountingCircles()
        {
            // With cancellations shown, all stored circles are returned. Otherwise a cancellation
            // circle is dropped when the circle it cancels is also stored. For example, circle 9
            // with IdCancelation 5 is left out if circle 5 is present, while circle 5 stays. A
            // null IdCancelation compares as 0.
            return _grid.ShowCancelation
                ? _accountingCircles.AsEnumerable()
                : _accountingCircles.Where(
                    c => !c.IsCancelation || _accountingCircles.None(cs => c.IdCancelation.GetValueOrDefault() == cs.Id));
        }

        /// <summary>
        /// Writes the OnLoad snapshot back through the forwarding properties; needs OnLoad to have
        /// run, because the snapshot is null before that.
        /// </summary>
        public void ResetUserDefaultViewSettings()
        {
            _grid.SuppressRebuild(true);

            ShowCancelation = _userViewSettings.ShowCancelation;
            StrikeoutCancelation = _userViewSettings.StrikeoutCancelation;
            ShowCompressed = _userViewSettings.ShowCompressed;

            ShowDegreeMain = _userViewSettings.ShowDegreeMain;
            ShowDegreeInternal = _userViewSettings.ShowDegreeInternal;
            ShowDegreeOpenItem = _userViewSettings.ShowDegreeOpenItem;

            _grid.SuppressRebuild(false);
        }

        public void Select(AccountingCircle accountingCircle)
        {
            _grid.Select(accountingCircle);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Captures the view flags after base loading, so a later CustomizeView can be undone
            // on close.
            SaveUserViewSettings();
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            ExportToExcel();
        }

        private void ButtonPrint_Click(object sender, EventArgs e)
        {
            PrintPreview();
        }

        private void ExportToExcel()
        {
            // Uses the form caption for all three text arguments.
            _grid.ExportToExcel(Text, Text, Text, null);
        }

        private void FormAccountingCircle_Closing(object sender, CancelEventArgs e)
        {
            if (_resetUserViewSettings)
            {
                ResetUserDefaultViewSettings();
            }
        }

        private void Grid_ProgressChanged(object sender, EventArgs e)
        {
            // Copies the grid's progress to the form's Progress.
            Progress = _grid.Progress;
        }

        private void PrintPreview()
        {
            _grid.PrintPreview(Text, Text, null);
        }

        private void SaveUserViewSettings()
        {
            // Reads the current flags through the forwarding properties, so they come from the
            // grid.
            _userViewSettings = new SettingsReportAccountingCircle(
                ShowDegreeMain,
                ShowDegreeInternal,
                ShowDegreeOpenItem,
                ShowCancelation,
                StrikeoutCancelation,
                ShowCompressed
                );
        }
    }
}
