using System;
using System.ComponentModel;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using Salary.Base.Classes;

namespace Salary.Base.Controls {
	public partial class ControlWeightings : ControlStandard {
		private readonly C1.Win.C1FlexGrid.Row _rowSum;

		#region Konstruktoren
		/// <summary>
		/// Erstellt ein <see cref="ControlWeightings"/>-Steuerelement.
		/// </summary>
		public ControlWeightings() {
			InitializeComponent();
			// Kopfzeile in ein Feld verschmelzen
			_grid.Rows[0].AllowMerging = true;
			// Fußzeile für Summen vorsehen
			_rowSum = _grid.Rows[_grid.Rows.Count - 1];
			_rowSum.Style = _grid.Styles[C1.Win.C1FlexGrid.CellStyleEnum.GrandTotal];
			_rowSum[0] = "Σ";
			_rowSum.AllowEditing = false;
		}

		/// <summary>
		/// Looked up both by weighting and by grid row.
		/// </summary>
		private readonly Map<Weighting, C1.Win.C1FlexGrid.Row> _rows = new Map<Weighting, C1.Win.C1FlexGrid.Row>();
		#endregion

		#region Ereignishandler
		//! Wird nach Änderung im Gewichtungsraster ausgelöst.
		private void _grid_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e) {
			// The grid shows percent while Weighting stores a fraction, e.g. 25 becomes 0.25.
			decimal factor = (decimal)_grid.GetData(e.Row, e.Col);
			var row = _grid.Rows[e.Row];
			var weighting = _rows[row];
			weighting.Factor = factor / 100m;
		}

		//! Wird vor Übernahme einer Änderung im Gewichtungsraster ausgelöst.
		private void _grid_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e) {
			// Only 0 to 100 percent inclusive is accepted, e.g. 100 gives 1 and passes, 101 gives
			// 1.01 and is rejected.
			decimal factor;
			if (!decimal.TryParse(_grid.Editor.Text, out factor)) {
				e.Cancel = true;
				return;
			}
			factor /= 100m;
			e.Cancel = ((factor < 0) || (factor > 1));
		}

		/// <summary>
		/// Hängt den Gewichtungs-Faktor an eine Zeile im Grid.
		/// </summary>
		/// <param name="sender">Das <see cref="Weighting"/>-Objekt.</param>
		/// <param name="e">Die Ereignisargumente.</param>
		private void Weighting_Changed(object sender, EventArgs e) {
			var weighting = (Weighting)sender;
			var row = _rows[weighting];
			row[1] = weighting.Factor * 100m;
			UpdateSum();
		}
		#endregion

		#region Methoden
		/// <summary>
		/// Fügt einen neue Gewichtung hinzu.
		/// </summary>
		/// <param name="weighting">Die hinzuzufügende Gewichtung.</param>
		public void Add(Weighting weighting) {
			_grid.BeginUpdate();
			// Neue Zeile anlegen
			var row = _grid.Rows.Add();
			// Rows.Add appends below the sum row. Moving the new row up one place keeps the sum
			// row last and the header row first.
			row.Move(row.Index - 1);
			row[1] = weighting.Factor * 100m;
			// Neue Zeile an Gewichtung anhängen
			_rows.Add(weighting, row);
			UpdateSum();
			_grid.EndUpdate();
			// Subscribes only after the row is mapped, because Weighting_Changed looks the row up
			// by weighting.
			SetEvents(weighting, true);
		}

		private void SetEvents(Weighting weighting, bool listen) {
			if (listen) {
				weighting.Changed += new EventHandler(Weighting_Changed);
			} else {
				weighting.Changed -= Weighting_Changed;
			}
		}

		/// <summary>
		/// Aktualisiert die Spaltensumme.
		/// </summary>
		private void UpdateSum() {
			// The sum is shown in percent, e.g. factors 0.3 and 0.5 show as 80.
			_rowSum[1] = _rows.Keys.Sum(w => w.Factor) * 100m;
		}

		/// <summary>
		/// Gibt ungenutzte Ressourcen frei.
		/// </summary>
		/// <param name="disposing"><see langword="true" />, um verwaltete und nicht verwaltete Ressourcen freizugeben, 
		/// <see langword="false" />, um nur nicht verwaltete Ressourcen freizugeben.</param>
		protected override void Dispose(bool disposing) {
			// Unsubscribes so the weightings stop calling into this control once it is disposed.
			foreach (Weighting weighting in _rows.Keys) {
				SetEvents(weighting, false);
			}
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
