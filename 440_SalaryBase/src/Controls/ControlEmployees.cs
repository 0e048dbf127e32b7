using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using Salary.Base.Classes;

namespace Salary.Base.Controls {
	public partial class ControlEmployees : ControlStandard {
		#region Ereignisse

		/// <summary>
		/// Ereignis, das beim Wechsel der Auswahl auftritt.
		/// </summary>
		public event EventHandler SelectedChanged;

		#endregion

		#region Konstruktoren
		/// <summary>
		/// Erstellt ein <see cref="ControlEmployees"/>-Steuerelement.
		/// </summary>
		public ControlEmployees() {
			// The designer wires the combo box's Changed and SelectedChanged events to the
			// handlers below, so both are forwarded from here on.
			InitializeComponent();
		}
		#endregion

		#region Eigenschaften

		/// <summary>
		/// Ruft den ausgewählte Mitarbeiter ab bzw. legt ihn fest.
		/// </summary>
		public Employee Selected {
			// Returns null when nothing is selected or the selected value is not an Employee.
			get { return _comboBoxEmployee.Selected as Employee; }
			set { _comboBoxEmployee.Selected = value; }
		}
		#endregion

		#region Ereignishandler
		/// <summary>
		/// Löst das <see cref="SelectedChanged"/>-Ereignis aus.
		/// </summary>
		private void OnSelectedChanged() {
			// The null check avoids a NullReferenceException when no one has subscribed.
			if (SelectedChanged != null) {
				SelectedChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Löst das <see cref="BellaZo.MelnoFen.Lib.ControlStandard.Changed"/>-Ereignis aus.
		/// </summary>
		private void _comboBoxEmployee_Changed(object sender, EventArgs e) { OnChanged(); }

		/// <summary>
		/// Löst das <see cref="SelectedChanged"/>-Ereignis aus.
		/// </summary>
		private void _comboBoxEmployee_SelectedChanged(object sender, EventArgs e) { OnSelectedChanged(); }
		#endregion

		#region Methoden
		/// <summary>
		/// Fügt einen weiteren Mitarbeiter hinzu.
		/// </summary>
		/// <param name="employee">Der hinzuzufügende Mitarbeiter.</param>
		public void Add(Employee employee) {
			if (employee == null) {
				throw new ArgumentNullException("employee");
			}
			// Null is rejected because the personnel number is the only display column, matching
			// the single "Personalnummer" caption.
			_comboBoxEmployee.Add(employee, new string[] { employee.Number });
		}

		/// <summary>
		/// Ruft alle Mitarbeiter ab
		/// </summary>
		public IEnumerable<Employee> GetEmployees() {
			return _comboBoxEmployee.GetValues<Employee>();
		}
		#endregion
	}
}
