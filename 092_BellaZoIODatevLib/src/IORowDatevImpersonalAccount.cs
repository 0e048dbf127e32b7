/*
 * Represents one imported DATEV impersonal account row. Set adds at most one impersonal account
 * with the given name and number, and DatevAccount and AccountNumber read it back only when
 * exactly one account is present.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Linq;

namespace BellaZo.IO.Datev.Lib
{
	public class IORowDatevImpersonalAccount : IORowDatev, IIORowDatevImpersonalAccount
	{
		private readonly IImportInformation _importInformation;

		public IORowDatevImpersonalAccount(uint rowNumber) : base(rowNumber) => _importInformation = new ImportInformationImpersonalAccount(this);

		/// <summary>
		/// Nothing is added when the account number is null, so IsImpersonalAccountAssigned stays
		/// false.
		/// </summary>
		public void Set(IDatevAccountNumber accountNumber, string name, IMandatoryClient mandatoryClient)
		{
			if (accountNumber != null)
			{
				Add(new DatevAccount(mandatoryClient, accountNumber, DatevAccountType.ImpersonalAccount, default, name));
			}
		}

		public override IImportInformation ImportInformation => _importInformation;

		/// <summary>
		/// DatevAccount returns null unless exactly one account is present, and AccountNumber
		/// then yields null as well.
		/// </summary>
		public bool IsImpersonalAccountAssigned => GetDatevAccounts().Count() == 1;

		public IDatevAccount DatevAccount
		{
			get
			{
				if (IsImpersonalAccountAssigned)
				{
					return GetDatevAccounts().Single();
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// The null-conditional access turns a missing or ambiguous account into a null number
		/// instead of an exception.
		/// </summary>
		public IDatevAccountNumber AccountNumber => DatevAccount?.AccountNumber;
	}
}
