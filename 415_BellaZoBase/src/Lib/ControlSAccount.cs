/*
 * Shows account rows in a details ListView that is docked to fill the inherited bottom panel, with
 * hidden headers and a right-aligned amount column. Each Add passes the row to the base class,
 * then appends a list item tagged with that row. Choosing exactly one item writes its tag back to
 * Selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// This is purely an example. Given that the base program gives you the column headers, this
    /// /// class gives you an example of how to overwrite the display and how to handle the Add and 
    /// event handler for the selected Index. You need to tag the Account as the selected Account.
    /// </summary>
    public class ControlSAccount : ControlAccountBase
    {
        #region Construction Program

        public ControlSAccount()
        {
            // This must run before any Add, because it creates the _listView that Add fills.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _listView = new ListView();
            _columnHeaderLeftNumber = new ColumnHeader();
            _columnHeaderLeftAmount = new ColumnHeader();
            _panelBottom.SuspendLayout();
            SuspendLayout();
            // 
            // _panelBottom
            // 
            _panelBottom.Controls.Add(_listView);
            // 
            // _listView
            // 
            _listView.BackColor = SystemColors.ControlLightLight;
            _listView.BorderStyle = BorderStyle.None;
            _listView.Columns.AddRange(new ColumnHeader[] { _columnHeaderLeftNumber, _columnHeaderLeftAmount });
            _listView.Dock = DockStyle.Fill;
            _listView.ForeColor = SystemColors.ControlText;
            _listView.FullRowSelect = true;
            _listView.HeaderStyle = ColumnHeaderStyle.None;
            _listView.Location = new Point(0, 0);
            _listView.Name = "_listView";
            _listView.Size = new Size(360, 98);
            _listView.TabIndex = 0;
            _listView.UseCompatibleStateImageBehavior = false;
            _listView.View = View.Details;
            _listView.SelectedIndexChanged += _listView_SelectedIndexChanged;
            // 
            // _columnHeaderLeftAmount
            // 
            _columnHeaderLeftAmount.TextAlign = HorizontalAlignment.Right;
            _columnHeaderLeftAmount.Width = 300;
            // 
            // ControlSAccount
            // 
            Name = "ControlSAccount";
            _panelBottom.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        #region Overrides

        public override void Add(AccountingRowAccount rowAccount)
        {
            base.Add(rowAccount);
            AccountingRow row = rowAccount.AccountingRow;
            // The first column shows the journal only for circle rows and is empty otherwise. The
            // Tag keeps the source row, so the selection handler can return it without a lookup.
            ListViewItem item = new ListViewItem(new string[]
                                                     {
                                                         row is AccountingCircleRow ? ((AccountingCircleRow) row).Journal.ToString() : string.Empty,
                                                         row.AccountingUnit.ToString(rowAccount.SideAmount)
                                                     }) {Tag = rowAccount};
            _listView.Items.Add(item);
        }
        #endregion

        #region Event Handler

        private void _listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When zero or several items are selected, Selected keeps its previous value rather
            // than being cleared.
            if (_listView.SelectedItems.Count == 1)
            {
                ListViewItem item = _listView.SelectedItems[0];
                Selected = (AccountingRowAccount) item.Tag;
            }
        }
        #endregion

        #region Field

        // used by designer
        private IContainer components;
        private ListView _listView;
        private ColumnHeader _columnHeaderLeftNumber;
        private ColumnHeader _columnHeaderLeftAmount;
        #endregion
    }
}
