/*
 * A dialog where the user assigns a wage element to each imported code in a grid. The caller adds
 * one row per code with AddCode and sets WageElements, which fills the element column's drop-down
 * with element names. On activation and after each cell edit, UpdateCanAccept allows accepting
 * only when every code row's chosen name resolves to a WageElement. GetAssignedLinks then turns
 * each resolved row into a code-to-element link.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using C1.Win.C1FlexGrid;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.ImportDatevWage
{
    public class FormDialogAssignWageElementCodes : FormDialog
    {
        /// <summary>
        /// Serves both the drop-down's names and the name-to-element lookup in GetElement; the
        /// WageElements setter refreshes the drop-down.
        /// </summary>
        IEnumerable<WageElement> _wageElements;
		private IContainer components = null;
		private C1FlexGrid _grid;
		private Label label1;

        public FormDialogAssignWageElementCodes()
        {
            InitializeComponent();
        }

        public IEnumerable<WageElement> WageElements
        {
            get { return _wageElements; }
            set
            {
                _wageElements = value;
                UpdateWageElementEditor();
            }
        }

		protected override void OnActivated(System.EventArgs e)
		{
            //autosize columns
            _grid.AutoSizeCols();
            UpdateCanAccept();
		}

        protected override void UpdateCanAccept()
        {
            //check if a wage element has been selected for each code
            if (ContentRows().Any(r => !HasElement(r)))
            {
                // Any row without a resolvable element blocks acceptance; an empty grid has no
                // such row, so it can be accepted.
                CanNotAccept(Properties.Resources.StatusAssignmentWageCodesNotComplete);
                return;
            }

            CanAccept();
        }

        void Grid_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
			_grid.AutoSizeCol(e.Col);
            UpdateCanAccept();
        }

        public void AddCode(string code, string comment)
        {
            // The middle cell starts null, so each new row blocks acceptance until an element is
            // picked.
            _grid.AddItem(new string[] {code, null, comment});
        }

        public IEnumerable<WageCodeWageElementLink> GetAssignedLinks()
        {
            // Rows with a blank or unknown name are skipped; each kept row pairs its element with
            // its code.
            return from row in ContentRows()
                   where GetElement(row) != null
                   select new WageCodeWageElementLink(GetElement(row), GetCode(row));
        }

        IEnumerable<Row> ContentRows()
        {
			// Fixed header rows (one, per InitializeComponent) are skipped so only rows added by
			// AddCode count.
			return _grid.Rows.Cast<Row>().Skip(_grid.Rows.Fixed);
        }

        static string GetCode(Row row)
        {
            return row["ColumnCode"] as string;
        }

        WageElement GetElement(Row row)
        {
            string name = (string)row["ColumnWageElement"];
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // Matches names exactly; if two elements share a name, the first wins, and the
            // drop-down lists that name once.
            return _wageElements.FirstOrDefault(e => e.Name == name);
        }

        bool HasElement(Row row)
        {
            return GetElement(row) != null;
        }

        static string ToComboList(IEnumerable<WageElement> wageElements)
        {
            if (wageElements == null || !wageElements.Any())
            {
                // With no elements, the column offers no choices.
                return string.Empty;
            }

            return (from e in wageElements
                    select e.Name).Distinct().OrderBy(n => n).Concat("|");
        }

        void UpdateWageElementEditor()
        {
            _grid.Cols["ColumnWageElement"].ComboList = ToComboList(_wageElements);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDialogAssignWageElementCodes));
			this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.label1 = new System.Windows.Forms.Label();
			this._panelContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
			this.SuspendLayout();
			// 
			// _panelButtons
			// 
			this._panelButtons.Location = new System.Drawing.Point(0, 310);
			this._panelButtons.Size = new System.Drawing.Size(474, 40);
			// 
			// _panelContent
			// 
			this._panelContent.Controls.Add(this._grid);
			this._panelContent.Controls.Add(this.label1);
			this._panelContent.Size = new System.Drawing.Size(474, 310);
			// 
			// _grid
			// 
			this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
			this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grid.ExtendLastCol = true;
			this._grid.Location = new System.Drawing.Point(8, 62);
			this._grid.Name = "_grid";
			this._grid.Rows.Count = 1;
			this._grid.Rows.DefaultSize = 17;
			this._grid.Size = new System.Drawing.Size(458, 240);
			this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
			this._grid.TabIndex = 0;
			this._grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_AfterEdit);
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(458, 46);
			this.label1.TabIndex = 1;
			this.label1.Text = "Es wurden Datev-Codes gefunden, zu denen noch keine Lohnbetandteile zugeordnet si" +
    "nd.\r\nDer Import kann nur durchgeführt werden, wenn alle Datev-Codes zugeordnet s" +
    "ind.";
			// 
			// FormDialogAssignWageElementCodes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CanAcceptDialog = true;
			this.ClientSize = new System.Drawing.Size(474, 372);
			this.Name = "FormDialogAssignWageElementCodes";
			this.Text = "Datev-Lohncodes festlegen";
			this._panelContent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
			this.ResumeLayout(false);

		}
    }
}
