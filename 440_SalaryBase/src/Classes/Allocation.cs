using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace Salary.Base.Classes {
	/// <summary>
	/// <para>Beschreibt eine Sachkontierung, bei der ein einzelner Konto/Kostenträger-Kombination mit einer Lohnart und einer Gewichtung verknüpft ist.</para>
	/// <para>Ein Konto wird dabei über eine Gruppe von Unterkonten zugewiesen. <see cref="AccountGroup">Weitere Informationen...</see></para>
	/// </summary>
	public class Allocation {

		private AccountGroup _credit;
		private AccountGroup _debit;

		#region Ereignisse
		/// <summary>
		/// Tritt auf, wenn sich die Gruppe im Soll oder Haben ändert.
		/// </summary>
		public event AllocationGroupEventHandler GroupChanged;

		#endregion

		#region Konstruktoren
		/// <summary>
		/// Erstellt eine neue Sachkontierung.
		/// </summary>
		public Allocation(IMandatoryClient client, WageElement element, Weighting weighting) {
			if (client == null) {
				throw new ArgumentNullException("client");
			}
			if (element == null) {
				throw new ArgumentNullException("element");
			}
			if (weighting == null) {
				throw new ArgumentNullException("weighting");
			}
			Client = client;
			Element = element;
			Weighting = weighting;
		}

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Ruft den Mandanten ab, für den diese Sachkontierung gilt.
		/// </summary>
		public IMandatoryClient Client { get; private set; }

		/// <summary>
		/// Ruft die Personalkontengruppe im Haben ab bzw. legt sie fest.
		/// </summary>
		public AccountGroup Credit {
			get { return _credit; }
			set {
				// A group must belong to the same client as this allocation. Null is accepted and
				// removes the group.
				if ((value != null) && (value.Client != Client)) {
					throw new ArgumentException("Der Mandant stimmt nicht mit dem eingestellten Mandanten überein");
				}
				// On a swap the handler moves from the old group to the new one, so only changes
				// in the current group are forwarded. Setting the same group again raises nothing.
				if (value != _credit) {
					if (_credit != null) {
						_credit.Changed -= Credit_Changed;
					}
					_credit = value;
					if (_credit != null) {
						_credit.Changed += Credit_Changed;
					}
					OnGroupChanged(AccountingSide.Credit);
				}
			}
		}

		/// <summary>
		/// Ruft die Personalkontengruppe im Soll ab bzw. legt sie fest.
		/// </summary>
		public AccountGroup Debit {
			get { return _debit; }
			set {
				if ((value != null) && (value.Client != Client)) {
					throw new ArgumentException("Der Mandant stimmt nicht mit dem eingestellten Mandanten überein");
				}
				if (value != _debit) {
					if (_debit != null) {
						_debit.Changed -= Debit_Changed;
					}
					_debit = value;
					if (_debit != null) {
						_debit.Changed += Debit_Changed;
					}
					OnGroupChanged(AccountingSide.Debit);
				}
			}
		}

		/// <summary>
		/// Ruft die mit dieser Kontierung verknüpfte Lohnart ab.
		/// </summary>
		public WageElement Element { get; private set; }

		/// <summary>
		/// Ruft die mit dieser Sachkontierung verknüpfte Gewichtung ab.
		/// </summary>
		public Weighting Weighting { get; private set; }
		#endregion

		#region Ereignishandler

		/// <summary>
		/// Löst das <see cref="GroupChanged"/>-Ereignis aus.
		/// </summary>
		/// <param name="side">Gibt die betroffene Kontierungsseite an.</param>
		private void OnGroupChanged(AccountingSide side) {
			if (GroupChanged != null) {
				GroupChanged(this, new AllocationGroupEventArgs(this, side));
			}
		}

		/// <summary>
		/// Meldet eine Änderung der Personalkontengruppe im Haben.
		/// </summary>
		private void Credit_Changed(object sender, EventArgs e) { OnGroupChanged(AccountingSide.Credit); }

		/// <summary>
		/// Meldet eine Änderung der Personalkontengruppe im Soll.
		/// </summary>
		private void Debit_Changed(object sender, EventArgs e) { OnGroupChanged(AccountingSide.Debit); }
		#endregion

		#region Methoden
		/// <summary>
		/// Gibt an, ob diese Sachkontierung gleich einer anderen ist.
		/// </summary>
		public bool Equals(Allocation other) {
			// Debit must be null on both sides or set on both, and the same holds for Credit.
			// Groups that are set are then compared with AccountGroup.Equals.
			if ((Client == other.Client) && 
				(Element == other.Element) && 
				(Weighting.Equals(other.Weighting)) && 
				(Debit == null == (other.Debit == null)) &&
				( Credit == null == (other.Credit == null))) {
				if (((Debit == null) || Debit.Equals(other.Debit))) {
					if ((Credit == null) || Credit.Equals(other.Credit)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Erstellt eine Kopie der Sachkontierung.
		/// </summary>
		public Allocation Clone(Weighting weighting) {
			if (weighting == null) {
				throw new ArgumentNullException("weighting");
			}
			// The copy keeps client and element but takes the given weighting. Each group is
			// cloned, so the copy shares no group with this allocation.
			var clone = new Allocation(Client, Element, weighting);
			if (this.Debit != null) {
				// The fields are assigned directly, so no GroupChanged is raised while the copy is
				// built.
				clone._debit = this.Debit.Clone();
				clone._debit.Changed += clone.Debit_Changed;
			}
			if (this.Credit != null) {
				clone._credit = this.Credit.Clone();
				clone._credit.Changed += clone.Credit_Changed;
			}
			return clone;
		}

		/// <summary>
		/// Ruft die Personalkontengruppe im angegebenen Soll/Haben ab.
		/// </summary>
		public AccountGroup GetGroup(AccountingSide side) {
			// Any AccountingSide value other than Debit or Credit is rejected.
			if ((side != AccountingSide.Debit) && (side != AccountingSide.Credit)) {
				throw new ArgumentException("Nur Soll oder Haben erlaubt", "side");
			}
			return side == AccountingSide.Credit ? Credit : Debit;
		}

		/// <summary>
		/// Gibt an, ob die Kontierungsgruppen alle erforderlichen Konten aufweisen.
		/// </summary>
		public bool IsComplete() {
			// Both sides need a group, and each group must be complete on its own.
			return (Client != null) && (Debit != null) && (Credit != null) && Debit.IsComplete() && Credit.IsComplete();
		}
		#endregion
	}
}
