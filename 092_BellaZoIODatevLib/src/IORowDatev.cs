/*
 * Keeps the per-row state shared by DATEV import rows: a row number, a skip switch and a list of
 * distinct DATEV accounts. Import readiness, mapping status and the imported marker are delegated
 * to the ImportInformation object each subclass supplies. GetDatevAccounts hands the accounts back
 * with mapped ones before unmapped ones.
 */
using System.Linq;

namespace BellaZo.IO.Datev.Lib
{
	public abstract class IORowDatev : IIORowDatev
	{
		/// <summary>
		/// Holds accounts in insertion order, with no two equal by Equals; filled only through Add.
		/// </summary>
		private readonly System.Collections.Generic.IList<IDatevAccount> _datevAccounts = new System.Collections.Generic.List<IDatevAccount>();
		protected IORowDatev( uint rowNumber )
		{
			RowNumber = rowNumber;
			Skip = false;
		}
		public bool AreAccountsMapped => ImportInformation.AreAccountsMapped;
		/// <summary>
		/// A row with Skip set is never importable, whatever its import information reports.
		/// </summary>
		public virtual bool CanImport => ImportInformation.CanImport && !Skip;
		public uint RowNumber { get; }
		public bool Skip { get; set; }
		public bool WasImported { get => ImportInformation.WasImported; set => ImportInformation.WasImported = value; }

		public void Add( IDatevAccount datevAccount )
		{
			// Null arguments go to Condition.ArgumentIsNotNull with a resource message naming this
			// method.
			MelnoFen.Lib.Condition.ArgumentIsNotNull( datevAccount, nameof( datevAccount ), string.Format( Properties.Resources.ExceptionMessageDatevAccountIsNull, "IORowDatev.Add" ) );
			// Duplicates by Equals are dropped silently, so adding the same account twice leaves
			// one entry.
			if ( !_datevAccounts.Any( da => da.Equals( datevAccount ) ) )
				_datevAccounts.Add( datevAccount );
		}

		public System.Collections.Generic.IEnumerable<IDatevAccount> GetDatevAccounts()
		{
			// Whichever branch runs, the result is the mapped accounts followed by the unmapped
			// ones, each group in insertion order: for A unmapped, B mapped, C unmapped it yields
			// B, A, C. The Where filters are lazy, so HasAccountMapping is asked again each time
			// the result is enumerated.
			if ( _datevAccounts.Any( da => ImportInformation.HasAccountMapping( da ) ) && _datevAccounts.Any( da => !ImportInformation.HasAccountMapping( da ) ) )
				return System.Linq.Enumerable.Concat( _datevAccounts.Where( da => ImportInformation.HasAccountMapping( da ) ), _datevAccounts.Where( da => !ImportInformation.HasAccountMapping( da ) ) );
			
			if ( _datevAccounts.Any( da => ImportInformation.HasAccountMapping( da ) ) )
				return _datevAccounts.Where( da => ImportInformation.HasAccountMapping( da ) );

			return _datevAccounts.Where( da => !ImportInformation.HasAccountMapping( da ) );
		}
		public virtual System.Collections.Generic.IEnumerable<IDatevAccount> GetDatevAccountsNotMapped() => ImportInformation.GetDatevAccountsNotMapped();
		public abstract IImportInformation ImportInformation { get; }
	}
}
