/*
 * Base for the import state of one DATEV row: holds the row plus two lists of mappings, direct
 * account mappings and account-class mappings, and tells whether each of the row's DATEV accounts
 * is covered by either. Direct mappings are added one at a time through Add; class mappings are
 * picked by SetMappings from a supplied set, one per matching account. The Has queries test
 * coverage, while the Get methods return the single matching mapping and throw when none exists,
 * so callers test with Has first. Subclasses decide CanImport and Errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BellaZo.MelnoFen.Lib;
using BellaZo.IO.Datev.Lib.Properties;
using BellaZo.Base.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public abstract class ImportInformation : ImportExportInformation, IImportInformation
    {
        /// <summary>
        /// Filled only by SetMappings; nothing here removes entries.
        /// </summary>
        private readonly IList<IDatevAccountClassMapping> _accountClassMappings = new List<IDatevAccountClassMapping>();
        private readonly IList<IDatevAccountMapping> _accountMappings = new List<IDatevAccountMapping>();

        protected ImportInformation(IIORowDatev ioRow)
        {
            Condition.ArgumentIsNotNull(ioRow, "ioRow");

            IORow = ioRow;
            // A new instance starts as not imported; callers set WasImported once the row has been
            // taken over.
            WasImported = false;
        }

        public abstract bool CanImport { get; }

        public override bool AreAccountsMapped
        {
            // true wenn alle Accounts gemappt sind
            get
            {
                // An account counts as mapped if a direct or a class mapping covers it; a row
                // without accounts yields true, since All over an empty sequence is true.
                return IORow.GetDatevAccounts()
                            .All(account => HasAccountMapping(account) || HasAccountClassMapping(account));
            }
            set
            {
                // The value is derived from the two mapping lists, so it cannot be assigned.
                throw new NotSupportedException();
            }
        }

        public override abstract StringBuilder Errors { get; }

        public IIORowDatev IORow { get; }

        public bool WasImported { get; set; }

        public IDatevAccountClassMapping GetAccountClassMapping(IDatevAccount account)
        {
            if (account == null)
            {
                throw new ArgumentNullException("account", string.Format(Resources.ExceptionMessageDatevAccountIsNull,
                    nameof(GetAccountClassMapping)));
            }
            // The check before Single yields a message naming the account number instead of
            // Single's generic error; Single still throws if two class mappings match.
            if (!HasAccountClassMapping(account))
            {
                // Fehler produzieren wenn kein Mapping für dieses DATEV-Konto vorhanden ist
                throw new InvalidOperationException(
                    string.Format(Resources.ExceptionMessageMissingMappingAccountClass, account.Number));
            }

            return _accountClassMappings.Single(m => m.VerifyAccountIsMapped(account));
        }

        public IDatevAccountMapping GetAccountMapping(IDatevAccount account)
        {
            if (account == null)
            {
                throw new ArgumentNullException("account", string.Format(Resources.ExceptionMessageDatevAccountIsNull,
                    nameof(GetAccountMapping)));
            }

            // Both overloads match by number, type and client, so they share one rule.
            return GetAccountMapping(account.AccountNumber, account.AccountType, account.MandatoryClient);
        }

        public IDatevAccountMapping GetAccountMapping(
            IDatevAccountNumber accountNumber,
            DatevAccountType accountType,
            IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(accountNumber, string.Format(Resources.ExceptionMessageDatevAccountNumberIsNull,
                nameof(GetAccountMapping)));
            Condition.ArgumentIsNotNull(mandatoryClient, string.Format(Resources.StatusMissingMandatoryClient,
                nameof(GetAccountMapping)));
            // Presence is tested before Single, which throws when no mapping or several mappings
            // match.
            Condition.IsValidOperationIf(HasAccountMapping(accountNumber, accountType, mandatoryClient),
                                         string.Format(Resources.ExceptionMessageMissingMappingDatevAccount,
                                                       accountNumber.ToString()));

            return
                _accountMappings.Single(
                    mapping => DatevAccountMapping.IsValidMapping(mapping, accountNumber, accountType, mandatoryClient));
        }

        public IEnumerable<IDatevAccountMapping> GetAccountMappings()
        {
            // The internal list itself is returned, so later Add calls show through it.
            return _accountMappings;
        }

        public virtual IEnumerable<IDatevAccount> GetDatevAccountsNotMapped()
        {
            // The exact complement of AreAccountsMapped, evaluated lazily each time it is
            // enumerated.
            return IORow.GetDatevAccounts().Where(da => !HasAccountMapping(da) && !HasAccountClassMapping(da));
        }

        public bool HasAccountClassMapping(IDatevAccount account)
        {
            return _accountClassMappings.Any(m => m.VerifyAccountIsMapped(account));
        }

        public bool HasAccountMapping(IDatevAccount account)
        {
            if (account == null)
            {
                throw new ArgumentNullException("account", string.Format(Resources.ExceptionMessageDatevAccountIsNull,
                    nameof(HasAccountMapping)));
            }

            return HasAccountMapping(account.AccountNumber, account.AccountType, account.MandatoryClient);
        }

        public bool HasAccountMapping(
            IDatevAccountNumber accountNumber,
            DatevAccountType accountType,
            IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(accountNumber, string.Format(Resources.ExceptionMessageDatevAccountNumberIsNull,
                nameof(HasAccountMapping)));

            return
                _accountMappings.Any(
                    mapping => DatevAccountMapping.IsValidMapping(mapping, accountNumber, accountType, mandatoryClient));
        }

        public void SetMappings(IEnumerable<IDatevAccountClassMapping> mappings)
        {
            // Each account of the row gets the one class mapping that matches it; accounts with no
            // match are skipped, Single throws if two mappings match one account, and calling this
            // again appends again.
            foreach (IDatevAccount account in IORow.GetDatevAccounts())
            {
                if (mappings.Any(m => m.VerifyAccountIsMapped(account)))
                {
                    _accountClassMappings.Add(mappings.Single(m => m.VerifyAccountIsMapped(account)));
                }
            }
        }

        public void Add(IDatevAccountMapping mapping)
        {
            if (mapping == null)
            {
                throw new ArgumentNullException("mapping");
            }
            // Contains uses the mapping's Equals, so adding an equal mapping twice stores it once.
            if (!_accountMappings.Contains(mapping))
            {
                _accountMappings.Add(mapping);
            }
        }
    }
}
