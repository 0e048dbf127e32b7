namespace BellaZo.IO.Datev.Lib
{
	using System;
	using System.Linq;

	using BellaZo.Base.Lib;
	using BellaZo.MelnoFen.Lib;


	/// <summary>
	/// A ledger account of one mandatory client, identified by number and type. Its name and other
	/// details are kept as versioned data.
	/// </summary>
	public class DatevAccount
		: NumberNameDescriptionObject<IDatevAccountData>, IDatevAccount
	{
		#region Constructors ************************************************
		/// <summary>
		/// Initializes a new instance of the <see cref="DatevAccount"/> class.
		/// </summary>
		/// <param name="mandatoryClient">The mandatory client.</param>
		/// <param name="number">The Datev account.</param>
		/// <param name="accountType">The Datev account type.</param>
		/// <param name="identifier">The Datev account identifier.</param>
		/// <param name="name">The name.</param>
		/// <exception cref="ArgumentNullException">
		/// mandatoryClient
		/// or
		/// number
		/// </exception>
		/// <remarks>
		/// Do NOT use any geters inside the contructor that refer to properties of sub-classes or virtual members.
		/// In this case the code of the sub-class will be applied first.
		/// This will lead to unexpected exceptions like <see cref="NullReferenceException"/> if not initialized yet.
		/// </remarks>
		public DatevAccount(IMandatoryClient mandatoryClient, IDatevAccountNumber number, DatevAccountType accountType, string identifier = null, string name = null)
			:base()
		{
			// Check constructor parameters.
			Condition.ArgumentIsNotNull(mandatoryClient, String.Format(Properties.Resources.ExceptionMessageBellaZoMandatoryClientIsNull, nameof(DatevAccount)));
			// An account number is required because Equals, GetHashCode and ToString all read from
			// it.
			Condition.ArgumentIsNotNull(number, String.Format(Properties.Resources.ExceptionMessageDatevAccountNumberIsNull, nameof(DatevAccount)));

			// Set properties.
			MandatoryClient = mandatoryClient;

			// The number and type are fixed here, and Equals relies on them never changing.
			AccountNumber = number;
			AccountType = accountType;

			// Identifier is never null, because the Is... properties call ToLower on it.
			Identifier = (String.IsNullOrEmpty(identifier)) ? String.Empty : identifier;

			name = name ?? String.Empty;
			// The first data entry is created here from the name, so each account has data from
			// construction on.
			Add(new DatevAccountData(this, name));
		}
		#endregion Constructors *********************************************


		#region Properties **************************************************
		/// <summary>
		/// The Datev account.
		/// </summary>
		public IDatevAccountNumber AccountNumber { get; }


		/// <summary>
		/// The type of the Datev account.
		/// </summary>
		public DatevAccountType AccountType { get; }


		/// <summary>
		/// The Datev account identifier.
		/// </summary>
		public string Identifier { get; }


		/// <summary>
		/// <c>true</c> if this entity is an 'additional account service recipient'; otherwise, <c>false</c>.
		/// </summary>
		public bool IsAdditionalAccountServiceRecipient { get { return IsAdditionalInternalAccount && Identifier.ToLower() == "Leistungsempfänger".ToLower(); } }


		/// <summary>
		/// <c>true</c> if this entity is an 'additional internal account'; otherwise, <c>false</c>.
		/// </summary>
		public bool IsAdditionalInternalAccount { get { return AccountType == DatevAccountType.AdditionalInternalAccount; } }


		/// <summary>
		/// Gets a value indicating whether this instance is automatic.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is automatic; otherwise, <c>false</c>.
		/// </value>
		public bool IsAutomatic { get { return FromLastData(data => data.IsAutomatic, false); } }


		/// <summary>
		/// Gets a value indicating whether this entity is an opening balance account or not.
		/// </summary>
		public bool IsOpeningBalanceAccount { get { return Name.Contains(Properties.Resources.TagAccountOpeningBalance); } }


		/// <summary>
		/// Gets a value indicating whether this instance is cost2.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is cost2; otherwise, <c>false</c>.
		/// </value>
		public bool IsCost2 { get { return AccountType == DatevAccountType.Cost2Account; } }


		/// <summary>
		/// Gets a value indicating whether this instance is cost1.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is cost1; otherwise, <c>false</c>.
		/// </value>
		public bool IsCost1 { get { return AccountType == DatevAccountType.Cost1Account; } }


		/// <summary>
		/// <c>true</c> if this entity is a 'corresponding personal account'; otherwise, <c>false</c>.
		/// </summary>
		public bool IsCorespondingPersonalAccount { get { return IsPersonalAccount && Identifier.ToLower() == "PARALLEL_CREDITOR_ACCOUNT".ToLower(); } }


		/// <summary>
		/// <c>true</c> if this entity is an impersonal account; otherwise, <c>false</c>.
		/// </summary>
		public bool IsImpersonalAccount { get { return AccountType == DatevAccountType.ImpersonalAccount; } }


		/// <summary>
		/// <c>true</c> if this entity is an personal account; otherwise, <c>false</c>.
		/// </summary>
		public bool IsPersonalAccount { get { return AccountType == DatevAccountType.PersonalAccount; } }


		/// <summary>
		/// Gets the key tax rate percentage.
		/// </summary>
		/// <value>
		/// The key tax rate percentage.
		/// </value>
		public KeyTaxRatePercentage KeyTaxRatePercentage { get { return FromLastData(data => data.KeyTaxRatePercentage, KeyTaxRatePercentage.None); } }


		/// <summary>
		/// Gets the mandatory client.
		/// </summary>
		/// <value>
		/// The mandatory client.
		/// </value>
		public IMandatoryClient MandatoryClient { get; }


		/// <summary>
		/// See <see cref="INumberNameDescription.Number"/>
		/// </summary>
		public override string Number { get { return AccountNumber.ToString(); } }
		#endregion Properties ***********************************************


		#region Methods *****************************************************
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		///   <c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Two accounts are equal when the number values match, the type matches and the
			// mandatory client is the same instance.
			if (obj == null) { return false; }
			if (ReferenceEquals(this, obj)) { return true; }
			if (obj is IDatevAccount == false) { return false; }

			IDatevAccount account = (IDatevAccount)obj;

			return EqualsNumber(account.AccountNumber) && ReferenceEquals(MandatoryClient, account.MandatoryClient) && AccountType == account.AccountType;
		}


		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash uses only the number value, which is consistent with Equals because equal
			// accounts always share that value.
			return AccountNumber.Value.GetHashCode();
		}


		/// <summary>
		/// See <see cref="INumberNameDescription.ToString()"/>
		/// </summary>
		public override string ToString()
		{
			// The result looks like "<number> - <name>" and uses the number's ToString.
			return AccountNumber + " - " + Name;
		}
		#endregion Methods **************************************************

		#region public Methods **********************************************
		/// <summary>
		/// Determines whether the specified Datev account equals this entity.
		/// </summary>
		/// <param name="datevAccountNumber">The number of the Datev account.</param>
		/// <param name="datevAccountType">The type of the Datev account.</param>
		/// <param name="mandatoryClient">The mandatory client.</param>
		/// <returns><c>true</c> if the specfied Datev account equals this entity; otherwise, <c>false</c>.</returns>
		public bool Equals(IDatevAccountNumber datevAccountNumber, DatevAccountType datevAccountType, IMandatoryClient mandatoryClient)
		{
			// Compares the same three parts as Equals(object), without needing an account
			// instance.
			return EqualsNumber(datevAccountNumber) && AccountType == datevAccountType && ReferenceEquals(MandatoryClient, mandatoryClient);
		}
		#endregion public Methods *******************************************


		#region Helpers *****************************************************
		/// <summary>
		/// Determines whether the numbers of another Datev account and this does equal or not.
		/// </summary>
		/// <param name="datevAccountNumber">The datev account.</param>
		/// <returns>
		///   <c>true</c> if the datev account matches this instance; otherwise, <c>false</c>.
		/// </returns>
		private bool EqualsNumber(IDatevAccountNumber datevAccountNumber)
		{
			// Comparison is by Value alone. Number objects with equal values compare equal even
			// when they are different instances.
			return AccountNumber.Value == datevAccountNumber.Value;
		}
		#endregion Helpers **************************************************
	}
}
