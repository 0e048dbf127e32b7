using System;
using BellaZo.Base.Lib;

namespace Salary.Base.Classes {
	/// <summary>
	/// Enthält die Argumente des <see cref="Allocation.GroupChanged"/>-Ereignisses.
	/// </summary>
	public class AllocationGroupEventArgs: EventArgs {
		/// <summary>
		/// Erstellt ein neues <see cref="AllocationGroupEventArgs"/>-Objekt.
		/// </summary>
		/// <param name="allocation">Die Sachkontierung.</param>
		/// <param name="side">Die Kontierungsseite</param>
		/// <exception cref="ArgumentNullException"><paramref name="allocation"/> ist <see langword="null" />.</exception>
		/// <exception cref="ArgumentException"><paramref name="side"/> muss entweder <see cref="AccountingSide.Debit"/>
		/// oder <see cref="AccountingSide.Credit"/> sein.</exception>
		public AllocationGroupEventArgs(Allocation allocation, AccountingSide side) {
			if (allocation == null) {
				throw new ArgumentNullException("allocation");
			}
			// Only Debit or Credit are allowed, so that Group always resolves through
			// Allocation.GetGroup.
			if ((side != AccountingSide.Debit) && (side != AccountingSide.Credit)) {
				throw new ArgumentException("Nur Soll oder Haben erlaubt", "side");
			}
			Allocation = allocation;
			Side = side;
		}

		/// <summary>
		/// Ruft die Sachkontierung ab.
		/// </summary>
		public Allocation Allocation { get; private set; }

		/// <summary>
		/// Ruft die Personalkontengruppe ab.
		/// </summary>
		public AccountGroup Group { get { return Allocation.GetGroup(Side); } }

		/// <summary>
		/// Ruft die Kontierungsseite ab.
		/// </summary>
		public AccountingSide Side { get; private set; }
	}
}
