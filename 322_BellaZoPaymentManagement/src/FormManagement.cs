/*
 * Lets the user pick a mandatory client, shows that client's open payment items in a grid with
 * per-bank subtotals below it, and lets the user allocate and accept items and filter the view.
 * Loading, saving and executing are not done here; the form raises DemandUpdate, DemandSave and
 * DemandExecute for outside code. OnDemandUpdate locks the controls, and they stay locked until
 * Update or UnlockForm is called. The grid's Changed event drives UpdateStatus, which uses the
 * accepted rows to decide whether Save and Execute are enabled. Each view toggle is copied into
 * the grid's view supporter and into Settings.Default, which is written to disk when the form
 * closes.
 */
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.Management.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace BellaZo.Payment.Management
{
    /// <summary>
    /// Column width and visibility forward to the open item grid, so the settings interfaces read
    /// and write the grid's own state; ColumnsOrder is the only column setting kept on the form
    /// itself.
    /// </summary>
    public class FormManagement : FormStandard, IControlDefaultAccountingUnit, ISettingsColumnsBase , ISettingsFormUserViewsBase, ISettingsFormUserViews
    {

        /// <summary>
        /// Backing field for AllowExecute. Setting it to true does not enable the Execute button;
        /// UpdateStatus does that once accepted rows exist and nothing is modified.
        /// </summary>
        private bool _allowExecute;
        /// <summary>
        /// Records whether Ctrl was held at the most recent KeyDown on the form; the date-limit
        /// button reads it on a left mouse press.
        /// </summary>
        private bool _keyCtrlPressed;

        private IContainer components;
        private FlowLayoutPanel _flowLayoutPanel;
        private Button _buttonSave;
        private Button _buttonUpdate;
        private Panel _panelCenter;
        private Label _labelMandatoryClient;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
        private SplitContainer _splitContainer;
        private ControlBankSubtotals _controlBankSubtotals;
        private Button _buttonExport;
        private Button _buttonPrint;
        private TableLayoutPanel _tableLayoutPanel;
        private ToolStripContainer _toolStripContainer;
        private ControlOpenItemGrid _controlOpenItemGrid;
        private ToolStrip _toolStripAllocate;
        private ToolStripDropDownButton _toolStripDropDownButtonAllocate;
        private ToolStripMenuItem _toolStripMenuItemAllocateAllPerDate;
        private ToolStripColumnVisibility _toolStripColumnVisibility;
        private ToolStrip _toolStripView;
        private ToolStripButton _toolStripButtonShowCredit;
        private ToolStripButton _toolStripButtonShowDebit;
        private ToolStripButton _toolStripButtonShowDebitOpenItemWithOutMandate;
        private ToolStripButton _toolStripButtonShowMissingBank;
        private ToolStripButton _toolStripButtonShowOnlyAllocated;
        private ToolStripSeparator _toolStripSeparator1;
        private ToolStripSeparator _toolStripSeparator2;
        private ToolStripSeparator _toolStripSeparator3;
        private ToolStripSeparator _toolStripSeparator6;
        private ToolStripButton _toolStripButtonShowOnlyAccepted;
        private ToolStripSeparator _toolStripSeparator4;
        private ToolStripMenuItem ToolStripMenuItem;
        private ToolStripButton _toolStripButtonAcceptOnlyDaysBefore;
        private ToolStripSeparator _toolStripSeparator5;
        private ToolStripManagementFormUserSettings _toolStripManagementFormUserSettings;
        private ToolStripMenuItem _toolStripMenuItemUncheckAllAllocated;
        private Button _buttonExecute;

        /// <summary>
        /// Filled only through AddRange(IEnumerable&lt;BankMovement&gt;). It supplies the last
        /// booked balance per bank in the subtotals and is handed to the view supporter before each
        /// export or print preview.
        /// </summary>
        readonly List<BankMovement> _bankMovements = new List<BankMovement>();
        /// <summary>
        /// Held on the form only; unlike ColumnsWidth and VisibleColumns, it is not forwarded to
        /// the grid.
        /// </summary>
        public Dictionary<string, int> ColumnsOrder { get; set; } = new Dictionary<string, int>();

        public FormManagement()
        {
            InitializeComponent();
            // Mono's tool strip panel neither shrinks a strip that its row can't hold nor moves the
            // strip's last buttons into its overflow, so the view's buttons were cut off: stretched,
            // the strip takes a row of its own, at the row's width, and overflows. Mono rows the
            // strips by their tab index: the view's last, the others share the first row. As their
            // windows appear, Mono puts the strips back at the designer's places (over each other):
            // shown, each is laid out in its row again (as it is when its size changes).
            _toolStripView.Stretch = true;
            _toolStripView.TabIndex = _toolStripManagementFormUserSettings.TabIndex + 1;
            // BeginInvoke queues the width reset on the message loop, so it runs after the Shown
            // handlers have returned and the window exists.
            Shown += (sender, e) => BeginInvoke(new MethodInvoker(() =>
                _toolStripContainer.TopToolStripPanel.Controls.OfType<ToolStrip>().ToList().ForEach(strip => strip.Width = 0)));
            // Savable starts false. RestoreSettings then pushes the saved toggle states into the
            // buttons and the view supporter before any data arrives.
            Savable = false;
            RestoreSettings();
            _toolStripManagementFormUserSettings.Form = this;
            // Replaces the widths the designer loaded from resources with an empty map, through
            // the property that forwards to the grid.
            ColumnsWidth = new Dictionary<string, int>();
            // With no client selected yet, this leaves Update and Save disabled.
            UpdateStatus();
        }

        /// <summary>
        /// All three events are only raised here. DemandUpdate is always raised after LockForm.
        /// </summary>
        public event EventHandler DemandSave;
        public event EventHandler DemandUpdate;
        public event EventHandler DemandExecute;

        public IAccountingUnit AccountingUnit
        {
            get => _controlOpenItemGrid.AccountingUnit;
            set => _controlOpenItemGrid.AccountingUnit = value;
        }
        public bool AllowAccept
        {
            get => _controlOpenItemGrid.AllowAccept;
            set => _controlOpenItemGrid.AllowAccept = value;
        }
        public bool AllowAllocate
        {
            get => _controlOpenItemGrid.AllowAllocate;

            set
            {
                // The Allocate drop-down is enabled together with the grid permission, so its two
                // menu items follow that permission.
                _controlOpenItemGrid.AllowAllocate = value;
                _toolStripDropDownButtonAllocate.Enabled = value;
            }
        }
        public bool AllowEdit
        {
            get => _controlOpenItemGrid.AllowEdit;
            set => _controlOpenItemGrid.AllowEdit = value;
        }
        public bool AllowExecute
        {
            get => _allowExecute;

            set
            {
                _allowExecute = value;

                // Only the off case changes the button, and it takes effect at once. Turning the
                // value on waits for the next UpdateStatus, which also requires accepted rows and
                // no pending modifications.
                if (!_allowExecute)
                {
                    _buttonExecute.Enabled = false;

                }
            }
        }        
        public Dictionary<string, int> ColumnsWidth
        {
            get => _controlOpenItemGrid.ColumnsWidth;
            set => _controlOpenItemGrid.ColumnsWidth = value;
        }
        public IAccountingUnit DefaultAccountingUnit { get; set; }
        /// <summary>
        /// Null when nothing is selected; ExportToExcel, PrintPreview and UpdateStatus check for
        /// that.
        /// </summary>
        public IMandatoryClient MandatoryClient => (IMandatoryClient)_comboBoxMandatoryClient.Selected;
        public bool Modified => _controlOpenItemGrid.Modified;
        public bool Savable { get; private set; }
        public ToolStripManagementFormUserSettings ToolStripManagementFormUserSettings => _toolStripManagementFormUserSettings;
        public string[] VisibleColumns
        {
            get { return _controlOpenItemGrid.VisibleColumns;}
            set { _controlOpenItemGrid.VisibleColumns = value; }
        }
        public bool VisibleMandatoryClient
        {
            get => _tableLayoutPanel.IsVisibleRow(_labelMandatoryClient);
            // 24 is the row height used when the row is shown, matching the designer's absolute
            // style for the first table row.
            set => _tableLayoutPanel.SetRowVisible(_labelMandatoryClient, value, 24);
        }

        public void Accept(List<Instruction> instructions)
        {
            _controlOpenItemGrid.Accept(instructions);
        }
        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            // The null-conditional turns a null argument into a null array, which the argument
            // check below then rejects.
            IMandatoryClient[] toProcess = mandatoryClients?.ToArray();

            Condition.ArgumentIsNotNull(toProcess, nameof(toProcess));

            _comboBoxMandatoryClient.Add(toProcess.OrderByNumber());

            // With exactly one client, it is selected right away, so the user need not pick it.
            if (toProcess.IsSingle())
            {
                _comboBoxMandatoryClient.Selected = toProcess.First();
            }
        }

        [AddData(AddDataEnum.AfterUpdate)]
        public void AddRange(IEnumerable<BankMovement> movements)
        {
            // Appends without filtering duplicates. The subtotals use only the highest-Id movement
            // per bank.
            _bankMovements.AddRange(movements);
        }

        public List<RowArgsBalance> GetAccepted()
        {
            return _controlOpenItemGrid.GetAccepted();
        }
        public List<RowArgsBalance> GetAllocated()
        { 
            return _controlOpenItemGrid.GetAllocated();
        }    
        public List<Instruction> GetRejected() 
        { 
            return _controlOpenItemGrid.GetRejected();
        }

        public void UnlockForm()
        {
            SetLockState(true);
        }
        public void Update(Instruction instruction)
        {
            Condition.ArgumentIsNotNull(instruction, nameof(instruction));

            // Interface operands compare by reference, so instructions for any client other than
            // the one selected now are ignored.
            if (instruction.OpenItem.MandatoryClient == MandatoryClient)
            {
                _controlOpenItemGrid.UpdateInstruction(instruction);
            }
        }
        public void Update(OpenItemViewSupporter viewSupporter, Instruction[] accepted)
        {
            Condition.ArgumentIsNotNull(viewSupporter, nameof(viewSupporter));
            Condition.ArgumentIsNotNull(accepted, nameof(accepted));

            // Order matters. The toggles are copied into the new view supporter before the grid is
            // set, subtotals are built from its accounts, and the accepted instructions are
            // applied after Set so they land on the freshly loaded rows. Unlocking comes last.
            UpdateTextToolButtonAcceptOnlyDaysBefore(viewSupporter.AcceptOnlyDaysBefore);
            UpdateOpenItemsGrid(viewSupporter);
            UpdateBankSubtotals(viewSupporter.BankingAccounts);
            _controlOpenItemGrid.Accept(accepted.ToList());
            UnlockForm();
        }
        public void UpdateBalances(IMainAccount mainAccount, IEnumerable<SimpleBalance> balances)
        {
            _controlOpenItemGrid.UpdateBalances(mainAccount, balances.ToArray());
        }

        /// <summary>
        /// Save is enabled only when the grid has unsaved changes and every group of accepted rows
        /// is acceptable. Otherwise the reason of the first unacceptable group goes to the status
        /// line. Execute needs the permission, at least one accepted row and no unsaved changes.
        /// </summary>
        public void UpdateStatus()
        {
            _buttonUpdate.Enabled = _comboBoxMandatoryClient.Selected != null;
            Savable = false;

            if (_controlOpenItemGrid.Modified)
            {
                // GetGroups yields lazily, so FirstOrDefault builds InstructionGroup objects only
                // up to the first unacceptable one.
                InstructionGroup badness = GetGroups().FirstOrDefault(g => !g.IsAcceptable);

                if (badness != null)
                {
                    Status = badness.ReasonInacceptable;
                }
                else
                {
                    Savable = true;
                }
            }

            _buttonSave.Enabled = Savable;

            _buttonExecute.Enabled = AllowExecute &&
                                     GetAccepted().Any() &&
                                     !_controlOpenItemGrid.Modified; 
        }

        void ButtonExport_Click(object sender, EventArgs e)
        {
            ExportToExcel();
        }       
        void ButtonPrint_Click(object sender, EventArgs e)
        {
            PrintPreview();
        }
        void ButtonSave_Click(object sender, EventArgs e)
        {
            OnDemandSave();
        }
        void ButtonUpdate_Click(object sender, EventArgs e)
        {
            OnDemandUpdate();
        }
        void ComboBoxMandatoryClient_Changed(object sender, EventArgs e)
        {
            // Resets the grid before assigning the new client, so the old client's rows are gone.
            // The subtotals are then rebuilt from the banking accounts the view supporter holds
            // after the reset.
            _controlOpenItemGrid.Reset();
            _controlOpenItemGrid.MandatoryClient = MandatoryClient;
            UpdateBankSubtotals(_controlOpenItemGrid.ViewSupporter.BankingAccounts);
            UpdateStatus();

            // UpdateStatus enables Update exactly when a client is selected, so choosing a client
            // requests its data at once.
            if (_buttonUpdate.Enabled)
            {
                OnDemandUpdate(); // automatically if it is meaningful
            }
        }      
        void ControlOpenItemGrid_Changed(object sender, EventArgs e)
        {
            // Status first, so Save and Execute reflect the change before the subtotals are
            // redrawn.
            UpdateStatus();
            UpdateBankSubtotals(_controlOpenItemGrid.ViewSupporter.BankingAccounts);
        }
        void ControlOpenItemGrid_StatusChanged(object sender, EventArgs e)
        {
            Status = _controlOpenItemGrid.Status;
        }
        void ExportToExcel()
        {
            if (MandatoryClient != null)
            {
                GetExcelExporter().StartExport(Text, GetExportFileName(), false);
            }
        }
        void FormManagement_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Toggle states, the day limit and the data-bound column widths changed during the
            // session are persisted only here.
            Settings.Default.Save();
        }
        ExcelExporterOpenItem GetExcelExporter()
        {
            // Before each export or preview, the bank movements and the main accounts expanded on
            // screen are pushed into the view supporter, so the report mirrors the grid as shown.
            _controlOpenItemGrid.ViewSupporter.Set(_bankMovements.ToArray());
            _controlOpenItemGrid.ViewSupporter.SetExpanded(_controlOpenItemGrid.ExpandedMainAccounts.ToArray());
            ReportParameterOpenItem reportParameter = new ReportParameterOpenItem(_controlOpenItemGrid.ViewSupporter,
                                                                                  _controlOpenItemGrid.Columns.ToArray(),
                                                                                  _controlOpenItemGrid.VisibleColumns,
                                                                                  _controlOpenItemGrid.ColumnHeaders.ToArray(),
                                                                                  _controlBankSubtotals.Columns.ToArray(),
                                                                                  _controlBankSubtotals.ColumnHeaders.ToArray());
            return new ExcelExporterOpenItem(DefaultAccountingUnit, reportParameter);
        }
        string GetExportFileName()
        {
            // The window title, the client's string form and today's date in the current culture's
            // short format, separated by spaces and with no extension.
            return $"{Text} {MandatoryClient} {DateTime.Today.ToShortDateString()}";
        }
        IEnumerable<InstructionGroup> GetGroups()
        {
            var accepteds = _controlOpenItemGrid.GetAccepted();

            // Mandate is part of the key but is not passed to InstructionGroup, so two groups can
            // share main account, source and target and differ only by mandate.
            foreach (var group in accepteds.GroupBy(args => new {args.MainAccount, args.Target, args.Source, args.Mandate}))
            {
                var ig = new InstructionGroup(group.Key.MainAccount, group.Key.Source, group.Key.Target);
                ig.AddRange(group);

                yield return ig;
            }
        }
        string GetTextToolButtonAcceptOnlyDaysBefore(int days)
        {
            // A negative count means no limit and fills the placeholder with an empty string; 0
            // gives the today text. For example, 1 gives "1 " plus the singular day text, and 5
            // gives "5 " plus the plural.
            if (days < 0)
            {
                return string.Format(Resources.TextAcceptOnlyDaysBefore, string.Empty);
            }
            else if (days == 0)
            {
                return string.Format(Resources.TextAcceptOnlyDaysBefore, Resources.TextToday);
            }
            else
            {
                return string.Format(Resources.TextAcceptOnlyDaysBefore, $"{days} {(days == 1 ? Resources.TextDay : Resources.TextDays)}");
            }
        }
        void LockForm()
        {
            SetLockState(false);
        }
        void OnDemandSave()
        {
            DemandSave?.Invoke(this, EventArgs.Empty);
        }
        void OnDemandUpdate()
        {
            // Locks before raising, so controls stay disabled while the handler works, until
            // Update or UnlockForm runs.
            LockForm();
            DemandUpdate?.Invoke(this, EventArgs.Empty);
        }
        void OpenItemViewSupporterSetVisibleConditions(OpenItemViewSupporter viewSupporter)
        {
            // Copies all six toggles, whereas SynchronizeOpenItemViewSupporter copies only four of
            // them into the grid's current view supporter.
            viewSupporter.CreditOpenItemVisible = _toolStripButtonShowCredit.Checked;
            viewSupporter.DebitOpenItemVisible = _toolStripButtonShowDebit.Checked;
            viewSupporter.OpenItemWithoutBankContactVisible = _toolStripButtonShowMissingBank.Checked;
            viewSupporter.DebitOpenItemWithOutMandateVisible = _toolStripButtonShowDebitOpenItemWithOutMandate.Checked;
            viewSupporter.OnlyAllocatedVisible = _toolStripButtonShowOnlyAllocated.Checked;
            viewSupporter.OnlyAcceptedVisible = _toolStripButtonShowOnlyAccepted.Checked;
        }

        void PrintPreview()
        {
            if (MandatoryClient != null)
            {
                GetExcelExporter().PrintPreview(GetExportFileName(), false);
            }
        }
        void ProcessAcceptOnlyDaysBefore(int daysBefore)
        {
            // -1 means no limit, which is the value the Ctrl+click path passes. The grid is
            // rebuilt between lock and unlock, and the new value is stored in the settings last.
            _controlOpenItemGrid.ViewSupporter.AcceptOnlyDaysBefore = daysBefore;
            LockForm();
            UpdateTextToolButtonAcceptOnlyDaysBefore(daysBefore);
            _controlOpenItemGrid.UpdateGrid();
            UnlockForm();
            Settings.Default.AcceptOnlyDaysBefore = daysBefore;
        }
        void RestoreSettings()
        {
            _toolStripButtonShowCredit.Checked = Settings.Default.VisibleCredit;
            _toolStripButtonShowDebit.Checked = Settings.Default.VisibleDebit;
            _toolStripButtonShowOnlyAllocated.Checked = Settings.Default.VisibleOnlyAllocated;
            _toolStripButtonShowOnlyAccepted.Checked = Settings.Default.VisibleAccepted;
            _toolStripButtonShowDebitOpenItemWithOutMandate.Checked = Settings.Default.VisibleDebitWithOutMandate;
            // The button counts as checked for any stored value of 0 or more. The stored day count
            // itself is not copied into the view supporter here.
            _toolStripButtonAcceptOnlyDaysBefore.Checked = Settings.Default.AcceptOnlyDaysBefore >= 0;
            _toolStripButtonShowMissingBank.Checked= Settings.Default.VisibleMissingBank;
            SynchronizeOpenItemViewSupporter();
        }
        void SynchronizeOpenItemViewSupporter()
        {
            _controlOpenItemGrid.ViewSupporter.OnlyAllocatedVisible = _toolStripButtonShowOnlyAllocated.Checked;
            _controlOpenItemGrid.ViewSupporter.OnlyAcceptedVisible = _toolStripButtonShowOnlyAccepted.Checked;
            _controlOpenItemGrid.ViewSupporter.CreditOpenItemVisible = _toolStripButtonShowCredit.Checked;
            _controlOpenItemGrid.ViewSupporter.DebitOpenItemVisible = _toolStripButtonShowDebit.Checked;
        }
        /// <summary>
        /// true enables and false disables. Save comes back only if Savable. Execute, the Allocate
        /// drop-down and the only-accepted button are not touched, so they keep their state through
        /// a lock.
        /// </summary>
        void SetLockState(bool state)
        {
            _comboBoxMandatoryClient.Enabled = state;
            _controlOpenItemGrid.Enabled = state;
            _buttonPrint.Enabled = state;
            _buttonExport.Enabled = state;
            _buttonUpdate.Enabled = state;
            _buttonSave.Enabled = state && Savable;
            _toolStripButtonShowCredit.Enabled = state;
            _toolStripButtonShowDebit.Enabled = state;
            _toolStripButtonShowOnlyAllocated.Enabled = state;
            _toolStripButtonAcceptOnlyDaysBefore.Enabled = state;
            _toolStripButtonShowDebitOpenItemWithOutMandate.Enabled = state;
            _toolStripButtonShowMissingBank.Enabled= state;
        }     
        void ToolStripButtonAcceptOnlyDaysBefore_Click(object sender,EventArgs e)
        {
            FormDialogDateLimitation dialog = new FormDialogDateLimitation();
            // With no limit (-1), the dialog opens on today; otherwise it opens on today minus the
            // stored days.
            int days = _controlOpenItemGrid.ViewSupporter.AcceptOnlyDaysBefore == -1 ? 0 : _controlOpenItemGrid.ViewSupporter.AcceptOnlyDaysBefore;

            dialog.Customize(DateTime.Today.AddDays(-days), Resources.TextCaptionAcceptOnlyDaysBefore, string.Format(Resources.TextAcceptOnlyDaysBefore, string.Empty));

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The picked date turns back into a day count. A date three days ago gives 3; a
                // date after today gives a negative count, which the button text shows like no
                // limit.
                int daysBefor = (DateTime.Today.Subtract(dialog.DateAssignment)).Days;
                ProcessAcceptOnlyDaysBefore(daysBefor);
            }
        }

        /// <summary>
        /// Same pattern for each show toggle. CheckOnClick has already flipped Checked when Click
        /// fires; the flag goes to the view supporter, the grid is rebuilt, then the setting is
        /// stored from the supporter's value.
        /// </summary>
        void ToolStripButtonShowCredit_Click(object sender, EventArgs e)
        {
            _controlOpenItemGrid.ViewSupporter.CreditOpenItemVisible = _toolStripButtonShowCredit.Checked;
            _controlOpenItemGrid.UpdateGrid();
            Settings.Default.VisibleCredit = _controlOpenItemGrid.ViewSupporter.CreditOpenItemVisible;
        }
        void ToolStripButtonShowDebit_Click(object sender, EventArgs e)
        {
            _controlOpenItemGrid.ViewSupporter.DebitOpenItemVisible = _toolStripButtonShowDebit.Checked;
            _controlOpenItemGrid.UpdateGrid();
            Settings.Default.VisibleDebit = _controlOpenItemGrid.ViewSupporter.DebitOpenItemVisible;
        }
        void ToolStripButtonShowDebitOpenItemWithOutMandate_Click(object sender, EventArgs e)
        {
            _controlOpenItemGrid.ViewSupporter.DebitOpenItemWithOutMandateVisible = _toolStripButtonShowDebitOpenItemWithOutMandate.Checked;
            _controlOpenItemGrid.UpdateGrid();
            Settings.Default.VisibleDebitWithOutMandate = _controlOpenItemGrid.ViewSupporter.DebitOpenItemWithOutMandateVisible;
        }
        void ToolStripButtonShowMissingBank_Click(object sender, EventArgs e)
        {
            _controlOpenItemGrid.ViewSupporter.OpenItemWithoutBankContactVisible = _toolStripButtonShowMissingBank.Checked;
            _controlOpenItemGrid.UpdateGrid();
            Settings.Default.VisibleMissingBank = _controlOpenItemGrid.ViewSupporter.OpenItemWithoutBankContactVisible;
        }
        void ToolStripButtonShowOnlyAccepted_Click(object sender, EventArgs e)
        {
            _controlOpenItemGrid.ViewSupporter.OnlyAcceptedVisible = _toolStripButtonShowOnlyAccepted.Checked;
            _controlOpenItemGrid.UpdateGrid();
            Settings.Default.VisibleAccepted = _controlOpenItemGrid.ViewSupporter.OnlyAcceptedVisible;
        }

        void ToolStripButtonShowOnlyAllocated_Click(object sender, EventArgs e)
        {
            _controlOpenItemGrid.ViewSupporter.OnlyAllocatedVisible = _toolStripButtonShowOnlyAllocated.Checked;

            // With unsaved changes the user is asked first. Yes raises DemandSave before
            // rebuilding, No rebuilds without saving, and Cancel or closing the box flips the
            // button back and restores the flag, leaving the grid untouched.
            if (Modified)
            {
                switch (MessageBox.Show(Resources.MessageTextSaveModified, Resources.MessageCaptionSaveModified, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                {
                    case DialogResult.Yes: OnDemandSave(); 
                                           _controlOpenItemGrid.UpdateGrid();
                        break;

                    case DialogResult.No : _controlOpenItemGrid.UpdateGrid(); break;

                    case DialogResult.Cancel : ToolStripButton s = (ToolStripButton)sender;
                        s.Checked = !s.Checked;
                        _controlOpenItemGrid.ViewSupporter.OnlyAllocatedVisible = s.Checked;
                        break;
                }
            }
            else
            {
                _controlOpenItemGrid.UpdateGrid();
            }
            // Written in every branch, from the flag's final value, so a cancelled click stores
            // the old state.
            Settings.Default.VisibleOnlyAllocated = _controlOpenItemGrid.ViewSupporter.OnlyAllocatedVisible;
        }
        void ToolStripMenuItemAllocateAllPerDate_Click(object sender, EventArgs e)
        {
            _controlOpenItemGrid.SetAllocatedUptoDateSkipExistingInstructions();
        }
        void ToolStripMenuItemUncheckAllAllocated_Click(object sender, EventArgs e)
        {
            // Accepted rows decide the dialog. If there are any, their count is added to the text
            // and a third button appears.
            List<RowArgsBalance> all = _controlOpenItemGrid.GetAccepted();
            string text = Resources.MessageTextUncheckAllAllocatedCommonPart;

            if (all.Any())
            {
                text += string.Format(Resources.MessageTextUncheckAllAllocatedPartAlsoAccepted, all.Count);
            }

            DialogResult dr = MessageBox.Show(text, Resources.MessageCaptionUncheckAllAllocated, all.None() ? MessageBoxButtons.YesNo : MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            // With accepted rows, Yes also unchecks the accepted ones and No unchecks only the
            // allocated ones. Without accepted rows, only Yes acts. Example: 4 accepted rows and
            // the answer No gives UncheckAllAllocated(false).
            if (dr == DialogResult.Yes || (all.Any() && dr == DialogResult.No))
            {
                bool acceptedToo = all.Any() && dr == DialogResult.Yes;
                _controlOpenItemGrid.UncheckAllAllocated(acceptedToo);
            }
        }

        void UpdateBankSubtotals(IEnumerable<BankingAccount> bankingAccounts)
        {
            // Rebuilt from scratch on each call, one row per bank account, in account number
            // order.
            _controlBankSubtotals.Clear();
            var viewSupporter = _controlOpenItemGrid.ViewSupporter;

            foreach (IMainAccount bank in bankingAccounts.Select(ba => ba.Account).OrderByNumber())
            {
                decimal balanceOverAll = viewSupporter.GetPayingOverAllForClientBankAccount(bank);
                decimal balanceOrdered = viewSupporter.GetPayingOrderedForClientBankAccount(bank);
                decimal balancePayingAllocated = viewSupporter.GetPayingAllocatedForClientBankAccount(bank);
                decimal balanceAccepted = viewSupporter.GetPayingAcceptedForClientBankAccount(bank);
                // The Balance of the highest-Id movement for this account, or 0 when there is
                // none, since LastOrDefault returns decimal's default.
                decimal balanceLastBooked = _bankMovements.Where(bm => bm.Account == bank).OrderBy(bm => bm.Id).Select(bm => bm.Balance).LastOrDefault();

                _controlBankSubtotals.Add(bank, balanceOverAll, balanceOrdered, balancePayingAllocated, balanceAccepted, balanceLastBooked);
            }
        }
        void UpdateOpenItemsGrid(OpenItemViewSupporter viewSupporter)
        {
            OpenItemViewSupporterSetVisibleConditions(viewSupporter);
            _controlOpenItemGrid.Set(viewSupporter);
        }
        void UpdateTextToolButtonAcceptOnlyDaysBefore(int days)
        {
            _toolStripButtonAcceptOnlyDaysBefore.Text = GetTextToolButtonAcceptOnlyDaysBefore(days);
        }
        void ToolStripButtonAcceptOnlyDaysBefore_MouseDown(object sender,MouseEventArgs e)
        {
            // Ctrl with a left press clears the limit. MouseDown comes before Click, so the date
            // dialog's Click handler still runs afterwards.
            if (_keyCtrlPressed && e.Button == MouseButtons.Left)
            {
                ProcessAcceptOnlyDaysBefore(-1);
            }
        }
        void FormManagement_KeyDown(object sender,KeyEventArgs e)
        {
            _keyCtrlPressed = e.Control;
        }
        void ButtonExecute_Click(object sender, EventArgs e)
        {
            OnDemandExecute();
        }
        void OnDemandExecute()
        {
            DemandExecute?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container when disposing explicitly, then lets the
            // base form clean up.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a three-row table holds the client selector, then a split container
        /// with the open item grid under its tool strips above the bank subtotals, then a
        /// right-to-left row of buttons. Every event handler above is wired here.
        /// </summary>
        void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormManagement));
            _flowLayoutPanel = new FlowLayoutPanel();
            _buttonSave = new Button();
            _buttonUpdate = new Button();
            _buttonExport = new Button();
            _buttonPrint = new Button();
            _panelCenter = new Panel();
            _splitContainer = new SplitContainer();
            _toolStripContainer = new ToolStripContainer();
            _controlOpenItemGrid = new ControlOpenItemGrid();
            _toolStripManagementFormUserSettings = new ToolStripManagementFormUserSettings(components);
            _toolStripColumnVisibility = new ToolStripColumnVisibility();
            _toolStripAllocate = new ToolStrip();
            _toolStripDropDownButtonAllocate = new ToolStripDropDownButton();
            _toolStripMenuItemAllocateAllPerDate = new ToolStripMenuItem();
            _toolStripMenuItemUncheckAllAllocated = new ToolStripMenuItem();
            _toolStripView = new ToolStrip();
            _toolStripButtonShowCredit = new ToolStripButton();
            _toolStripSeparator1 = new ToolStripSeparator();
            _toolStripButtonShowDebit = new ToolStripButton();
            _toolStripSeparator2 = new ToolStripSeparator();
            _toolStripButtonShowOnlyAllocated = new ToolStripButton();
            _toolStripSeparator3 = new ToolStripSeparator();
            _toolStripButtonShowOnlyAccepted = new ToolStripButton();
            _toolStripSeparator4 = new ToolStripSeparator();
            _toolStripButtonAcceptOnlyDaysBefore = new ToolStripButton();
            _toolStripSeparator5 = new ToolStripSeparator();
            _toolStripButtonShowDebitOpenItemWithOutMandate = new ToolStripButton();
            _toolStripSeparator6 = new ToolStripSeparator();
            _toolStripButtonShowMissingBank = new ToolStripButton();
            _controlBankSubtotals = new ControlBankSubtotals();
            _labelMandatoryClient = new Label();
            _comboBoxMandatoryClient = new ComboBoxVisibleUniqueObjectExtended();
            _tableLayoutPanel = new TableLayoutPanel();
            ToolStripMenuItem = new ToolStripMenuItem();
            _buttonExecute = new Button();
            _flowLayoutPanel.SuspendLayout();
            _panelCenter.SuspendLayout();
            ((ISupportInitialize)_splitContainer).BeginInit();
            _splitContainer.Panel1.SuspendLayout();
            _splitContainer.Panel2.SuspendLayout();
            _splitContainer.SuspendLayout();
            _toolStripContainer.ContentPanel.SuspendLayout();
            _toolStripContainer.TopToolStripPanel.SuspendLayout();
            _toolStripContainer.SuspendLayout();
            _toolStripAllocate.SuspendLayout();
            _toolStripView.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _flowLayoutPanel
            // 
            _tableLayoutPanel.SetColumnSpan(_flowLayoutPanel, 2);
            _flowLayoutPanel.Controls.Add(_buttonExecute);
            _flowLayoutPanel.Controls.Add(_buttonSave);
            _flowLayoutPanel.Controls.Add(_buttonUpdate);
            _flowLayoutPanel.Controls.Add(_buttonExport);
            _flowLayoutPanel.Controls.Add(_buttonPrint);
            _flowLayoutPanel.Dock = DockStyle.Fill;
            _flowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
            _flowLayoutPanel.Location = new Point(8, 697);
            _flowLayoutPanel.Margin = new Padding(0);
            _flowLayoutPanel.Name = "_flowLayoutPanel";
            _flowLayoutPanel.Size = new Size(1759, 30);
            _flowLayoutPanel.TabIndex = 1;
            // 
            // _buttonSave
            // 
            _buttonSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _buttonSave.FlatStyle = FlatStyle.System;
            _buttonSave.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _buttonSave.Location = new Point(1559, 3);
            _buttonSave.Margin = new Padding(0, 3, 8, 3);
            _buttonSave.Name = "_buttonSave";
            _buttonSave.Size = new Size(96, 24);
            _buttonSave.TabIndex = 2;
            _buttonSave.Text = "Übernehmen";
            _buttonSave.Click += ButtonSave_Click;
            // 
            // _buttonUpdate
            // 
            _buttonUpdate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _buttonUpdate.FlatStyle = FlatStyle.System;
            _buttonUpdate.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _buttonUpdate.Location = new Point(1455, 3);
            _buttonUpdate.Margin = new Padding(0, 3, 8, 3);
            _buttonUpdate.Name = "_buttonUpdate";
            _buttonUpdate.Size = new Size(96, 24);
            _buttonUpdate.TabIndex = 1;
            _buttonUpdate.Text = "Aktualisieren";
            _buttonUpdate.Click += ButtonUpdate_Click;
            // 
            // _buttonExport
            // 
            _buttonExport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _buttonExport.FlatStyle = FlatStyle.System;
            _buttonExport.Location = new Point(1351, 3);
            _buttonExport.Margin = new Padding(0, 3, 8, 3);
            _buttonExport.Name = "_buttonExport";
            _buttonExport.Size = new Size(96, 24);
            _buttonExport.TabIndex = 9;
            _buttonExport.Text = "Exportieren";
            _buttonExport.Click += ButtonExport_Click;
            // 
            // _buttonPrint
            // 
            _buttonPrint.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _buttonPrint.FlatStyle = FlatStyle.System;
            _buttonPrint.Location = new Point(1247, 3);
            _buttonPrint.Margin = new Padding(0, 3, 8, 3);
            _buttonPrint.Name = "_buttonPrint";
            _buttonPrint.Size = new Size(96, 24);
            _buttonPrint.TabIndex = 8;
            _buttonPrint.Text = "Drucken";
            _buttonPrint.Click += ButtonPrint_Click;
            // 
            // _panelCenter
            // 
            _tableLayoutPanel.SetColumnSpan(_panelCenter, 2);
            _panelCenter.Controls.Add(_splitContainer);
            _panelCenter.Dock = DockStyle.Fill;
            _panelCenter.Location = new Point(8, 40);
            _panelCenter.Margin = new Padding(0);
            _panelCenter.Name = "_panelCenter";
            _panelCenter.Padding = new Padding(0, 8, 0, 8);
            _panelCenter.Size = new Size(1759, 657);
            _panelCenter.TabIndex = 5;
            // 
            // _splitContainer
            // 
            _splitContainer.Dock = DockStyle.Fill;
            _splitContainer.FixedPanel = FixedPanel.Panel2;
            _splitContainer.Location = new Point(0, 8);
            _splitContainer.Name = "_splitContainer";
            _splitContainer.Orientation = Orientation.Horizontal;
            _splitContainer.Panel1.Controls.Add(_toolStripContainer);
            _splitContainer.Panel1MinSize = 200;
            _splitContainer.Panel2.Controls.Add(_controlBankSubtotals);
            _splitContainer.Panel2MinSize = 75;
            _splitContainer.Size = new Size(1759, 641);
            _splitContainer.SplitterDistance = 257;
            _splitContainer.SplitterWidth = 8;
            _splitContainer.TabIndex = 4;
            // 
            // _toolStripContainer
            // 
            _toolStripContainer.BottomToolStripPanelVisible = false;
            _toolStripContainer.ContentPanel.Controls.Add(_controlOpenItemGrid);
            _toolStripContainer.ContentPanel.Size = new Size(1759, 232);
            _toolStripContainer.Dock = DockStyle.Fill;
            _toolStripContainer.LeftToolStripPanelVisible = false;
            _toolStripContainer.Location = new Point(0, 0);
            _toolStripContainer.Name = "_toolStripContainer";
            _toolStripContainer.RightToolStripPanelVisible = false;
            _toolStripContainer.Size = new Size(1759, 257);
            _toolStripContainer.TabIndex = 0;
            _toolStripContainer.Text = "toolStripContainer1";
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripManagementFormUserSettings);
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripColumnVisibility);
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripAllocate);
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripView);
            // 
            // _controlOpenItemGrid
            // 
            _controlOpenItemGrid.AllowAccept = false;
            _controlOpenItemGrid.AllowAllocate = false;
            _controlOpenItemGrid.AllowEdit = false;
            _controlOpenItemGrid.ColumnsWidth = (Dictionary<string, int>)resources.GetObject("_controlOpenItemGrid.ColumnsWidth");
            _controlOpenItemGrid.ContextMain = null;
            _controlOpenItemGrid.DataBindings.Add(new Binding("WidthColumnAccountName", Settings.Default, "WidthColumnAccountName", true, DataSourceUpdateMode.OnPropertyChanged));
            _controlOpenItemGrid.DataBindings.Add(new Binding("WidthColumnAccountNumber", Settings.Default, "WidthColumnAccountNumber", true, DataSourceUpdateMode.OnPropertyChanged));
            _controlOpenItemGrid.DefaultContextMenuStrip = null;
            _controlOpenItemGrid.Dock = DockStyle.Fill;
            _controlOpenItemGrid.Location = new Point(0, 0);
            _controlOpenItemGrid.MandatoryClient = null;
            _controlOpenItemGrid.Margin = new Padding(5);
            _controlOpenItemGrid.Name = "_controlOpenItemGrid";
            _controlOpenItemGrid.Size = new Size(1759, 232);
            _controlOpenItemGrid.TabIndex = 5;
            _controlOpenItemGrid.VisibleColumns = new string[] { "ColTree", "ColAccountTypeNumber", "ColAccountTypeName", "ColMandateNumber", "ColMandateName", "ColSubtotal", "ColSide" };
            _controlOpenItemGrid.WidthColumnAccountName = Settings.Default.WidthColumnAccountName;
            _controlOpenItemGrid.WidthColumnAccountNumber = Settings.Default.WidthColumnAccountNumber;
            _controlOpenItemGrid.StatusChanged += ControlOpenItemGrid_StatusChanged;
            _controlOpenItemGrid.Changed += ControlOpenItemGrid_Changed;
            // 
            // _toolStripManagementFormUserSettings
            // 
            _toolStripManagementFormUserSettings.Dock = DockStyle.None;
            _toolStripManagementFormUserSettings.Location = new Point(3, 0);
            _toolStripManagementFormUserSettings.Name = "_toolStripManagementFormUserSettings";
            _toolStripManagementFormUserSettings.Size = new Size(85, 25);
            _toolStripManagementFormUserSettings.TabIndex = 12;
            // 
            // _toolStripColumnVisibility
            // 
            _toolStripColumnVisibility.ControlColumnVisibility = _controlOpenItemGrid;
            _toolStripColumnVisibility.Dock = DockStyle.None;
            _toolStripColumnVisibility.ImageScalingSize = new Size(20, 20);
            _toolStripColumnVisibility.Location = new Point(88, 0);
            _toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
            _toolStripColumnVisibility.Size = new Size(71, 25);
            _toolStripColumnVisibility.TabIndex = 1;
            // 
            // _toolStripAllocate
            // 
            _toolStripAllocate.Dock = DockStyle.None;
            _toolStripAllocate.ImageScalingSize = new Size(20, 20);
            _toolStripAllocate.Items.AddRange(new ToolStripItem[] { _toolStripDropDownButtonAllocate });
            _toolStripAllocate.Location = new Point(159, 0);
            _toolStripAllocate.Name = "_toolStripAllocate";
            _toolStripAllocate.Size = new Size(77, 25);
            _toolStripAllocate.TabIndex = 0;
            // 
            // _toolStripDropDownButtonAllocate
            // 
            _toolStripDropDownButtonAllocate.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripDropDownButtonAllocate.DropDownItems.AddRange(new ToolStripItem[] { _toolStripMenuItemAllocateAllPerDate, _toolStripMenuItemUncheckAllAllocated });
            _toolStripDropDownButtonAllocate.ImageTransparentColor = Color.Magenta;
            _toolStripDropDownButtonAllocate.Name = "_toolStripDropDownButtonAllocate";
            _toolStripDropDownButtonAllocate.Size = new Size(65, 22);
            _toolStripDropDownButtonAllocate.Text = "Auswahl";
            // 
            // _toolStripMenuItemAllocateAllPerDate
            // 
            _toolStripMenuItemAllocateAllPerDate.Name = "_toolStripMenuItemAllocateAllPerDate";
            _toolStripMenuItemAllocateAllPerDate.Size = new Size(264, 22);
            _toolStripMenuItemAllocateAllPerDate.Text = "Alle Fälligen bis einschließlich heute";
            _toolStripMenuItemAllocateAllPerDate.ToolTipText = "Alle bis einschließlich heute fälligen  Zahlungsanweisungen werden zur Genehmigung ausgewählt.";
            _toolStripMenuItemAllocateAllPerDate.Click += ToolStripMenuItemAllocateAllPerDate_Click;
            // 
            // _toolStripMenuItemUncheckAllAllocated
            // 
            _toolStripMenuItemUncheckAllAllocated.Name = "_toolStripMenuItemUncheckAllAllocated";
            _toolStripMenuItemUncheckAllAllocated.Size = new Size(264, 22);
            _toolStripMenuItemUncheckAllAllocated.Text = "Alle Ausgewählten abwählen";
            _toolStripMenuItemUncheckAllAllocated.ToolTipText = "Alle ausgewählten Zahlungsanweisungen werden abgewählt.";
            _toolStripMenuItemUncheckAllAllocated.Click += ToolStripMenuItemUncheckAllAllocated_Click;
            // 
            // _toolStripView
            // 
            _toolStripView.Dock = DockStyle.None;
            _toolStripView.ImageScalingSize = new Size(20, 20);
            _toolStripView.Items.AddRange(new ToolStripItem[] {
                _toolStripButtonShowCredit,
                _toolStripSeparator1,
                _toolStripButtonShowDebit,
                _toolStripSeparator2,
                _toolStripButtonShowOnlyAllocated,
                _toolStripSeparator3,
                _toolStripButtonShowOnlyAccepted,
                _toolStripSeparator4,
                _toolStripButtonAcceptOnlyDaysBefore,
                _toolStripSeparator5,
                _toolStripButtonShowDebitOpenItemWithOutMandate,
                _toolStripSeparator6,
                _toolStripButtonShowMissingBank });
            _toolStripView.Location = new Point(236, 0);
            _toolStripView.Name = "_toolStripView";
            _toolStripView.Size = new Size(754, 25);
            _toolStripView.TabIndex = 2;
            // 
            // _toolStripButtonShowCredit
            // 
            _toolStripButtonShowCredit.Checked = true;
            _toolStripButtonShowCredit.CheckOnClick = true;
            _toolStripButtonShowCredit.CheckState = CheckState.Checked;
            _toolStripButtonShowCredit.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonShowCredit.Image = (Image)resources.GetObject("_toolStripButtonShowCredit.Image");
            _toolStripButtonShowCredit.ImageTransparentColor = Color.Magenta;
            _toolStripButtonShowCredit.Name = "_toolStripButtonShowCredit";
            _toolStripButtonShowCredit.Size = new Size(68, 22);
            _toolStripButtonShowCredit.Text = "Zahlungen";
            _toolStripButtonShowCredit.ToolTipText = "Zahlungen anzeigen";
            _toolStripButtonShowCredit.Click += ToolStripButtonShowCredit_Click;
            // 
            // _toolStripSeparator1
            // 
            _toolStripSeparator1.Name = "_toolStripSeparator1";
            _toolStripSeparator1.Size = new Size(6, 25);
            // 
            // _toolStripButtonShowDebit
            // 
            _toolStripButtonShowDebit.Checked = true;
            _toolStripButtonShowDebit.CheckOnClick = true;
            _toolStripButtonShowDebit.CheckState = CheckState.Checked;
            _toolStripButtonShowDebit.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonShowDebit.Image = (Image)resources.GetObject("_toolStripButtonShowDebit.Image");
            _toolStripButtonShowDebit.ImageTransparentColor = Color.Magenta;
            _toolStripButtonShowDebit.Name = "_toolStripButtonShowDebit";
            _toolStripButtonShowDebit.Size = new Size(52, 22);
            _toolStripButtonShowDebit.Text = "Einzüge";
            _toolStripButtonShowDebit.ToolTipText = "Einzüge anzeigen";
            _toolStripButtonShowDebit.Click += ToolStripButtonShowDebit_Click;
            // 
            // _toolStripSeparator2
            // 
            _toolStripSeparator2.Name = "_toolStripSeparator2";
            _toolStripSeparator2.Size = new Size(6, 25);
            // 
            // _toolStripButtonShowOnlyAllocated
            // 
            _toolStripButtonShowOnlyAllocated.CheckOnClick = true;
            _toolStripButtonShowOnlyAllocated.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonShowOnlyAllocated.Image = (Image)resources.GetObject("_toolStripButtonShowOnlyAllocated.Image");
            _toolStripButtonShowOnlyAllocated.ImageTransparentColor = Color.Magenta;
            _toolStripButtonShowOnlyAllocated.Name = "_toolStripButtonShowOnlyAllocated";
            _toolStripButtonShowOnlyAllocated.Size = new Size(100, 22);
            _toolStripButtonShowOnlyAllocated.Text = "nur Ausgewählte";
            _toolStripButtonShowOnlyAllocated.ToolTipText = "Nur ausgewählte  Zahlungsanweisungen anzeigen";
            _toolStripButtonShowOnlyAllocated.Click += ToolStripButtonShowOnlyAllocated_Click;
            // 
            // _toolStripSeparator3
            // 
            _toolStripSeparator3.Name = "_toolStripSeparator3";
            _toolStripSeparator3.Size = new Size(6, 25);
            // 
            // _toolStripButtonShowOnlyAccepted
            // 
            _toolStripButtonShowOnlyAccepted.CheckOnClick = true;
            _toolStripButtonShowOnlyAccepted.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonShowOnlyAccepted.Image = (Image)resources.GetObject("_toolStripButtonShowOnlyAccepted.Image");
            _toolStripButtonShowOnlyAccepted.ImageTransparentColor = Color.Magenta;
            _toolStripButtonShowOnlyAccepted.Name = "_toolStripButtonShowOnlyAccepted";
            _toolStripButtonShowOnlyAccepted.Size = new Size(97, 22);
            _toolStripButtonShowOnlyAccepted.Text = "nur Genehmigte";
            _toolStripButtonShowOnlyAccepted.ToolTipText = "Nur genehmigte Zahlungsanweisungen anzeigen";
            _toolStripButtonShowOnlyAccepted.Click += ToolStripButtonShowOnlyAccepted_Click;
            // 
            // _toolStripSeparator4
            // 
            _toolStripSeparator4.Name = "_toolStripSeparator4";
            _toolStripSeparator4.Size = new Size(6, 25);
            // 
            // _toolStripButtonAcceptOnlyDaysBefore
            // 
            _toolStripButtonAcceptOnlyDaysBefore.CheckOnClick = true;
            _toolStripButtonAcceptOnlyDaysBefore.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonAcceptOnlyDaysBefore.Image = (Image)resources.GetObject("_toolStripButtonAcceptOnlyDaysBefore.Image");
            _toolStripButtonAcceptOnlyDaysBefore.ImageTransparentColor = Color.Magenta;
            _toolStripButtonAcceptOnlyDaysBefore.Name = "_toolStripButtonAcceptOnlyDaysBefore";
            _toolStripButtonAcceptOnlyDaysBefore.Size = new Size(81, 22);
            _toolStripButtonAcceptOnlyDaysBefore.Text = "nicht älter als";
            _toolStripButtonAcceptOnlyDaysBefore.ToolTipText = "Festlegung eines Schwellendatums zum Ausblenden älterer niucht ausgeglichener OP.";
            _toolStripButtonAcceptOnlyDaysBefore.Click += ToolStripButtonAcceptOnlyDaysBefore_Click;
            _toolStripButtonAcceptOnlyDaysBefore.MouseDown += ToolStripButtonAcceptOnlyDaysBefore_MouseDown;
            // 
            // _toolStripSeparator5
            // 
            _toolStripSeparator5.Name = "_toolStripSeparator5";
            _toolStripSeparator5.Size = new Size(6, 25);
            // 
            // _toolStripButtonShowDebitOpenItemWithOutMandate
            // 
            _toolStripButtonShowDebitOpenItemWithOutMandate.CheckOnClick = true;
            _toolStripButtonShowDebitOpenItemWithOutMandate.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonShowDebitOpenItemWithOutMandate.Image = (Image)resources.GetObject("_toolStripButtonShowDebitOpenItemWithOutMandate.Image");
            _toolStripButtonShowDebitOpenItemWithOutMandate.ImageTransparentColor = Color.Magenta;
            _toolStripButtonShowDebitOpenItemWithOutMandate.Name = "_toolStripButtonShowDebitOpenItemWithOutMandate";
            _toolStripButtonShowDebitOpenItemWithOutMandate.Size = new Size(126, 22);
            _toolStripButtonShowDebitOpenItemWithOutMandate.Text = "Einzüge ohne Mandat";
            _toolStripButtonShowDebitOpenItemWithOutMandate.ToolTipText = "Konten mit ausschließlich nicht einziehbaren Forderungen anzeigen";
            _toolStripButtonShowDebitOpenItemWithOutMandate.Click += ToolStripButtonShowDebitOpenItemWithOutMandate_Click;
            // 
            // _toolStripSeparator6
            // 
            _toolStripSeparator6.Name = "_toolStripSeparator6";
            _toolStripSeparator6.Size = new Size(6, 25);
            // 
            // _toolStripButtonShowMissingBank
            // 
            _toolStripButtonShowMissingBank.CheckOnClick = true;
            _toolStripButtonShowMissingBank.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonShowMissingBank.Image = (Image)resources.GetObject("_toolStripButtonShowMissingBank.Image");
            _toolStripButtonShowMissingBank.ImageTransparentColor = Color.Magenta;
            _toolStripButtonShowMissingBank.Name = "_toolStripButtonShowMissingBank";
            _toolStripButtonShowMissingBank.Size = new Size(182, 22);
            _toolStripButtonShowMissingBank.Text = "Konten ohne Bankverbindungen";
            _toolStripButtonShowMissingBank.ToolTipText = "Konten ohne Bankverbindung anzeigen";
            _toolStripButtonShowMissingBank.Click += ToolStripButtonShowMissingBank_Click;
            // 
            // _controlBankSubtotals
            // 
            _controlBankSubtotals.ContextMain = null;
            _controlBankSubtotals.DefaultContextMenuStrip = null;
            _controlBankSubtotals.Dock = DockStyle.Fill;
            _controlBankSubtotals.Location = new Point(0, 0);
            _controlBankSubtotals.Margin = new Padding(5);
            _controlBankSubtotals.Name = "_controlBankSubtotals";
            _controlBankSubtotals.Size = new Size(1759, 376);
            _controlBankSubtotals.TabIndex = 0;
            // 
            // _labelMandatoryClient
            // 
            _labelMandatoryClient.Dock = DockStyle.Fill;
            _labelMandatoryClient.Location = new Point(8, 16);
            _labelMandatoryClient.Margin = new Padding(0, 0, 0, 4);
            _labelMandatoryClient.Name = "_labelMandatoryClient";
            _labelMandatoryClient.Size = new Size(104, 20);
            _labelMandatoryClient.TabIndex = 3;
            _labelMandatoryClient.Text = "Mandant:";
            _labelMandatoryClient.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _comboBoxMandatoryClient
            // 
            _comboBoxMandatoryClient.Dock = DockStyle.Fill;
            _comboBoxMandatoryClient.Location = new Point(112, 16);
            _comboBoxMandatoryClient.Margin = new Padding(0);
            _comboBoxMandatoryClient.MinDropDownWidth = 200;
            _comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            _comboBoxMandatoryClient.SelectedIndex = -1;
            _comboBoxMandatoryClient.Size = new Size(1655, 24);
            _comboBoxMandatoryClient.TabIndex = 0;
            _comboBoxMandatoryClient.Changed += ComboBoxMandatoryClient_Changed;
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_flowLayoutPanel, 0, 2);
            _tableLayoutPanel.Controls.Add(_panelCenter, 0, 1);
            _tableLayoutPanel.Controls.Add(_comboBoxMandatoryClient, 1, 0);
            _tableLayoutPanel.Controls.Add(_labelMandatoryClient, 0, 0);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new Padding(8, 16, 8, 8);
            _tableLayoutPanel.RowCount = 3;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            _tableLayoutPanel.Size = new Size(1775, 735);
            _tableLayoutPanel.TabIndex = 7;
            // 
            // ToolStripMenuItem
            // 
            ToolStripMenuItem.CheckOnClick = true;
            ToolStripMenuItem.Name = "ToolStripMenuItem";
            ToolStripMenuItem.Size = new Size(250, 22);
            ToolStripMenuItem.Text = "COR1";
            // 
            // _buttonExecute
            // 
            _buttonExecute.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _buttonExecute.FlatStyle = FlatStyle.System;
            _buttonExecute.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _buttonExecute.Location = new Point(1663, 3);
            _buttonExecute.Margin = new Padding(0, 3, 0, 3);
            _buttonExecute.Name = "_buttonExecute";
            _buttonExecute.Size = new Size(96, 24);
            _buttonExecute.TabIndex = 10;
            _buttonExecute.Text = "Ausführen";
            _buttonExecute.Click += ButtonExecute_Click;
            // 
            // FormManagement
            // 
            ClientSize = new Size(1775, 757);
            Controls.Add(_tableLayoutPanel);
            Name = "FormManagement";
            Text = "Zahlungsverkehr";
            FormClosing += FormManagement_FormClosing;
            KeyDown += FormManagement_KeyDown;
            Controls.SetChildIndex(_tableLayoutPanel, 0);
            _flowLayoutPanel.ResumeLayout(false);
            _panelCenter.ResumeLayout(false);
            _splitContainer.Panel1.ResumeLayout(false);
            _splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)_splitContainer).EndInit();
            _splitContainer.ResumeLayout(false);
            _toolStripContainer.ContentPanel.ResumeLayout(false);
            _toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            _toolStripContainer.TopToolStripPanel.PerformLayout();
            _toolStripContainer.ResumeLayout(false);
            _toolStripContainer.PerformLayout();
            _toolStripAllocate.ResumeLayout(false);
            _toolStripAllocate.PerformLayout();
            _toolStripView.ResumeLayout(false);
            _toolStripView.PerformLayout();
            _tableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
