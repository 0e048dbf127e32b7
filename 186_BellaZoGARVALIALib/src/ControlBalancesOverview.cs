/*
 * Shows a two-column list of captions and balances, or a not-activated message panel when there is
 * no balance. Set takes each balance as one string and splits it into its two columns.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib.Properties;
using Res = BellaZo.GARVALIA.Lib.Properties.Resources;

namespace BellaZo.GARVALIA.Lib
{
    public class ControlBalancesOverview : ControlStandard
    {
        private System.ComponentModel.IContainer components;
        private Panel _panelListView;
        private ListView _listViewBalance;
        private ColumnHeader _columnHeaderCaption;
        private ColumnHeader _columnHeaderBalance;
        private Panel _panelNotActivated;
        private Label _labelNotActivated;

        public ControlBalancesOverview()
        {
            InitializeComponent();
            // The resource captions replace the designer's column texts.
            _columnHeaderCaption.Text = Res.CaptionCaption;
            _columnHeaderBalance.Text = Res.CaptionBalance;
        }
        /// <summary>
        /// The items are rebuilt on each call; balances must not be null. If accountingUnit is
        /// null, the balance header keeps its text from the previous call.
        /// </summary>
        public void Set(List<string> balances, IAccountingUnit accountingUnit, bool hasAnyBalance)
        {
            _panelNotActivated.Visible = !hasAnyBalance;
            _panelListView.Visible = hasAnyBalance;
            if (accountingUnit != null)
            {
                _columnHeaderBalance.Text = Res.CaptionBalance + " " + accountingUnit.Abbreviation;
            }
            _listViewBalance.Items.Clear();
            foreach (var value in balances)
            {
                // The split stops at the first '#', so "Cash#1#2" gives "Cash" and "1#2". An entry
                // without a '#' yields one part and is skipped.
                string[] parts = value.Split(new[] { '#' }, 2);
                if (parts.Length == 2)
                {
                    ListViewItem lvi = new ListViewItem(parts[0]);
                    lvi.SubItems.Add(parts[1]);
                    _listViewBalance.Items.Add(lvi);
                }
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
        /// Both panels fill the control, and Set makes exactly one of them visible.
        /// </summary>
        private void InitializeComponent()
        {
            _panelListView = new Panel();
            _listViewBalance = new ListView();
            _columnHeaderCaption = new ColumnHeader();
            _columnHeaderBalance = new ColumnHeader();
            _panelNotActivated = new Panel();
            _labelNotActivated = new Label();
            _panelListView.SuspendLayout();
            _panelNotActivated.SuspendLayout();
            SuspendLayout();
            // 
            // _panelListView
            // 
            _panelListView.Controls.Add(_listViewBalance);
            _panelListView.Dock = DockStyle.Fill;
            _panelListView.Location = new System.Drawing.Point(0, 0);
            _panelListView.Name = "_panelListView";
            _panelListView.Size = new System.Drawing.Size(436, 150);
            _panelListView.TabIndex = 0;
            // 
            // _listViewBalance
            // 
            _listViewBalance.Columns.AddRange(new ColumnHeader[] { _columnHeaderCaption, _columnHeaderBalance });
            _listViewBalance.Dock = DockStyle.Fill;
            _listViewBalance.FullRowSelect = true;
            _listViewBalance.GridLines = true;
            _listViewBalance.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            _listViewBalance.Location = new System.Drawing.Point(0, 0);
            _listViewBalance.MultiSelect = false;
            _listViewBalance.Name = "_listViewBalance";
            _listViewBalance.Size = new System.Drawing.Size(436, 150);
            _listViewBalance.TabIndex = 0;
            _listViewBalance.UseCompatibleStateImageBehavior = false;
            _listViewBalance.View = View.Details;
            // 
            // _columnHeaderCaption
            // 
            _columnHeaderCaption.Text = "Bezeichnung";
            _columnHeaderCaption.Width = 298;
            // 
            // _columnHeaderBalance
            // 
            _columnHeaderBalance.Text = "Saldo";
            _columnHeaderBalance.TextAlign = HorizontalAlignment.Right;
            _columnHeaderBalance.Width = 134;
            // 
            // _panelNotActivated
            // 
            _panelNotActivated.Controls.Add(_labelNotActivated);
            _panelNotActivated.Dock = DockStyle.Fill;
            _panelNotActivated.Location = new System.Drawing.Point(0, 0);
            _panelNotActivated.Name = "_panelNotActivated";
            _panelNotActivated.Size = new System.Drawing.Size(436, 150);
            _panelNotActivated.TabIndex = 2;
            // 
            // _labelNotActivated
            // 
            _labelNotActivated.AutoSize = true;
            _labelNotActivated.Location = new System.Drawing.Point(7, 3);
            _labelNotActivated.Name = "_labelNotActivated";
            _labelNotActivated.Size = new System.Drawing.Size(217, 13);
            _labelNotActivated.TabIndex = 1;
            _labelNotActivated.Text = "In diesem Bewertungsschema nicht aktiviert.";
            // 
            // ControlBalancesOverview
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_panelListView);
            Controls.Add(_panelNotActivated);
            Name = "ControlBalancesOverview";
            Size = new System.Drawing.Size(436, 150);
            _panelListView.ResumeLayout(false);
            _panelNotActivated.ResumeLayout(false);
            _panelNotActivated.PerformLayout();
            ResumeLayout(false);
        }
    }
}
