/*
 * Dialog for checking accounts of one account type, where locked accounts are never offered. Set
 * must be called first, since every later list rebuild starts from the type's available accounts
 * minus the locked ones. ShowAccounts clears and refills the list. In show-all mode every possible
 * account is listed and the given ones are checked; otherwise only the given accounts are listed,
 * all checked. The visibility toggle rebuilds the list with the current checks, and the tag dialog
 * in the context menu replaces the checks with the accounts carrying the chosen tags.
 * GetCheckedAccounts returns the result.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib.Properties;

namespace BellaZo.Base.Lib
{
    public class FormDialogSelectAccounts: FormDialog
    {
        #region Fields

        private IAccountType _accountType;
        private IContainer _components;
        private ComponentSearch _componentToolStripItemsSimpleSearch;
        private ContextMenuStrip _contextMenuStrip;
        private ControlVisibleSelection _controlVisibleSelection;
        private ControlListNumberNameDescriptionObject _controlList;
        /// <summary>
        /// Filled only by Set and subtracted from the account type's available accounts in
        /// GetPossibleAccounts.
        /// </summary>
        private List<IAccount> _lockedAccounts = new List<IAccount>();
        /// <summary>
        /// Tags chosen last in the tag dialog; they stay on offer and are pre-checked when the
        /// dialog opens again.
        /// </summary>
        private Tag[] _selectedTags = new Tag[0];
        private ToolStripMenuItem _toolStripMenuItemSelectByTags;

        #endregion

        #region Constrctors

        public FormDialogSelectAccounts()
        {
            InitializeComponent();
            _controlVisibleSelection.Changed += _controlVisibleSelection_Changed;
            _toolStripMenuItemSelectByTags.Click += ToolStripMenuItemSelectByTags_Click;
        }

        #endregion

        #region Methods

        public IEnumerable<IAccount> GetCheckedAccounts()
        {
            return _controlList.GetChecked().Cast<IAccount>();
        }

        /// <summary>
        /// All three arguments must be non-null. SequenceEqual depends on order, so show-all is
        /// forced only when the checked accounts match the possible accounts in the same order, or
        /// when nothing is checked. Example: possible accounts A and B, checked array empty: both
        /// are shown, neither checked. With only A checked and show-all off, only A is listed.
        /// </summary>
        public void Set(IAccountType accountType, IAccount[] @checked, IAccount[] locked)
        {
            Condition.ArgumentIsNotNull(accountType, nameof(accountType));
            Condition.ArgumentIsNotNull(@checked, nameof(@checked));
            Condition.ArgumentIsNotNull(locked, nameof(locked));
            _accountType = accountType;
            _lockedAccounts.Clear();
            _lockedAccounts.AddRange(locked);
            var allEqual = GetPossibleAccounts().SequenceEqual(@checked);
            var noneChecked = @checked.None();
            if (allEqual || noneChecked)
                ChangeStateVisibleToAll();
            // When any account is locked, the show-all caption is changed to the
            // selectable-accounts text.
            if (locked.Any())
                _controlVisibleSelection.SetCaptionShowAll(Resources.DisplayTextShowSelectable);
            ShowAccounts(@checked);
        }

        protected override void UpdateCanAccept()
        {
            CanAccept(string.Empty);
        }

        private void _controlVisibleSelection_Changed(object sender, System.EventArgs e)
        {
            ShowAccounts(GetCheckedAccounts().ToArray());
        }

        private void ChangeStateVisibleToAll()
        {
            // The handler is detached while ShowAll is set, so any Changed event the setter raises
            // does not rebuild the list; callers call ShowAccounts themselves afterwards.
            _controlVisibleSelection.Changed -= _controlVisibleSelection_Changed;
            _controlVisibleSelection.ShowAll = true;
            _controlVisibleSelection.Changed += _controlVisibleSelection_Changed;
        }

        private IEnumerable<Tag> GetAvailableTags()
        {
            // Earlier chosen tags come first and duplicates are dropped, so a chosen tag stays on
            // offer even if no possible account carries it any more.
            return _selectedTags.Concat(GetPossibleAccounts().GetAvailableTags()).Distinct();
        }

        private IEnumerable<IAccount> GetPossibleAccounts()
        {
            return _accountType.GetAvailableAccounts().WhereNot(a => _lockedAccounts.Contains(a));
        }

        /// <summary>
        /// An empty tag choice leaves accountsByTags empty, which forces show-all and shows every
        /// possible account with none checked.
        /// </summary>
        private void ProcessSelection(Tag[] tags)
        {
            _selectedTags = tags;
            var accountsByTags = new IAccount[0];
            if (tags.Any())
                accountsByTags = GetPossibleAccounts().GetByTags(tags).ToArray();
            var allEqual = GetPossibleAccounts().SequenceEqual(accountsByTags);
            var noneChecked = accountsByTags.None();
            if (allEqual || noneChecked)
                ChangeStateVisibleToAll();
            ShowAccounts(accountsByTags);
        }

        private void SetChecked(IEnumerable<IAccount> @checked)
        {
            _controlList.SetChecked(@checked);
        }

        private void SetVisible(IEnumerable<IAccount> accounts)
        {
            _controlList.AddRange(accounts);
        }

        private void ShowAccounts(IAccount[] toCheck)
        {
            _controlList.Clear();
            // In filtered mode the checked accounts are also the only visible ones, so an account
            // unchecked there disappears after the next toggle.
            if (_controlVisibleSelection.ShowAll)
            {
                SetVisible(GetPossibleAccounts());
                SetChecked(toCheck);
            }
            else
            {
                SetVisible(toCheck);
                SetChecked(toCheck);
            }
        }

        private void ShowDialogSelectTags()
        {
            var dialog = new DialogSelectTags();
            dialog.Add(GetAvailableTags().ToArray(), null);
            dialog.DisableCreateNewTag();
            if(_selectedTags.Any())
                dialog.SetChecked(_selectedTags);
            // Cancelling leaves the stored tags and the list unchanged.
            if (dialog.ShowDialog() == DialogResult.OK)
                ProcessSelection(dialog.GetCheckedTags().ToArray());
        }

        private void ToolStripMenuItemSelectByTags_Click(object sender, System.EventArgs e)
        {
            ShowDialogSelectTags();
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            _components = new System.ComponentModel.Container();
            _contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(_components);
            _toolStripMenuItemSelectByTags = new System.Windows.Forms.ToolStripMenuItem();
            _componentToolStripItemsSimpleSearch = new BellaZo.MelnoFen.Lib.ComponentSearch(_components);
            _controlList = new BellaZo.MelnoFen.Lib.ControlListNumberNameDescriptionObject();
            _controlVisibleSelection = new BellaZo.Base.Lib.ControlVisibleSelection();
            _panelContent.SuspendLayout();
            _contextMenuStrip.SuspendLayout();
            SuspendLayout();
            //
            // _panelButtons
            //
            _panelButtons.Location = new System.Drawing.Point(0, 382);
            //
            // _panelContent
            //
            _panelContent.Controls.Add(_controlList);
            _panelContent.Controls.Add(_controlVisibleSelection);
            _panelContent.Size = new System.Drawing.Size(434, 382);
            //
            // _contextMenuStrip
            //
            _contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { _toolStripMenuItemSelectByTags });
            _contextMenuStrip.Name = "_contextMenuStrip";
            _contextMenuStrip.Size = new System.Drawing.Size(212, 26);
            //
            // _toolStripMenuItemSelectByTags
            //
            _toolStripMenuItemSelectByTags.Name = "_toolStripMenuItemSelectByTags";
            _toolStripMenuItemSelectByTags.Size = new System.Drawing.Size(211, 22);
            _toolStripMenuItemSelectByTags.Text = "Auswahl nach Merkmalen";
            //
            // _componentToolStripItemsSimpleSearch
            //
            _componentToolStripItemsSimpleSearch.FormDetail = null;
            _componentToolStripItemsSimpleSearch.FormStartPosition = System.Windows.Forms.FormStartPosition.Manual;
            _componentToolStripItemsSimpleSearch.NotifyFailedSearch = false;
            _componentToolStripItemsSimpleSearch.SimpleSearch = _controlList;
            _componentToolStripItemsSimpleSearch.ToolStrip = _contextMenuStrip;
            //
            // _controlList
            //
            _controlList.AllowSort = true;
            _controlList.AutoScroll = true;
            _controlList.CheckBoxes = true;
            _controlList.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[] { System.Windows.Forms.HorizontalAlignment.Left, System.Windows.Forms.HorizontalAlignment.Left };
            _controlList.ColumnCaptions = new string[] { "Nummer", "Name" };
            _controlList.ColumnCount = 2;
            _controlList.ColumnFormats = new string[] { "number", "name" };
            _controlList.ColumnNames = new string[] { "number", "name" };
            _controlList.ColumnWidths = new int[] { 92, 312 };
            _controlList.ContextMain = null;
            _controlList.ContextMenuStrip = _contextMenuStrip;
            _controlList.DefaultContextMenuStrip = null;
            _controlList.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlList.Formatter = _controlList;
            _controlList.ImageList = null;
            _controlList.Location = new System.Drawing.Point(8, 91);
            _controlList.MultiSelect = true;
            _controlList.Name = "_controlList";
            _controlList.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            _controlList.Selected = null;
            _controlList.Size = new System.Drawing.Size(418, 283);
            _controlList.TabIndex = 2;
            //
            // _controlVisibleSelection
            //
            _controlVisibleSelection.AutoCreateMenuForContext = false;
            _controlVisibleSelection.ContextMain = null;
            _controlVisibleSelection.DefaultContextMenuStrip = null;
            _controlVisibleSelection.Dock = System.Windows.Forms.DockStyle.Top;
            _controlVisibleSelection.Location = new System.Drawing.Point(8, 16);
            _controlVisibleSelection.Name = "_controlVisibleSelection";
            _controlVisibleSelection.ShowAll = false;
            _controlVisibleSelection.Size = new System.Drawing.Size(418, 75);
            _controlVisibleSelection.TabIndex = 1;
            //
            // FormDialogSelectAccounts
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CanAcceptDialog = true;
            ClientSize = new System.Drawing.Size(434, 444);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            Name = "FormDialogSelectAccounts";
            Text = "Kontenauswahl";
            Controls.SetChildIndex(_panelButtons, 0);
            Controls.SetChildIndex(_panelContent, 0);
            _panelContent.ResumeLayout(false);
            _contextMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
