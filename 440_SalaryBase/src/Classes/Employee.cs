using System;

namespace Salary.Base.Classes {
	/// <summary>
	/// Verwaltet die Stammdaten eines Arbeitnehmers.
	/// </summary>
	public class Employee {

		#region Konstruktoren
		/// <summary>
		/// Erstellt einen neuen Mitarbeiter.
		/// </summary>
		public Employee(string number) {
			// Only null is rejected. The number cannot be changed after construction.
			if (number == null) {
				throw new ArgumentNullException("number");
			}
			Number = number;
		}
		#endregion

		#region Eigenschaften
		/// <summary>
		/// Ruft die Personalnummer ab.
		/// </summary>
		public string Number { get; private set; }
		#endregion
	}
}
