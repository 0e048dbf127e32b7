/*
 * Collects the validation results for a booking-stack row and turns them into an import decision
 * and an error text. Other code sets the public flags. CanImport combines the row's assignment
 * checks, the mapping of its required accounts and a subset of the flags. Errors rebuilds a
 * readable message list from the same state on every read. The row passed in must implement
 * IIORowDatevBookStack, because ImportData casts to that type on every access and the cast throws
 * InvalidCastException otherwise.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.IO.Datev.Lib
{
	public class ImportInformationBookStack : ImportInformation, IImportInformationBookStack
	{
		/// <summary>
		/// Flags not set here start false as auto-properties. The error list is created so that
		/// CanImport and Errors can enumerate it before anything is added.
		/// </summary>
		public ImportInformationBookStack( IIORowDatev ioRow )
			: base( ioRow )
		{
			MissingOrInvalidAccount = false;
			MissingOrInvalidAccountContra = false;
			IsAccountingCircleSuccessfullyValidated = false;
			InvalidAccountCostCenter = false;
			InvalidAccountCostObject = false;
			MissingOpenItemNumber = false;
			MissingSplitAccountByBellaZoSite = false;
			MissingSplitAccountPercentageZeroByBellaZoAccount = false;
			MissingSplitAccountPercentageZeroByBellaZoAccountContra = false;
			PercentageAccountNotUnique = false;
			MissingAccountDifferenceDiscount = false;
			MissingMandateAccount = false;
			MandateAccountAmbiguous = false;
			ResultingAccountingCircleRowsWellFormed = false;
			UnableToTranslateDiscountBookingRow = false;
			ErrorsAccountingCircleValidation = string.Empty;
			ErrorsAdditionalAccountInformations = new List<string>();
		}

		public bool AccountingKeyNotConfigured { get; set; }
		public bool AccountingKeyNotUnique { get; set; }
		public bool AccountingKeySub1NotConfigured { get; set; }
		public bool AccountingKeySub1NotUnique { get; set; }
		public bool AccountingKeySub2NotConfigured { get; set; }
		public bool AccountingKeySub2NotUnique { get; set; }
		/// <summary>
		/// Checks every account the row collected, not only the required ones; a row with no
		/// accounts counts as mapped.
		/// </summary>
		public override bool AreAccountsMapped => IORow.GetDatevAccounts().All( HasAccountMapping );

		private bool AreRequiredAccountsMapped
		{
			get
			{
				// The main accounts are checked first, so Account and AccountContra are only
				// looked at once they are assigned.
				if ( !ImportData.AreMainAccountsAssigned )
					return false;

				// Each required account must have a mapping, and that mapping must not be
				// ambiguous. Cost centre and cost object accounts count only when the row has
				// them.
				var areOk = HasAccountMapping( ImportData.Account ) && !IsAmbiguousAccountMapping( ImportData.Account )
													&& HasAccountMapping( ImportData.AccountContra ) && !IsAmbiguousAccountMapping( ImportData.AccountContra );
				if ( ImportData.HasCostCenter )
					areOk = areOk && HasAccountMapping( ImportData.AccountCostCenter ) && !IsAmbiguousAccountMapping( ImportData.AccountCostCenter );
				if ( ImportData.HasCostObject )
					areOk = areOk && HasAccountMapping( ImportData.AccountCostObject ) && !IsAmbiguousAccountMapping( ImportData.AccountCostObject );
				// All on an empty list is true and None is true as well, so this guard leaves the
				// result unchanged when there are no additional internal accounts.
				if ( ImportData.AdditionalInternalAccounts.Any() )
					areOk = areOk && ImportData.AdditionalInternalAccounts.All( HasAccountMapping ) && ImportData.AdditionalInternalAccounts.None( IsAmbiguousAccountMapping );

				return areOk;
			}
		}
		/// <summary>
		/// MissingPercentageAccount, PercentageAccountNotUnique, the split-account flags and the
		/// accounting circle validation show up in Errors but are not part of this check, so on
		/// their own they don't block the import.
		/// </summary>
		public override bool CanImport => ImportData.AreMainAccountsAssigned && ImportData.IsAmountSalesAssigned && ImportData.IsAccoutingSideAssigned && ImportData.IsDocumentDateAssigned && AreRequiredAccountsMapped && !MissingOpenItemNumber && !AccountingKeyNotConfigured
																			&& !AccountingKeyNotUnique && !MandateAccountAmbiguous && !MissingMandateAccount && ErrorsAdditionalAccountInformations.None();

		public bool DefaultAccountingUnitMismatch { get; set; }

		public override System.Text.StringBuilder Errors
		{
			get
			{
				// A new builder is filled on every read, so the text always reflects the current
				// flags. General checks come first, then the accounting circle, then the
				// previous-export note.
				var errors = new System.Text.StringBuilder();

				//Allgemeiner Teil
				if ( NotSupportedTagCurrency )
					errors.AppendLine( string.Format( Properties.Resources.ErrorImportNotSupportedTagCurrency, ImportData.TagCurrency ) );
				if ( UnKnownAccountingUnit )
					errors.AppendLine( string.Format( Properties.Resources.ErrorImportNotConfiguredAccountingUnitByBellaZo, ImportData.TagCurrency ) );
				if ( MissingFactorToDefaultAccountingUnit )
					errors.AppendLine( Properties.Resources.ErrorImportMissingFactorToDefaultAccountingUnit );
				if ( NotSupportedTagCurrencyBase )
					errors.AppendLine( string.Format( Properties.Resources.ErrorImportNotSupportedTagCurrencyBase, ImportData.TagCurrencyBase ) );
				if ( DefaultAccountingUnitMismatch )
					errors.AppendLine( Properties.Resources.ErrorImportDefaultAccountingUnitMismatch );
				if ( MissingOrInvalidAccount )
					errors.AppendLine( Properties.Resources.ErrorImportMissigOrInvalidAccout );
				if ( MissingOrInvalidAccountContra )
					errors.AppendLine( Properties.Resources.ErrorImportMissingOrInvalidAccountContra );
				if ( !ImportData.IsAccoutingSideAssigned )
					errors.AppendLine( Properties.Resources.ErrorImportUnknownAccountingSide );
				if ( !ImportData.IsAmountSalesAssigned )
					errors.AppendLine( Properties.Resources.ErrorImporrtMissingAmountSales );
				if ( !ImportData.IsDocumentDateAssigned )
					errors.AppendLine( Properties.Resources.ErrorImportMissingDocumentDate );
				// The mapping message is left out when the account is already reported as missing
				// or invalid, so the same account isn't reported twice.
				if ( !MissingOrInvalidAccount && !HasAccountMapping( ImportData.Account ) )
					errors.AppendLine( string.Format( Properties.Resources.ErrorImportMissingAccountMapping, Properties.Resources.CaptionDatevAccount + " ", ImportData.Account.Number ) );
				if ( IsAmbiguousAccountMapping( ImportData.Account ) )
					errors.AppendLine( string.Format( Properties.Resources.ErrorAccountMappingNotUnique, Properties.Resources.CaptionAccount, ImportData.Account.Number ) );
				if ( !MissingOrInvalidAccountContra && !HasAccountMapping( ImportData.AccountContra ) )
					errors.AppendLine( string.Format( Properties.Resources.ErrorImportMissingAccountMapping, Properties.Resources.CaptionDatevAccount + " ", ImportData.AccountContra.Number ) );
				if ( IsAmbiguousAccountMapping( ImportData.AccountContra ) )
					errors.AppendLine( string.Format( Properties.Resources.ErrorAccountMappingNotUnique, Properties.Resources.CaptionAccountContra, ImportData.AccountContra.Number ) );
				if ( AccountingKeyNotConfigured )
					errors.AppendLine( string.Format( Properties.Resources.ErrorImportAccountingKeyNotConfigured, ImportData.AccountingKey ) );
				if ( AccountingKeyNotUnique )
					errors.AppendLine( string.Format( Properties.Resources.ErrorImportAccountingKeyNotUnique, ImportData.AccountingKey ) );
				if ( MissingPercentageAccount )
					errors.AppendLine( Properties.Resources.ErrorImportMissingBellaZoPercentageAccount );
				if ( MissingSplitAccountByBellaZoSite )
					errors.AppendLine( Properties.Resources.ErrorImportMissingSplitAccountByBellaZoSite );
				if ( MissingSplitAccountPercentageZeroByBellaZoAccount )
					errors.AppendLine( string.Format( Properties.Resources.ErrorImportMissingSplitAccountPercentageZero, ImportData.GetBellaZoMainAccount().ToStringRpicNumberComplete() ) );
				if ( MissingSplitAccountPercentageZeroByBellaZoAccountContra )
					errors.AppendLine( string.Format( Properties.Resources.ErrorImportMissingSplitAccountPercentageZero, ImportData.GetBellaZoMainAccountContra().ToStringRpicNumberComplete() ) );
				if ( PercentageAccountNotUnique )
					errors.AppendLine( Properties.Resources.ErrorImportPercentageAccountNotUnique );
				if ( MissingAccountDifferenceDiscount )
					errors.AppendLine( Properties.Resources.ErrorImportMissingAccountDifferenceDiscount );
				// When the mandate account is ambiguous, only the ambiguity message appears, not
				// the missing message as well.
				if ( MissingMandateAccount && !MandateAccountAmbiguous )
					errors.AppendLine( Properties.Resources.ErrorImportMissingMandantAccount );
				if ( MandateAccountAmbiguous )
					errors.AppendLine( Properties.Resources.ErrorImportAmbiguousMandatAccount );

				if ( ImportData.HasCostObject && !HasAccountMapping( ImportData.AccountCostObject ) )
					errors.AppendLine( string.Format( Properties.Resources.ErrorImportMissingAccountMapping, Properties.Resources.CaptionCost2Account + " ", ImportData.AccountCostObject.Number ) );
				if ( ImportData.HasCostObject && IsAmbiguousAccountMapping( ImportData.AccountCostObject ) )
					errors.AppendLine( string.Format( Properties.Resources.ErrorCostCenterCostObjectMappingNotUnique, Properties.Resources.CaptionCost2Account, ImportData.AccountCostObject.Number ) );
				if ( ImportData.HasCostCenter && !HasAccountMapping( ImportData.AccountCostCenter ) )
					errors.AppendLine( string.Format( Properties.Resources.ErrorImportMissingAccountMapping, Properties.Resources.CaptionCost1Account + " ", ImportData.AccountCostCenter.Number ) );
				if ( ImportData.HasCostCenter && IsAmbiguousAccountMapping( ImportData.AccountCostCenter ) )
					errors.AppendLine( string.Format( Properties.Resources.ErrorCostCenterCostObjectMappingNotUnique, Properties.Resources.CaptionCost1Account, ImportData.AccountCostCenter.Number ) );
				if ( !string.IsNullOrEmpty( ErrorsAdditionalAccountInformations.ToString() ) )
					ErrorsAdditionalAccountInformations.ForEach( e => errors.AppendLine( e ) );

				//Buchungskreis prüfen
				if ( !ImportData.HasAccountingCircle )
					errors.AppendLine( Properties.Resources.ErrorImportCanNotCreateAccountingCircle );
				else if ( !IsAccountingCircleSuccessfullyValidated && ResultingAccountingCircleRowsWellFormed )
				{
					errors.AppendLine( Properties.Resources.ErrorImportRowReleatedToNotWellFormedAccountingCircleCommon );
					// The stored validation text is appended as is, with Append rather than
					// AppendLine.
					errors.Append( ErrorsAccountingCircleValidation );
				}
				else if ( !IsAccountingCircleSuccessfullyValidated )
				{
					errors.AppendLine( Properties.Resources.ErrorImportAccountingCircleValidationNotSuccessful );
					errors.Append( ErrorsAccountingCircleValidation );
				}

				//BellaZoexports wieder zur sicherung im Steuerprogramm
				if ( SkipImportIsFromPreviousBellaZoExport )
					errors.AppendLine( Properties.Resources.ErrorImportExcludeBecauseExportedFromBellaZoComebackUnchanged );

				return errors;
			}
		}

		/// <summary>
		/// Holds the detail text for accounting circle validation that Errors adds below its
		/// accounting circle message; it starts empty.
		/// </summary>
		public string ErrorsAccountingCircleValidation { get; set; }
		public List<string> ErrorsAdditionalAccountInformations { get; set; }
		/// <summary>
		/// Combines only these nine flags; missing account mappings, accounting key problems and
		/// mandate problems don't count here.
		/// </summary>
		public bool HasImportError => MissingOrInvalidAccount || MissingOrInvalidAccountContra || MissingOpenItemNumber || MissingPercentageAccount || MissingSplitAccountByBellaZoSite
																	|| MissingSplitAccountPercentageZeroByBellaZoAccount || MissingSplitAccountPercentageZeroByBellaZoAccountContra || PercentageAccountNotUnique || MissingAccountDifferenceDiscount;
		/// <summary>
		/// Reinterprets the base row as a booking-stack row for every access.
		/// </summary>
		private IIORowDatevBookStack ImportData => (IIORowDatevBookStack) IORow;
		public bool InvalidAccountCostCenter { get; set; }
		public bool InvalidAccountCostObject { get; set; }
		public bool IsAccountingCircleSuccessfullyValidated { get; set; }
		public bool MandateAccountAmbiguous { get; set; }
		public bool MissingAccountDifferenceDiscount { get; set; }
		public bool MissingFactorToDefaultAccountingUnit { get; set; }
		public bool MissingMandateAccount { get; set; }
		public bool MissingOpenItemNumber { get; set; }
		public bool MissingOrInvalidAccount { get; set; }
		public bool MissingOrInvalidAccountContra { get; set; }
		public bool MissingPercentageAccount { get; set; }
		public bool MissingSplitAccountByBellaZoSite { get; set; }
		public bool MissingSplitAccountPercentageZeroByBellaZoAccount { get; set; }
		public bool MissingSplitAccountPercentageZeroByBellaZoAccountContra { get; set; }
		public bool NotConfiguredAccountingUnitByBellaZo { get; set; }
		public bool NotSupportedTagCurrency { get; set; }
		public bool NotSupportedTagCurrencyBase { get; set; }
		public bool PercentageAccountNotUnique { get; set; }
		public bool ResultingAccountingCircleRowsWellFormed { get; set; }
		public bool SkipImportIsFromPreviousBellaZoExport { get; set; }
		public bool UnableToTranslateDiscountBookingRow { get; set; }
		public bool UnKnownAccountingKey { get; set; }
		public bool UnKnownAccountingUnit { get; set; }

		/// <summary>
		/// Narrows the row's mapped-first sequence to its unmapped entries, in insertion order.
		/// </summary>
		public override IEnumerable<IDatevAccount> GetDatevAccountsNotMapped()
			=> IORow.GetDatevAccounts().Where( da => !HasAccountMapping( da ) );
	}
}
