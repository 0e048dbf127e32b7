using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.EditBalanceDates
{
    public class ControlBalanceDates : ControlStandard
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ListViewBalanceDate _listViewBalanceDate;
        
        private ContextMenuStrip _contextMenuStrip;
        private ToolStripMenuItem _toolStripMenuItemRemove;


        public event EventHandler<TypedEventArgs<BalanceDate>> Delete;


        public ControlBalanceDates()
        {
            InitializeComponent();
        }


        public IMandatoryClient Client
        {
            get { return _listViewBalanceDate.Client; }
            set { _listViewBalanceDate.Client = value; }
        }


        public Control Control
        {
            get { return this; }
        }


        void OnDelete(TypedEventArgs<BalanceDate> args)
        {
            if (Delete != null)
                Delete(this, args);
        }


        void _listViewBalanceDate_Changed(object sender, EventArgs e)
        {
            _toolStripMenuItemRemove.Enabled = (_listViewBalanceDate.Selected != null);
        }


        void _toolStripMenuItemRemove_Click(object sender, EventArgs e)
        {
            BalanceDate b = _listViewBalanceDate.Selected;
            OnDelete(new TypedEventArgs<BalanceDate>(b));         
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            _toolStripMenuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            _listViewBalanceDate = new ListViewBalanceDate();
            this._contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contextMenuStrip
            // 
            this._contextMenuStrip.Items.AddRange(new ToolStripItem[] { this._toolStripMenuItemRemove });
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.Size = new System.Drawing.Size(158, 48);
            // 
            // _toolStripMenuItemRemove
            // 
            this._toolStripMenuItemRemove.Enabled = false;
            this._toolStripMenuItemRemove.Name = "_toolStripMenuItemRemove";
            this._toolStripMenuItemRemove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this._toolStripMenuItemRemove.Size = new System.Drawing.Size(157, 22);
            this._toolStripMenuItemRemove.Text = "Bilanzstichtag löschen...";
            this._toolStripMenuItemRemove.Click += new System.EventHandler(this._toolStripMenuItemRemove_Click);
            // 
            // _listViewBalanceDate
            // 
            this._listViewBalanceDate.Client = null;
            this._listViewBalanceDate.ContextMain = null;
            this._listViewBalanceDate.ContextMenuStrip = this._contextMenuStrip;
            this._listViewBalanceDate.DefaultContextMenuStrip = null;
            this._listViewBalanceDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listViewBalanceDate.Location = new System.Drawing.Point(0, 0);
            this._listViewBalanceDate.Name = "_listViewBalanceDate";
            this._listViewBalanceDate.Selected = null;
            this._listViewBalanceDate.SelectedIndex = -1;
            this._listViewBalanceDate.Size = new System.Drawing.Size(200, 200);
            this._listViewBalanceDate.TabIndex = 0;
            this._listViewBalanceDate.Changed += new System.EventHandler(this._listViewBalanceDate_Changed);
            // 
            // ControlBalanceDates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._listViewBalanceDate);
            this.Name = "ControlBalanceDates";
            this.Size = new System.Drawing.Size(200, 200);
            this._contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
