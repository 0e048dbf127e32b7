/*
 * Builds account types, default account classes and accounts for one mandatory client from
 * translated template rows, and collects every created object in an
 * AssistentTemplateProcessorResult for the caller to save. ProcessTemplate first creates the
 * debitor and creditor types and a type per distinct template type number, each with one default
 * class, and then the accounts for the rows that apply to the legal form. Accounts find their
 * class by type number in the result, so the types must exist before the accounts. The numbers and
 * padding rules come from the AssistentDefaults passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Base.CreateMandatoryClient
{
    public class TemplateProcessor
    {
        #region fields

        private readonly Lib.Classes.AssistentDefaults _defaults;

        private readonly IMandatoryClient _mandatoryClient;

        /// <summary>
        /// Replaced on every ProcessTemplate call; the private methods write into the current
        /// instance.
        /// </summary>
        private AssistentTemplateProcessorResult _result;

        #endregion fields

        #region ctor

        public TemplateProcessor(Lib.Classes.AssistentDefaults defaults, IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(defaults, "defaults");
            Condition.ArgumentIsNotNull(mandatoryClient, "mandatoryClient");

            _defaults = defaults;
            _mandatoryClient = mandatoryClient;
        }

        #endregion ctor

        #region public

        public AssistentTemplateProcessorResult ProcessTemplate(List<AssistentAccountInformationRow> accountInformations, LegalForm legalForm)
        {
            _result = new AssistentTemplateProcessorResult(legalForm);

            CreateMainAccountTypesAndDefaultClasses(accountInformations);
            CreateMainAccounts(accountInformations);

            return _result;
        }

        #endregion public

        #region private

        private void CreateAccountData(MainAccount account, AssistentAccountInformationRow accountInformation)
        {
            string accountNumber = GetCustomizedCAccountNumber(accountInformation.AccountNumber);
            AccountCategory accountCategory = GetAccountCategory(accountInformation.AccountTypeNumber);

            // The account data gets an empty description, today's date and
            // SubtotalCondition.Normal.
            AccountData accountData = new AccountData(account, accountNumber, accountInformation.AccountName, "", DateTime.Today, accountCategory, SubtotalCondition.Normal, false, true, true);
            account.Add(accountData);
            _result.Add(accountData);
        }

        /// <summary>
        /// Creates a main type with its default class, an open-item type derived from it with empty
        /// number, name and description, and a rule linking the two.
        /// </summary>
        private void CreateAccountTypOpenItemSupported(string number)
        {
            IMainAccountType mainAccountType = CreateMainAccountType(number);

            IOpenItemAccountType openItemAccountType = _mandatoryClient.CreateOpenItemAccountType(mainAccountType);
            AccountTypeData accountTypeData = new AccountTypeData(openItemAccountType, "", "", "", true);
            openItemAccountType.Add(accountTypeData);
            _result.Add(openItemAccountType);
            _result.Add(accountTypeData);
            _result.Add(new AccountTypeRule(mainAccountType, openItemAccountType));
        }

        private void CreateDefaultAccountClass(IAccountType accountType, string number, string name)
        {
            // Each type gets exactly one class with the type's own number and name, which
            // GetAccountClass later finds by that number.
            AccountClass accountClass = new AccountClass(accountType);
            AccountClassData accountClassData = new AccountClassData(accountClass, number, name, "");
            accountClass.Add(accountClassData);
            _result.Add(accountClass);
            _result.Add(accountClassData);
        }

        private void CreateMainAccount(AssistentAccountInformationRow accountInformation, AccountClass accountClass)
        {
            MainAccount mainAccount = new MainAccount(accountClass);
            _result.Add(mainAccount, accountInformation);
            CreateAccountData(mainAccount, accountInformation);
        }

        private IMainAccountType CreateMainAccountType(string number, bool isManaged = false)
        {
            IMainAccountType mainAccountType = _mandatoryClient.CreateMainAccountType(isManaged);
            string name = GetAccountTypeName(number);
            AccountTypeData accountTypeData = new AccountTypeData(mainAccountType, number, name, "", true);
            mainAccountType.Add(accountTypeData);
            _result.Add(mainAccountType);
            _result.Add(accountTypeData);

            CreateDefaultAccountClass(mainAccountType, number, name);

            return mainAccountType;
        }

        private void CreateMainAccountTypesAndDefaultClasses(IEnumerable<AssistentAccountInformationRow> accountInformations)
        {
            CreateAccountTypOpenItemSupported(_defaults.AccountTypeNumberDebitor);

            CreateAccountTypOpenItemSupported(_defaults.AccountTypeNumberCreditor);
            // Distinct keeps one type per number. Template numbers equal to the debitor or
            // creditor number are skipped, because those types already exist.
            IEnumerable<string> numbers = accountInformations.Select(ai => ai.AccountTypeNumber).Distinct()
                .Where(n => n != _defaults.AccountTypeNumberDebitor && n != _defaults.AccountTypeNumberCreditor);
            foreach (string number in numbers)
            {
                // Only this one category number gets an open-item type besides debitor and
                // creditor; every other number gets a plain main type.
                if (number == _defaults.AccountTypeCategoryAssetUseOpenItem)
                {
                    CreateAccountTypOpenItemSupported(number);
                }
                else
                {
                    _ = CreateMainAccountType(number);
                }
            }
        }

        private void CreateMainAccounts(IEnumerable<AssistentAccountInformationRow> accountInformations)
        {
            IEnumerable<AssistentAccountInformationRow> toProcess = GetToProcessOrderedByAccountNumber(accountInformations, _result.LegalForm);
            List<AssistentAccountInformationRow> accountInformationList = toProcess.ToList();
            foreach (AssistentAccountInformationRow accountInformation in accountInformationList)
            {
                AccountClass accountClass = GetAccountClass(accountInformation.AccountTypeNumber);
                // Rows whose type number has no class in the result are skipped without creating
                // an account.
                if (accountClass == null)
                {
                    continue;
                }

                // A row becomes a split account only when it allows splitting and its type is the
                // asset type without open items; any other row becomes a plain main account.
                if (accountInformation.IsPossibleSplitAccount && IsAccountTypeForSplit(accountInformation.AccountTypeNumber))
                {
                    CreateSplitAccount(accountInformation, accountClass);
                    continue;
                }

                CreateMainAccount(accountInformation, accountClass);
            }
        }

        private void CreateSplitAccount(AssistentAccountInformationRow accountInformation, AccountClass accountClass)
        {
            // When the row says the split is not calculated, the base percentage is 0, otherwise
            // it equals the split percentage.
            decimal percentBase = accountInformation.SplitNotCalculate() ? 0 : accountInformation.GetPercentSplit();
            MainAccount mainAccount = MainAccount.CreateSplitAccount(accountClass, percentBase, accountInformation.GetPercentSplit());
            _result.Add(mainAccount, accountInformation);
            CreateAccountData(mainAccount, accountInformation);
        }

        private AccountCategory GetAccountCategory(string accountTypeNumber)
        {
            // Only the nominal type number gives Nominal; every other number, debitor and creditor
            // included, gives Asset.
            return accountTypeNumber == _defaults.AccountTypeCategoryNominalNotUseOpenItem ? AccountCategory.Nominal : AccountCategory.Asset;
        }

        private AccountClass GetAccountClass(string accountTypeNumber)
        {
            return _result.GetAccountClass(accountTypeNumber);
        }

        private string GetAccountTypeName(string number)
        {
            if (number == _defaults.AccountTypeNumberDebitor)
            {
                return Properties.Resources.AccountTypeNameDebitors;
            }
            if (number == _defaults.AccountTypeNumberCreditor)
            {
                return Properties.Resources.AccountTypeNameCreditors;
            }
            if (number == _defaults.AccountTypeCategoryAssetNotUseOpenItem)
            {
                return Properties.Resources.DefaultAccountTypeName30;
            }
            if (number == _defaults.AccountTypeCategoryAssetUseOpenItem)
            {
                return Properties.Resources.DefaultAccountTypeName31;
            }

            // Numbers matching none of the defaults get the shared generic type name.
            return number == _defaults.AccountTypeCategoryNominalNotUseOpenItem ? Properties.Resources.DefaultAccountTypeName33 : Properties.Resources.DefaultAccountTypeName;
        }

        private string GetCustomizedCAccountNumber(string number)
        {
            // Pads left to the prefix length, then right to the postfix length; neither call
            // shortens a longer number. With prefix length 6 and '0', "1200" becomes "001200", and
            // with postfix length 8 and '0' it becomes "00120000".
            return number.PadLeft(_defaults.AccountLengthPrefixing, _defaults.NumberPrefix).PadRight(_defaults.AccountLengthPostfixing, _defaults.NumberPostfix);
        }

        private IEnumerable<AssistentAccountInformationRow> GetToProcessOrderedByAccountNumber(IEnumerable<AssistentAccountInformationRow> accountInformations, LegalForm legalForm)
        {
            // Sorting is by string, not by value, so type "4" comes after type "10".
            return accountInformations.Where(ai => ai.ToProcess(legalForm)).OrderBy(ai => ai.AccountTypeNumber).ThenBy(ai => ai.AccountNumber);
        }

        private bool IsAccountTypeForSplit(string accountTypeNumber)
        {
            return accountTypeNumber == _defaults.AccountTypeCategoryAssetNotUseOpenItem;
        }

        #endregion private
    }
}
