using System;
using System.Collections.Generic;
using System.Linq;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Repräsentiert eine Kontenklasse.
	/// </summary>
	public class AccountClass : NumberNameDescriptionObject<AccountClassData>, IParent, IPackageExecutionObject
	{

		public event EventHandler<TypedEventArgs<IChild>> AddedChild;

		public event EventHandler<TypedEventArgs<IAccount>> Added;

		private readonly List<IAccount> _accounts = new List<IAccount>();

		/// <summary>
		/// Erzeugt eine neue Kontoklasse.
		/// </summary>
		/// <param name="accountType">Kontenart, der die Kontenklasse zugordnet ist.</param>
		/// <exception cref="ArgumentNullException"><paramref name="accountType"/> ist <see langword="null"/>.</exception>
		public AccountClass(IAccountType accountType)
			: base(accountType)
		{
			Condition.ArgumentIsNotNull(accountType, "accountType");

			this.Type = accountType;
		}

		public AccountDegree Degree => this.Type.ToAccountDegree();

		public IMandatoryClient MandatoryClient => this.Type.MandatoryClient;

		public IAccountType Type { get; }

		/// <summary>
		/// Ruft eine Zeichenfolge ab, die den Namen der Kontoklasse repräsentiert.
		/// </summary>
		/// <value>Name der Kontoklasse.</value>
		public override string Name
		{
			get
			{
				// Open-item classes take their name from the main account of their first account.
				// With no accounts, or a first account that is not an open-item account, an empty
				// name is returned.
				if (this.Degree == AccountDegree.OpenItem)
				{
					try
					{
						var parent = (IOpenItemAccount)this.GetAccounts().First();
						return parent.MainAccount.Name;
					}
					catch
					{
						return string.Empty;
					}
				}

				return this.HasData ? this.GetLast().Name : string.Empty;
			}
		}

		/// <summary>
		/// Ruft eine Zeichenfolge ab, die die Nummer der Kontoklasse repräsentiert.
		/// </summary>
		/// <value>Nummer der Kontoklasse.</value>
		public override string Number
		{
			get
			{
				// Same rule as Name: an open-item class shows the number of its main account, or
				// an empty string on any failure.
				if (this.Degree == AccountDegree.OpenItem)
				{
					try
					{
						var parent = (IOpenItemAccount)this.GetAccounts().First();
						return parent.MainAccount.Number;
					}
					catch
					{
						return string.Empty;
					}
				}

				return this.HasData ? this.GetLast().Number : string.Empty;
			}
		}

		public override int CompareTo(object obj)
		{
			var otherClass = obj as AccountClass;
			// Classes compare by their displayed number only; non-classes sort before this one.
			return otherClass != null ? this.Number.CompareTo(otherClass.Number) : 1;
		}

		public override string ToString()
		{
			try
			{
				// Any failure while building the text, such as an open-item class without
				// accounts, yields an empty string.
				return this.Degree == AccountDegree.OpenItem
					? this.GetOpenItemParent().ToString()
					: this.Number + " - " + this.Name;
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		private void OnAdded(IAccount account)
		{
			this.Added?.Invoke(this, new TypedEventArgs<IAccount>(account));
			this.AddedChild?.Invoke(this, new TypedEventArgs<IChild>(account));
		}

		public void Add(IAccount account)
		{
			Condition.ArgumentIsNotNull(account, "account");
			// Only accounts already bound to this class may be added; duplicates are not rejected.
			Condition.ArgumentIs(account, a => a.Class == this, "account", "");

			this._accounts.Add(account);
			this.OnAdded(account);
		}

		/// <summary>
		/// Ruft die Konten ab.
		/// </summary>
		/// <returns>Enthält die Konten.</returns>
		public IEnumerable<IAccount> GetAccounts()
		{
			return this._accounts;
		}

		/// <summary>
		/// Ruft ein Konto anhand seiner Nummer ab.
		/// </summary>
		/// <param name="number">Konotonummer.</param>
		/// <returns>Enthält das Konto.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="number"/> ist <see langword="null"/>.</exception>
		public IAccount GetAvailableAccountByNumber(string number)
		{
			Condition.ArgumentIsNotNull(number, "number");

			return this.GetAvailableAccounts().ByNumber(number);
		}

		/// <summary>
		/// Ruft die gültigen Konten ab.
		/// </summary>
		/// <returns>Enthält die gültigen Konten.</returns>
		public IEnumerable<IAccount> GetAvailableAccounts()
		{
			return this._accounts.Available();
		}

		/// <summary>
		/// Ruft das zur Postenkontenstufe gehörenen Stammkonto ab.
		/// </summary>
		/// <returns>Enthält das zur Postenkontenstufe gehörenen Stammkonto.</returns>
		/// <exception cref="NotSupportedException">Kontenklasse ist nicht in der Postenkontenstufe.</exception>
		public IMainAccount GetOpenItemParent()
		{
			if (this.Degree != AccountDegree.OpenItem)
			{
				throw new NotSupportedException("Kontenklasse ist nicht in Postenkontenstufe.");
			}

			// Throws if the class has no accounts yet or its first account is not an open-item
			// account.
			return ((IOpenItemAccount)this.GetAccounts().First()).MainAccount;
		}

		public void Remove(IAccount account)
		{
			Condition.ArgumentIsNotNull(account, "account");

			// Removing an account that is not contained does nothing.
			this._accounts.Remove(account);
		}
	}
}
