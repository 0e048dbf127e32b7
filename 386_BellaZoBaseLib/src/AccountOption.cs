using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Eine Stelle der Kontenzuordnung eines Saldos: ein Konto, oder nur eine Kontenart, wenn die
	/// Buchungen an dieser Stelle kein Konto der Art buchen.
	/// </summary>
	public sealed class AccountOption : INumberNameDescriptionObject
	{
		public AccountOption(IAccount account)
		{
			Condition.ArgumentIsNotNull(account, nameof(account));

			Account = account;
			AccountType = account.Type;
			MandatoryClient = account.MandatoryClient;
		}

		public AccountOption(IAccountType accountType)
		{
			Condition.ArgumentIsNotNull(accountType, nameof(accountType));

			AccountType = accountType;
			MandatoryClient = accountType.MandatoryClient;
		}

		public AccountOption(IMandatoryClient mandatoryClient)
		{
			Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient));

			MandatoryClient = mandatoryClient;
		}

		public IAccount Account { get; }

		public IAccountType AccountType { get; }

		public IMandatoryClient MandatoryClient { get; }

		public string Description => Account?.Description ?? AccountType?.Description ?? MandatoryClient.Description;

		public string Name => Account?.Name ?? AccountType?.Name ?? MandatoryClient.Name;

		public string Number => Account?.Number ?? AccountType?.Number ?? MandatoryClient.Number;

		/// <summary>
		/// Ein Filter auf genau dieses Konto, bei einer Kontenart ohne Konto auf das fehlende Konto
		/// dieser Art.
		/// </summary>
		public AccountFilter ToAccountFilter()
		{
			return Account != null ? new AccountFilter(Account) : new AccountFilter(AccountType, (IAccount)null);
		}

		public override string ToString()
		{
			return Account?.ToString() ?? AccountType?.ToString() ?? MandatoryClient.ToString();
		}
	}
}
