/*
 * Shows a grid of internal accounts where each row has a check box, a weighting, a derived
 * percentage, a number and a name, with the account object stored in the row's UserData. Callers
 * fill the grid with AddAccounts, then read selections and weightings or set them per account.
 * When the user edits a cell, the check box and the weighting are kept in step: a checked row has
 * a non-zero weighting and an unchecked row has none. After every edit or SetWeighting call,
 * percentages are recomputed from the weightings of the checked rows and the Changed notification
 * is raised for user edits.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Payroll.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib
{
	public class ControlProjectWeighting : ControlStandard
	{
		#region Constants
		  
		/// <summary>
		/// Keys by which grid columns are looked up in _grid.Cols and in row indexers.
		/// </summary>
		private const string _COL_CHECK      = "ColumnCheck";
		private const string _COL_WEIGHTING  = "ColumnWeighting";
        private const string _COL_PERCENTAGE = "ColumnPercentage";
		private const string _COL_NUMBER     = "ColumnNumber";
		private const string _COL_NAME       = "ColumnName";
		  
		#endregion
		  
		#region Constructors
		  
		public ControlProjectWeighting()
		{
			InitializeComponent();
			// AfterEdit is wired in InitializeComponent, but StartEdit is wired here, so the
			// weighting is captured before each edit begins.
			_grid.StartEdit += _grid_StartEdit;
		}

		/// <summary>
		/// Weighting captured when an edit starts, restored by _grid_AfterEdit if the user enters
		/// 0.
		/// </summary>
		private decimal? _weightingBeforeEdit;
		  
		#endregion
		  
		#region Properties
		  
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue("Gewichtung")]
		public string CaptionWeighting
		{
			get => _grid.Cols[_COL_WEIGHTING].Caption;
			set => _grid.Cols[_COL_WEIGHTING].Caption = value;
		}
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue(true)]
		public bool VisiblePercentage
		{
			get => _grid.Cols[_COL_PERCENTAGE].Visible;
			set
			{
				if (value != VisiblePercentage)
				{
					_grid.Cols[_COL_PERCENTAGE].Visible = value;
					_grid.ExtendLastCol = value;
					// Percentages are only maintained while the column is visible, so they are
					// recomputed when it is shown again.
					UpdatePercentages();
				}
			}
		}
		  
		#endregion
		  
		#region Methods
		  
		public override void BeginUpdate()
		{
			_grid.BeginUpdate();
		}

		public override void EndUpdate()
		{
			_grid.EndUpdate();
		}
		  
		private void _grid_StartEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			_weightingBeforeEdit = GetWeighting(_grid.Rows[e.Row]);
		}

		private void _grid_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			var row                  = _grid.Rows[e.Row];
			var weighting            = GetWeighting(row);
			var isChecked            = IsChecked (row);
			if (e.Col == _grid.Cols[_COL_WEIGHTING].Index)
			{
				// A null weighting does not equal 0 here, so clearing the cell falls through and
				// unchecks the row.
				if (weighting == 0)
				{
					row[_COL_WEIGHTING] = _weightingBeforeEdit;
				}
				else if (isChecked != weighting.HasValue)
				{
					row[_COL_CHECK] = weighting.HasValue;
				}
			}
			else
			{
				// Any other edited column, such as the check box, drives the weighting: checking
				// sets it to 1, unchecking clears it.
				var newWeighting = isChecked ? (decimal?)1 : null;
				if (weighting != newWeighting)
				{
					row[_COL_WEIGHTING] = newWeighting;
				}
			}
			UpdatePercentages();
			OnChanged();
		}
		#region Common
		  
		public void AddAccounts(IEnumerable<IInternalAccount> accounts)
		{
			foreach (var account in accounts)
			{
				AddRowForAccount(account);
			}
			_grid.AutoSizeCols();
			OnChanged();
		}
		public void Clear()
		{
			// Removes all content rows but keeps the fixed header rows.
			_grid.Rows.Count = _grid.Rows.Fixed;
		}
		public IEnumerable<IInternalAccount> GetSelectedAccounts()
		{
			// ToList returns a snapshot that is not affected by later grid changes.
			return ContentRows().Where(IsChecked).Select(RowAccount).ToList();
		}
		public decimal? GetWeighting(IInternalAccount account)
		{
			var row = FindRow(account);
			if (row == null)
			{
				return null;
			}
			return GetWeighting(row);
		}
		public void SetWeighting(IInternalAccount account, decimal weighting)
		{
			// Same rule as user edits, which revert a weighting of 0.
			if (weighting == 0)
			{
				throw new System.ArgumentOutOfRangeException(nameof(weighting), "0 ist als Gewichtung unzulässig");
			}
			var row                  = FindRow(account);
			row[_COL_WEIGHTING] = weighting;
			row[_COL_CHECK]     = true    ;
			UpdatePercentages();
		}
		  
		#endregion
		  
		#region Internal
		  
		private void AddRowForAccount(IInternalAccount account)
		{
			var row                  = _grid.Rows.Add();
			row.UserData             = account;
			row[_COL_NUMBER]         = account .Number ;
			row[_COL_NAME  ]         = account .Name   ;
		}
		private IEnumerable<C1.Win.C1FlexGrid.Row> ContentRows()
		{
			return _grid.Rows.Cast<C1.Win.C1FlexGrid.Row>().Skip(_grid.Rows.Fixed);
		}
		private C1.Win.C1FlexGrid.Row FindRow(IInternalAccount account)
		{
			// UserData holds the account as object, so the match is by reference, not by value
			// equality.
			return ContentRows().FirstOrDefault(r => r.UserData==account);
		}
		private static decimal? GetWeighting(C1.Win.C1FlexGrid.Row row)
		{
			// Unboxes the cell value, which is either a boxed decimal or null.
			return (decimal?)row[_COL_WEIGHTING];
		}
		private static bool IsChecked(C1.Win.C1FlexGrid.Row row)
		{
			// A cell that was never set counts as unchecked.
			return (bool?)row[_COL_CHECK] ?? false;
		}
		private static IInternalAccount RowAccount(C1.Win.C1FlexGrid.Row row)
		{
			return (IInternalAccount)row.UserData;
		}
		/// <summary>
		/// Null means absent: null plus 2 gives 2, and the result is null only when both are null.
		/// </summary>
		private static decimal? Sum(decimal? d1, decimal? d2)
		{
			if (d1==null && d2==null)
			{
				return null;
			}
			else if (d1==null)
			{
				return d2;
			}
			else if (d2==null)
			{
				return d1;
			}
			else
			{
				return d1.Value + d2.Value;
			}
		}
		private decimal? TotalWeight()
		{
			// With no checked rows the total stays null, and every row gets a null percentage.
			if (!GetSelectedAccounts().Any())
			{
				return null;
			}
			return GetSelectedAccounts().Select(GetWeighting).Aggregate(Sum);
		}
		private static void UpdatePercentage(C1.Win.C1FlexGrid.Row row, decimal? totalWeight)
		{
			if (IsChecked(row))
			{
				var weighting = GetWeighting(row).Value;
				// Example: checked weightings 1 and 3 give a total of 4, so the rows show 25 and
				// 75.
				row[_COL_PERCENTAGE] = weighting*100 / totalWeight.Value;
			}
			else
			{
				row[_COL_PERCENTAGE] = null;
			}
		}
		private void UpdatePercentages()
		{
			if (VisiblePercentage)
			{
				var totalWeight = TotalWeight();
				foreach (var row in ContentRows())
				{
					UpdatePercentage(row, totalWeight);
				}
			}
		}
          
		#endregion
          
		#endregion
          
		#region Component Designer generated code
          
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlProjectWeighting));
            this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            this.SuspendLayout();
            // 
            // _grid
            // 
            this._grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.ExtendLastCol = true;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.Rows.Count = 1;
            this._grid.Rows.DefaultSize = 17;
            this._grid.Size = new System.Drawing.Size(377, 287);
            this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
            this._grid.TabIndex = 1;
            this._grid.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
            this._grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this._grid_AfterEdit);
            // 
            // ControlProjectWeighting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._grid);
            this.Name = "ControlProjectWeighting";
            this.Size = new System.Drawing.Size(377, 287);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
		private C1.Win.C1FlexGrid.C1FlexGrid _grid;
          
		#endregion
          
	}
          
}
