/*
 * Records how a BellaZo account class corresponds to a DATEV account range, given as a numeric
 * prefix, a fixed number length and an account type. The constructor rejects a prefix that has
 * more digits than the length allows. VerifyAccountIsMapped tests an imported DATEV account
 * against all three criteria. The static IsValidMapping compares only the DATEV side of an
 * existing mapping.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.IO.Datev.Lib
{
	/// <summary>
	/// Erfasst eine Zuordnung einer AccountClassBellaZo und einer AccountClassDatev.
	/// </summary>
	public class DatevAccountClassMapping : UserDeletableObject, IDatevAccountClassMapping
	{
		public DatevAccountClassMapping(AccountClass accountClassBellaZo, ushort accountPrefixDatev, byte accountLength, DatevAccountType accountType) : base(accountClassBellaZo)
		{
			if (accountClassBellaZo == null)
			{
				throw new ArgumentNullException(nameof(accountClassBellaZo));
			}
			// The prefix must stay below 10 to the power of the length. With length 4, prefix 9999
			// passes (10000 > 9999) and prefix 10000 throws. With length 0 only prefix 0 passes.
			if (Math.Pow(10, accountLength) <= accountPrefixDatev)
			{
				throw new ArgumentException();
			}
			AccountClassBellaZo = accountClassBellaZo;
			AccountPrefixDatev = accountPrefixDatev;
			AccountLength = accountLength;
			AccountType = accountType;
		}

		public AccountClass AccountClassBellaZo { get; private set; }

		public ushort AccountPrefixDatev { get; private set; }

		public byte AccountLength { get; private set; }

		public DatevAccountType AccountType { get; private set; }

		/// <summary>
		/// The mapped BellaZo account class acts as the parent object, and it is also what is
		/// passed to the base constructor.
		/// </summary>
		public override IUserDeletableObject Parent => AccountClassBellaZo;

		public override string ToString() => $"{Properties.Resources.CaptionDatevAccountClass}: {AccountPrefixDatev} / {Properties.Resources.DisplayNameDatevAccountLength}: {AccountLength}";

		/// <summary>
		/// All three must hold. With prefix 12, length 4 and matching type, number "1234" is
		/// mapped, while "12345" (wrong length) and "3412" (wrong start) are not.
		/// </summary>
		public bool VerifyAccountIsMapped(IDatevAccount account) => account.Number.StartsWith(AccountPrefixDatev.ToString(), StringComparison.CurrentCulture) && account.Number.Length == AccountLength && account.AccountType == AccountType;

		/// <summary>
		/// The BellaZo account class is not part of this comparison, so two mappings for different
		/// classes with equal DATEV data both match.
		/// </summary>
		public static bool IsValidMapping(IDatevAccountClassMapping mapping, ushort accountPrefixDatev, byte accountLengthDatev, DatevAccountType accountType) =>
			mapping.AccountPrefixDatev == accountPrefixDatev && mapping.AccountLength == accountLengthDatev && mapping.AccountType == accountType;
	}
}
