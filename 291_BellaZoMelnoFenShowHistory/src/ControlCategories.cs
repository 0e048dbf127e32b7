/*
 * Shows a checkable grid of categories with their descriptions and tells listeners when the checks
 * change. Rows are appended through Add and start unchecked. Every loop skips the grid's fixed
 * header rows and works only on the data rows after them. Callers read the checked set with
 * GetCategories, set it from a list with Select, and lock single categories with SetEnabled. The
 * context menu checks or clears all rows at once and then raises CheckedChangend, as user clicks
 * on a checkbox do through the grid's CellChecked event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.ShowHistory
{
    public class ControlCategories : UserControl
    {
        private const string _COL_CATEGORY = "Category";
        private const string _COL_DESCRIPTION = "Description";
        private const string _COL_INCLUDE = "Include";

        private System.ComponentModel.IContainer components;
        private C1.Win.C1FlexGrid.C1FlexGrid _grid;
        private ContextMenuStrip _contextMenuStrip;
        private ToolStripMenuItem _toolStripMenuItemSelectAll;
        private ToolStripMenuItem _toolStripMenuItemUnselectAll;

        public event EventHandler CheckedChangend;

        public ControlCategories()
        {
            InitializeComponent();
            // User clicks on checkbox cells are passed on as CheckedChangend; Select and Add
            // change cells without this class raising the event itself.
            _grid.CellChecked += (e, f) => OnCheckedChanged();
        }

        private void ToolStripMenuItemSelectAll_Click(object sender, EventArgs e)
        {
            SetCheckedState(true);
        }

        private void ToolStripMenuItemUnselectAll_Click(object sender, EventArgs e)
        {
            SetCheckedState(false);
        }

        /// <summary>
        /// Checks exactly the rows whose category is in the list and unchecks all others, so an
        /// empty list clears every row.
        /// </summary>
        public void Select(List<string> categories)
        {
            foreach (C1.Win.C1FlexGrid.Row row in _grid.Rows)
            {
                if (row.Index >= _grid.Rows.Fixed)
                {
                    string category = row[_COL_CATEGORY] as string;
                    row[_COL_INCLUDE] = categories.Contains(category);
                }
            }
        }

        internal void Add(string category, string description)
        {
            // New rows go to the end, after the fixed header rows, and stay out of
            // GetCategories(false) until they are checked.
            C1.Win.C1FlexGrid.Row row = _grid.Rows.Add();

            row[_COL_CATEGORY] = category;
            row[_COL_DESCRIPTION] = description;
            row[_COL_INCLUDE] = false;
            UpdateContextMenu();
        }

        private void OnCheckedChanged()
        {
            CheckedChangend?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// With includeAll true, every category is returned in grid order; otherwise only rows
        /// whose Include cell holds boolean true, so a null or non-bool cell counts as unchecked.
        /// </summary>
        internal List<string> GetCategories(bool includeAll)
        {
            List<string> result = new List<string>();

            foreach (C1.Win.C1FlexGrid.Row row in _grid.Rows)
            {
                if (row.Index >= _grid.Rows.Fixed)
                {
                    if (!includeAll)
                    {
                        if (!true.Equals(row[_COL_INCLUDE]))
                        {
                            continue;
                        }
                    }
                    result.Add(row[_COL_CATEGORY] as string);
                }
            }
            return result;
        }

        /// <summary>
        /// Matches rows by value equality on the category. Disabling also unchecks the row and
        /// gives it the frozen style so it cannot be edited back on. Enabling restores the normal
        /// style but leaves the row unchecked.
        /// </summary>
        internal void SetEnabled(string category, bool enabled)
        {
            foreach (C1.Win.C1FlexGrid.Row row in _grid.Rows)
            {
                if (row.Index >= _grid.Rows.Fixed)
                {
                    if (category.Equals(row[_COL_CATEGORY]))
                    {
                        row.AllowEditing = enabled;
                        if (!enabled)
                        {
                            row[_COL_INCLUDE] = false;
                            row.Style = _grid.Styles.Frozen;
                        }
                        else
                        {
                            row.Style = _grid.Styles.Normal;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets every data row and then raises the change event once, not once per row.
        /// </summary>
        private void SetCheckedState(bool selected)
        {
            foreach (C1.Win.C1FlexGrid.Row row in _grid.Rows)
            {
                if (row.Index >= _grid.Rows.Fixed)
                {
                    row[_COL_INCLUDE] = selected;
                }
            }
            OnCheckedChanged();
        }

        private void UpdateContextMenu()
        {
            // The menu items stay disabled until a data row exists: with one fixed row and two
            // added rows, Count is 3 and Fixed is 1, so both items are enabled.
            _toolStripMenuItemSelectAll.Enabled = _grid.Rows.Count > _grid.Rows.Fixed;
            _toolStripMenuItemUnselectAll.Enabled = _grid.Rows.Count > _grid.Rows.Fixed;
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlCategories));
            this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._toolStripMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemUnselectAll = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            this._contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _grid
            // 
            this._grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
            this._grid.ContextMenuStrip = this._contextMenuStrip;
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.ExtendLastCol = true;
            this._grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.Rows.Count = 1;
            this._grid.Rows.DefaultSize = 17;
            this._grid.Size = new System.Drawing.Size(465, 200);
            this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
            this._grid.TabIndex = 0;
            // 
            // _contextMenuStrip
            // 
            this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripMenuItemSelectAll,
            this._toolStripMenuItemUnselectAll});
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.Size = new System.Drawing.Size(154, 48);
            // 
            // _toolStripMenuItemSelectAll
            // 
            this._toolStripMenuItemSelectAll.Enabled = false;
            this._toolStripMenuItemSelectAll.Name = "_toolStripMenuItemSelectAll";
            this._toolStripMenuItemSelectAll.Size = new System.Drawing.Size(153, 22);
            this._toolStripMenuItemSelectAll.Text = "Alle auswählen";
            this._toolStripMenuItemSelectAll.Click += new System.EventHandler(this.ToolStripMenuItemSelectAll_Click);
            // 
            // _toolStripMenuItemUnselectAll
            // 
            this._toolStripMenuItemUnselectAll.Enabled = false;
            this._toolStripMenuItemUnselectAll.Name = "_toolStripMenuItemUnselectAll";
            this._toolStripMenuItemUnselectAll.Size = new System.Drawing.Size(153, 22);
            this._toolStripMenuItemUnselectAll.Text = "Alle abwählen";
            this._toolStripMenuItemUnselectAll.Click += new System.EventHandler(this.ToolStripMenuItemUnselectAll_Click);
            // 
            // ControlCategories
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._grid);
            this.Name = "ControlCategories";
            this.Size = new System.Drawing.Size(465, 200);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
            this._contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
