/*
 * Shows accounting entries as a T-account: debit entries go into the left list and every other
 * side into the right, each row showing the journal and the amount formatted by the row's
 * accounting unit. The lists sit in panels placed inside _panelBottom, which comes from the base
 * class. Each item's Tag carries its entry, so selecting a single row in either list sets the base
 * class's Selected to that entry.
 */
using System.ComponentModel;
using System.Windows.Forms;


namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Kontensteuerelement in T-Konten-Darstellung
    /// </summary>
    public class ControlTAccount : ControlAccountBase
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// The left panel is docked left and holds the debit list; the right panel fills the
        /// remaining width.
        /// </summary>
        private Panel _panelLeft;
        private Panel _panelRight;
        private ListView _listViewLeft;
        private ColumnHeader _columnHeaderLeftNumber;
        private ColumnHeader _columnHeaderLeftAmount;
        private ColumnHeader _columnHeaderRightNumber;
        private ColumnHeader _columnHeaderRightAmount;
        /// <summary>
        /// The two-pixel divider between the panels is disabled, so the user cannot drag it.
        /// </summary>
        private Splitter _splitterV;
        private ListView _listViewRight;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ControlTAccount()
        {
            InitializeComponent();
        }

        #region abstract Overrides

        /// <summary>
        /// fügt der Darstellung einen Buchungs-Satz mit einem Konto hinzu
        /// </summary>
        /// <param name="rowAccount"></param>
        public override void Add(AccountingRowAccount rowAccount)
        {
            base.Add(rowAccount);
            // The cast throws InvalidCastException if the entry's row is not an
            // AccountingCircleRow.
            AccountingCircleRow row = (AccountingCircleRow)rowAccount.AccountingRow;
            // Tag keeps the entry so the selection handler can map a clicked row back to it.
            ListViewItem item = new ListViewItem(
                    new string[] { row.Journal.ToString(),rowAccount.AccountingRow.AccountingUnit.ToString(rowAccount.Amount) }
                )
            { Tag = rowAccount };
            // Only Debit goes left; any other side value lands in the right list.
            if (rowAccount.Side == AccountingSide.Debit)
            {
                _listViewLeft.Items.Add(item);
            }
            else
            {
                _listViewRight.Items.Add(item);
            }
        }
        #endregion //abstract Overrides

        #region events

        /// <summary>
        /// Wird ausgelöst, wenn im <see cref="ListView"/> eine Zeile ausgewählt wird. Der zugehörige Buchungs-Satz wird als ausgewählt gesetzt.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _listView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ListView listView = (ListView)sender;
            // A count of zero (deselection) or more than one leaves Selected unchanged.
            if (listView.SelectedItems.Count == 1)
            {
                ListViewItem listViewItem = listView.SelectedItems[0];
                Selected = (AccountingRowAccount)listViewItem.Tag;
            }
        }
        #endregion //events

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs even when there is no container or disposing is false.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            _panelLeft = new Panel();
            _listViewLeft = new ListView();
            _columnHeaderLeftNumber = new ColumnHeader();
            _columnHeaderLeftAmount = new ColumnHeader();
            _panelRight = new Panel();
            _listViewRight = new ListView();
            _columnHeaderRightNumber = new ColumnHeader();
            _columnHeaderRightAmount = new ColumnHeader();
            _splitterV = new Splitter();
            _panelBottom.SuspendLayout();
            _panelLeft.SuspendLayout();
            _panelRight.SuspendLayout();
            SuspendLayout();
            // 
            // _panelBottom
            // 
            _panelBottom.Controls.Add(_panelRight);
            _panelBottom.Controls.Add(_splitterV);
            _panelBottom.Controls.Add(_panelLeft);
            // 
            // _panelLeft
            // 
            _panelLeft.Controls.Add(_listViewLeft);
            _panelLeft.Dock = DockStyle.Left;
            _panelLeft.Location = new System.Drawing.Point(0, 0);
            _panelLeft.Name = "_panelLeft";
            _panelLeft.Size = new System.Drawing.Size(179, 98);
            _panelLeft.TabIndex = 2;
            // 
            // _listViewLeft
            // 
            _listViewLeft.BackColor = System.Drawing.SystemColors.ControlLightLight;
            _listViewLeft.BorderStyle = BorderStyle.None;
            _listViewLeft.Columns.AddRange(new ColumnHeader[] { _columnHeaderLeftNumber, _columnHeaderLeftAmount });
            _listViewLeft.Dock = DockStyle.Fill;
            _listViewLeft.ForeColor = System.Drawing.SystemColors.ControlText;
            _listViewLeft.FullRowSelect = true;
            _listViewLeft.HeaderStyle = ColumnHeaderStyle.None;
            _listViewLeft.Location = new System.Drawing.Point(0, 0);
            _listViewLeft.Name = "_listViewLeft";
            _listViewLeft.ShowItemToolTips = true;
            _listViewLeft.Size = new System.Drawing.Size(179, 98);
            _listViewLeft.TabIndex = 0;
            _listViewLeft.UseCompatibleStateImageBehavior = false;
            _listViewLeft.View = View.Details;
            _listViewLeft.SelectedIndexChanged += _listView_SelectedIndexChanged;
            // 
            // _columnHeaderLeftNumber
            // 
            _columnHeaderLeftNumber.Width = 49;
            // 
            // _columnHeaderLeftAmount
            // 
            _columnHeaderLeftAmount.TextAlign = HorizontalAlignment.Right;
            _columnHeaderLeftAmount.Width = 130;
            // 
            // _panelRight
            // 
            _panelRight.Controls.Add(_listViewRight);
            _panelRight.Dock = DockStyle.Fill;
            _panelRight.Location = new System.Drawing.Point(181, 0);
            _panelRight.Name = "_panelRight";
            _panelRight.Size = new System.Drawing.Size(179, 98);
            _panelRight.TabIndex = 4;
            // 
            // _listViewRight
            // 
            _listViewRight.BackColor = System.Drawing.SystemColors.ControlLightLight;
            _listViewRight.BorderStyle = BorderStyle.None;
            _listViewRight.Columns.AddRange(new ColumnHeader[] { _columnHeaderRightNumber, _columnHeaderRightAmount });
            _listViewRight.Dock = DockStyle.Fill;
            _listViewRight.ForeColor = System.Drawing.SystemColors.ControlText;
            _listViewRight.FullRowSelect = true;
            _listViewRight.HeaderStyle = ColumnHeaderStyle.None;
            _listViewRight.Location = new System.Drawing.Point(0, 0);
            _listViewRight.Name = "_listViewRight";
            _listViewRight.ShowItemToolTips = true;
            _listViewRight.Size = new System.Drawing.Size(179, 98);
            _listViewRight.TabIndex = 0;
            _listViewRight.UseCompatibleStateImageBehavior = false;
            _listViewRight.View = View.Details;
            _listViewRight.SelectedIndexChanged += _listView_SelectedIndexChanged;
            // 
            // _columnHeaderRightNumber
            // 
            _columnHeaderRightNumber.Width = 49;
            // 
            // _columnHeaderRightAmount
            // 
            _columnHeaderRightAmount.TextAlign = HorizontalAlignment.Right;
            _columnHeaderRightAmount.Width = 130;
            // 
            // _splitterV
            // 
            _splitterV.BackColor = System.Drawing.SystemColors.ControlDark;
            _splitterV.Enabled = false;
            _splitterV.Location = new System.Drawing.Point(179, 0);
            _splitterV.Name = "_splitterV";
            _splitterV.Size = new System.Drawing.Size(2, 98);
            _splitterV.TabIndex = 4;
            _splitterV.TabStop = false;
            // 
            // ControlTAccount
            // 
            Name = "ControlTAccount";
            _panelBottom.ResumeLayout(false);
            _panelLeft.ResumeLayout(false);
            _panelRight.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion //Vom Komponenten-Designer generierter Code
    }
}
