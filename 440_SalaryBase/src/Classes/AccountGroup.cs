using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace Salary.Base.Classes {
	/// <summary>
	/// Fasst eine Kontoart der Hauptkontenstufe zusammen mit den zugehörigen Unterkonten aller Unterkontenstufen. 
	/// Kann jede Kontenart nur höchstens einmal enthalten, aber auch null-Objekte, um "unterm Strich" ein Konto abzuleiten.
	/// </summary>
	/// <remarks>Diese Klasse soll ermöglichen, aus einer Hauptkontenart und beliebig vielen Nebenkontenarten ein Konto abzuleiten</remarks>
	public class AccountGroup : IEquatable<AccountGroup> {
		#region Ereignisse
		/// <summary>
		/// Tritt auf, wenn sich die Kontoart der Hauptkontenstufe oder eines der Unterkonten ändert.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Tritt auf, wenn sich eine der zugeordneten Unterkonten ändert.
		/// </summary>
		public event EventHandler<TypedEventArgs<IAccountType>> ChangedAccount;

		/// <summary>
		/// Tritt auf, wenn sich die Kontoart der Hauptkontenstufe ändert.
		/// </summary>
		public event EventHandler ChangedMainType;
		#endregion

		#region Konstruktoren
		/// <summary>
		/// Erstellt ein neues <see cref="AccountGroup"/>-Objekt.
		/// </summary>
		public AccountGroup(IMandatoryClient client) {
			if (client == null) {
				throw new ArgumentNullException("client");
			}
			Client = client;
		}

		/// <summary>
		/// Konstruiert aus der Kontoart des Kontenplans und den dazugehörigen Hauptkonten eine <see cref="AccountGroup"/>-Gruppe.
		/// </summary>
		public static AccountGroup CreateGroupForAccount(IMainAccount mainAccount) {
			if (mainAccount == null) {
				throw new ArgumentNullException("mainAccount");
			}
			var group = new AccountGroup(mainAccount.MandatoryClient);
			var type = (IMainAccountType)mainAccount.Type;
			group.MainType = type;
			group[type] = mainAccount;
			return group;
		}
		#endregion

		#region Eigenschaften
		/// <summary>
		/// Ruft den Mandanten ab, für den die Gruppe gilt.
		/// </summary>
		public IMandatoryClient Client { get; private set; }

		IMainAccountType _mainType;
		/// <summary>
		/// Ruft die Kontoart der Hauptkontenstufe ab bzw.legt sie fest.
		/// </summary>
		public IMainAccountType MainType {
			get { return _mainType; }
			set {
				// Null is allowed and resets the group. A non-null type must belong to this
				// group's client and to the main account level.
				if (value != null) {
					if (value.MandatoryClient != Client) {
						throw new ArgumentException("Es sind nur Kontenarten des gesetzten Mandanten zulässig.");
					} 
					if (value.IsNotMainType()) {
						throw new ArgumentException("Die Kontenart muss der Hauptkontenstufe entstammen.", "value");
					}
				}
				if (value != _mainType) {
					_mainType = value;
					// Changing the main type drops every sub-account, since they belonged to the
					// previous main type. Setting the same type again clears nothing and raises no
					// event.
					_accounts.Clear();
					if (value != null) {
						_accounts.Add(value, null);
					}
					OnChangedMainType();
				}
			}
		}

		readonly Dictionary<IAccountType, IAccount> _accounts = new Dictionary<IAccountType, IAccount>();
		/// <summary>
		/// Ruft das Unterkonto für die Kontenart ab bzw. legt es fest.
		/// </summary>
		/// <param name="type">Die Kontenart</param>
		/// <returns>Das Konto bzw. <see langword="null" />, wenn kein Konto dafür angegeben wurde.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="type"/> ist <see langword="null" />.</exception>
		/// <exception cref="ArgumentException">Die Kontoart gehört nicht zu dieser Gruppe.</exception>
		public IAccount this[IAccountType type] {
			get {
				if (type == null) {
					throw new ArgumentNullException("type");
				}
				// Only account types already in the group can be read or set. A null value means
				// the type has no account assigned yet.
				if (!_accounts.ContainsKey(type)) {
					throw new ArgumentException("Die Kontenart gehört nicht zu dieser Gruppe", "type");
				}
				return _accounts[type];
			}
			set {
				if (type == null) {
					throw new ArgumentNullException("type");
				}
				if (!_accounts.ContainsKey(type)) {
					throw new ArgumentException("Die Kontenart gehört nicht zu dieser Gruppe", "type");
				}
				if ((value != null) && (value.Type != type)) {
					throw new ArgumentException("Das Konto und die Kontenart passen nicht zueinander", "value");
				}
				// Assigning the account already stored raises no event.
				if (value != _accounts[type]) {
					_accounts[type] = value;
					OnChangedAccount(type);
				}
			}
		}
		#endregion

		#region Ereignishandler
		/// <summary>
		/// Löst das <see cref="Changed"/>-Ereignis aus.
		/// </summary>
		private void OnChanged() {
			if (Changed != null) {
				Changed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Löst das <see cref="ChangedAccount"/>-Ereignis aus.
		/// </summary>
		/// <param name="type">Die Kontenart des geänderten Kontos</param>
		private void OnChangedAccount(IAccountType type) {
			// ChangedAccount fires before Changed, so listeners to Changed see every account
			// change as well.
			if (ChangedAccount != null) {
				ChangedAccount(this, new TypedEventArgs<IAccountType>(type));
			}
			OnChanged();
		}

		/// <summary>
		/// Löst das <see cref="ChangedMainType"/>-Ereignis aus.
		/// </summary>
		private void OnChangedMainType() {
			// ChangedMainType fires before the general Changed event.
			if (ChangedMainType != null) {
				ChangedMainType(this, EventArgs.Empty);
			}
			OnChanged();
		}
		#endregion

		#region Methoden
		/// <summary>
		/// Vergleicht diese <see cref="AccountGroup"/>-Gruppe mit einer anderen und gibt an, ob sie gleich sind.
		/// </summary>
		/// <returns>
		/// <see langword="true"/>, wenn sie gleich sind, andernfalls <see langword="false"/>.
		/// </returns>
		/// <param name="other">
		/// Eine andere Gruppe, die mit dieser Gruppe verglichen werden soll.
		/// </param>
		public bool Equals(AccountGroup other) {
			if (other == null) {
				// A null argument throws here instead of returning false.
				throw new ArgumentNullException("other");
			}
			// Only this group's account types are compared. Main types and accounts are compared
			// by reference.
			if (other.MainType != MainType) {
				return false;
			}
			foreach (var p in _accounts) {
				if (other[p.Key] != p.Value) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Erstellt eine Kopie der Gruppe.
		/// </summary>
		public AccountGroup Clone() {
			// MainType is set first because setting it clears the accounts. The entries are copied
			// after that.
			var clone = new AccountGroup(Client) { MainType = MainType };
			foreach (var p in _accounts) {
				clone[p.Key] = p.Value;
			}
			return clone;
		}

		/// <summary>
		/// Ruft die Unterkonten ab, die in der Gruppe enthalten sind.
		/// </summary>
		public IEnumerable<IAccount> GetAccounts() {
			// Account types with no assigned account stay out of the result.
			return _accounts.Values.Where(a => a != null);
		}

		/// <summary>
		/// Ruft die Unterkontenarten ab, die in der Gruppe enthalten sind.
		/// </summary>
		public IEnumerable<IAccountType> GetAccountTypes() { return _accounts.Keys; }

		/// <summary>
		/// Ruft die Nebenkontenarten ab, die in der Gruppe enthalten sind.
		/// </summary>
		public IEnumerable<ISecondaryAccountType> GetSecondaryAccountTypes() { 
			// Every key other than the main type must be an ISecondaryAccountType, or enumeration
			// throws InvalidCastException.
			return _accounts.Keys.Except(new[] { MainType }).Cast<ISecondaryAccountType>(); 
		}

		/// <summary>
		/// Gibt an, ob alle Unterkonten der Gruppe vergeben sind.
		/// </summary>
		public bool IsComplete() {
			if (MainType != null) {
				// Without a main type the group is never complete. With one, its own entry is
				// checked too, so the main account must be set as well.
				return _accounts.All(p => p.Value != null);
			}
			return false;
		}
		#endregion
	}
}
