using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.EditBalanceDates
{
    public class ListViewBalanceDate : ControlStandard
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ListView _listView;
        private IMandatoryClient _client;


        public ListViewBalanceDate()
        {
            InitializeComponent();
        }


        public IMandatoryClient Client
        {
            get { return _client; }
            set
            {
                _client = value;
                _listView.Items.Clear();
                if (_client != null)
                {
                    _listView.BeginUpdate();

                    foreach (BalanceDate g in _client.GetAvailableBalanceDates().OrderBy(b => b.Date))
                    {
                        _listView.Items.Add(g.ToString()).Tag = g;
                    }

                    _listView.EndUpdate();
                }
            }
        }


        public int Count
        {
            get { return _listView.Items.Count; }
        }


        public BalanceDate Selected
        {
            get
            {
                if (_listView.SelectedItems.Count == 1)
                    return (_listView.SelectedItems[0].Tag as BalanceDate);
                return null;
            }
            set
            {
                if (value == null)
                {
                    foreach (ListViewItem item in _listView.SelectedItems)
                        item.Selected = false;
                }
                else
                {
                    bool found = false;
                    foreach (ListViewItem item in _listView.Items)
                    {
                        bool selected = ((object)value == item.Tag);
                        item.Selected = selected;
                        item.Focused = selected;
                        found |= selected;
                    }

                    if (!found)
                        throw new ArgumentException("Dieser Bilanzstichtag ist nicht in der Liste enthalten.");
                }
            }
        }


        public int SelectedIndex
        {
            get
            {
                if (_listView.SelectedIndices.Count == 0)
                    return -1;
                return _listView.SelectedIndices[0];
            }
            set
            {
                ListView.ListViewItemCollection items = _listView.Items;
                if ((value < -1) || (items.Count <= value))
                    throw new ArgumentOutOfRangeException();

                foreach (ListViewItem item in items)
                {
                    item.Selected = (item.Index == value);
                    item.Focused = item.Selected;
                }
            }
        }

        public new void Update()
        {
            Client = _client;
        }


        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChanged();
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
            _listView = new System.Windows.Forms.ListView();
            SuspendLayout();
            // 
            // _listView
            // 
            _listView.Dock = System.Windows.Forms.DockStyle.Fill;
            _listView.HideSelection = false;
            _listView.Location = new System.Drawing.Point(0, 0);
            _listView.MultiSelect = false;
            _listView.Name = "_listView";
            _listView.Size = new System.Drawing.Size(150, 150);
            _listView.TabIndex = 0;
            _listView.UseCompatibleStateImageBehavior = false;
            _listView.View = System.Windows.Forms.View.List;
            _listView.SelectedIndexChanged += new System.EventHandler(listView_SelectedIndexChanged);
            // 
            // ListViewBalanceDate
            // 
            Controls.Add(_listView);
            Name = "ListViewBalanceDate";
            ResumeLayout(false);
        }

        #endregion


    }
}
