namespace BellaZo.IO.Datev.Lib
{
	using System;

	using BellaZo.MelnoFen.Lib;


	/// <summary>
	/// Account detail record: one instance per version of an account's data, always tied to a
	/// non-null account. The name is cut to at most 50 characters before it reaches the base class.
	/// </summary>
	public class DatevAccountData
		:NumberNameDescriptionData, IDatevAccountData
	{
		#region Constructors ************************************************
		/// <summary>
		/// Initializes a new instance of the <see cref="DatevAccountData"/> class.
		/// </summary>
		/// <param name="datevAccount">The associated Datev Account.</param>
		/// <param name="name">The name of this data.</param>
		/// <param name="isAutomatic">Determines whether the used value has been retrieved automatically or not.</param>
		/// <param name="keyTaxRatePercentage">The key tax rate percentage.</param>
		/// <exception cref="ArgumentNullException">DatevAccount must not be null.</exception>
		public DatevAccountData(IDatevAccount datevAccount, string name, KeyTaxRatePercentage keyTaxRatePercentage = KeyTaxRatePercentage.None, bool isAutomatic = false)
			: base("", name.LeftMax(maxLength: _MAX_LENGTH_ACCOUNT_NAME), "", true, true)
		{
			// Check property values.
			Condition.ArgumentIsNotNull(datevAccount, nameof(datevAccount), String.Format(Properties.Resources.ExceptionMessageDatevAccountRequired, "DatevAccount"));

			// The account is stored as given and not copied, so this data always refers back to
			// the live account that created it.
			DatevAccount = datevAccount;
			// Defaults to None when no rate is given, and DatevAccount falls back to None as well
			// when it has no data.
			KeyTaxRatePercentage = keyTaxRatePercentage;
			IsAutomatic = isAutomatic;
		}
		#endregion Constructors *********************************************


		#region Constants ***************************************************
		/// <summary>
		/// The maximum length of the name of an account.
		/// </summary>
		private const int _MAX_LENGTH_ACCOUNT_NAME = 50;
		#endregion Constants ************************************************


		#region Properties **************************************************
		/// <summary>
		/// The account asscociated with this data.
		/// </summary>
		public IDatevAccount DatevAccount { get; }


		/// <summary>
		/// Determines whether the used values have been retrieved automatically or not.
		/// </summary>
		public bool IsAutomatic { get; }


		/// <summary>
		/// The key tax rate percentage.
		/// </summary>
		public KeyTaxRatePercentage KeyTaxRatePercentage { get; }
		#endregion Properties ***********************************************

	}
}
