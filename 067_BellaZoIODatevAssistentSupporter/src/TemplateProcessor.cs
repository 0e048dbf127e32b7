/*
 * Turns assistant account rows into DATEV accounts and into mappings from the base result's
 * accounts to them. ProcessTemplate first resets the shared _result. Rows are then kept only if
 * they are to be processed for the legal form and have a matching base account. They are ordered
 * by account type number, then by account number. Each row adds at most one new account and one
 * mapping, and every account gets the single mandatory client of the base result's main account
 * types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.Lib.Classes;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.AssistentSupporter
{
    internal class TemplateProcessor
    {
        private readonly AssistentTemplateProcessorResult _baseProcessingResult;

        private readonly AssistentDefaults _defaults;

        /// <summary>
        /// Each ProcessTemplate call rebuilds this field, and the helper methods write into it, so
        /// they must only run after it has been set there.
        /// </summary>
        private TemplateProcessorSolutionResult _result;

        internal TemplateProcessor(AssistentTemplateProcessorResult baseProcessingResult,
            AssistentDefaults defaults)
        {
            Condition.ArgumentIsNotNull(baseProcessingResult, nameof(baseProcessingResult));
            Condition.ArgumentIsNotNull(defaults, nameof(defaults));
            // This makes sure that the Single call in GetMandatoryClient finds exactly one
            // distinct mandatory client.
            Condition.ArgumentIs(baseProcessingResult,
                r => r.GetMainAccountTypes().Select(at => at.MandatoryClient).Distinct().IsSingle(),
                nameof(baseProcessingResult), "");

            _baseProcessingResult = baseProcessingResult;
            _defaults = defaults;
        }

        private IDatevAccount CreateDatevAccount(AssistentAccountInformationRow accountInformation)
        {
            // Check
            if (!int.TryParse(accountInformation.AccountNumberDatev, out int numberDatev))
            {
                // A DATEV number that is not an integer, such as "12A", skips the row with neither
                // account nor mapping, while "1200" gives account number 1200.
                return null;
            }

            // Construct
            return new DatevAccount(GetMandatoryClient()
                , new DatevAccountNumber(numberDatev)
                , GetDatevAccountType(accountInformation)
                , null
                , accountInformation.AccountName);
        }

        private void CreateDatevAccountAndMapping(AssistentAccountInformationRow accountInformation)
        {
            // CreateDatevAccount
            var datevAccount = CreateDatevAccount(accountInformation);

            // Check
            if (datevAccount == null)
            {
                return;
            }

            // Check
            if (_result.GetDatevAccounts().Contains(datevAccount))
            {
                // The stored instance that equals the new account is reused, so the account is
                // kept only once and every mapping for it refers to the same object.
                datevAccount = _result.GetDatevAccounts().First(da => da.Equals(datevAccount));
            }
            else
            {
                _result.Add(datevAccount);
            }

            // CreateDatevAccountMapping
            var datevAccountMapping = new DatevAccountMapping(_baseProcessingResult.GetAccount(accountInformation)
                , datevAccount
                , MappingDirection.ToExternal);

            // Save
            _result.Add(datevAccountMapping);
        }

        private void CreateDatevAccountsAndMappings(IEnumerable<AssistentAccountInformationRow> accountInformations)
        {
            // The query is lazy: rows are filtered and sorted only when the loop below enumerates
            // them.
            var filteredAccountInformations = GetToProcessOrderedByAccountNumber(accountInformations
                , _baseProcessingResult.LegalForm).Where(ai => _baseProcessingResult.HasAccount(ai));

            foreach (var accountInformation in filteredAccountInformations)
            {
                CreateDatevAccountAndMapping(accountInformation);
            }
        }

        private DatevAccountType GetDatevAccountType(AssistentAccountInformationRow accountInformation)
        {
            // Impersonal is checked first, so a type number that appears in both sets counts as
            // impersonal.
            if (IsImpersonalAccount(accountInformation))
            {
                return DatevAccountType.ImpersonalAccount;
            }

            if (IsPersonalAccount(accountInformation))
            {
                return DatevAccountType.PersonalAccount;
            }

            // If a row's type number matches none of the five defaults, this exception stops the
            // whole ProcessTemplate call, even though the row's DATEV number parsed.
            throw new InvalidOperationException("Datev-Accounttype not defined");
        }

        private IMandatoryClient GetMandatoryClient()
        {
            return _baseProcessingResult.GetMainAccountTypes().Select(at => at.MandatoryClient).Distinct().Single();
        }

        private IEnumerable<AssistentAccountInformationRow> GetToProcessOrderedByAccountNumber(IEnumerable<AssistentAccountInformationRow> accountInformations, LegalForm legalForm)
        {
            // For example, type 1 account 20 comes before type 2 account 5, because account number
            // only orders rows that have the same type.
            return accountInformations.Where(ai => ai.ToProcess(legalForm))
                .OrderBy(
                    ai => ai.AccountTypeNumber
                    )
                .ThenBy(
                ai => ai.AccountNumber
                );
        }

        private bool IsImpersonalAccount(AssistentAccountInformationRow accountInformation)
        {
            return accountInformation.AccountTypeNumber == _defaults.AccountTypeCategoryAssetNotUseOpenItem
                   || accountInformation.AccountTypeNumber == _defaults.AccountTypeCategoryAssetUseOpenItem
                   || accountInformation.AccountTypeNumber == _defaults.AccountTypeCategoryNominalNotUseOpenItem;
        }

        private bool IsPersonalAccount(AssistentAccountInformationRow accountInformation)
        {
            return (accountInformation.AccountTypeNumber == _defaults.AccountTypeNumberCreditor
                    || accountInformation.AccountTypeNumber == _defaults.AccountTypeNumberDebitor);
        }

        internal ITemplateProcessorSolutionResult ProcessTemplate(List<AssistentAccountInformationRow> accountInformations)
        {
            // Initialize
            _result = new TemplateProcessorSolutionResult();

            // Process
            CreateDatevAccountsAndMappings(accountInformations);

            // Return
            return _result;
        }
    }
}
