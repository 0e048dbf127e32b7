/*
 * Collects, for one legal form, the master data a template processing step creates but has not yet
 * stored: account types, type data, type rules, account classes, class data, account data, and
 * main accounts keyed by the template row they came from. The Add overloads append to the list
 * chosen by the argument's static type, and the Get methods return the collected items. HasAccount
 * and GetAccount let a caller find the account already made for a row before it builds another.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Die Stammdaten, die der Assistent aus einer Kontenrahmen-Vorlage für einen neuen Mandanten
    /// erzeugt, noch ungespeichert, und die Zuordnung der Vorlagenzeilen zu ihren Konten.
    /// </summary>
    public class AssistentTemplateProcessorResult
    {
        private readonly List<AccountClassData> _accountClassDatas = new List<AccountClassData>();
        private readonly List<AccountClass> _accountClasses = new List<AccountClass>();
        private readonly List<AccountData> _accountDatas = new List<AccountData>();
        /// <summary>
        /// Keyed by template row, so each row maps to at most one account.
        /// </summary>
        private readonly Dictionary<AssistentAccountInformationRow, MainAccount> _accounts = new Dictionary<AssistentAccountInformationRow, MainAccount>();
        private readonly List<AccountTypeRule> _accountTypeRules = new List<AccountTypeRule>();
        private readonly List<AccountTypeData> _accountTypesDatas = new List<AccountTypeData>();
        private readonly List<IMainAccountType> _mainAccountTypes = new List<IMainAccountType>();
        private readonly List<IOpenItemAccountType> _openItemAccountTypes = new List<IOpenItemAccountType>();

        public AssistentTemplateProcessorResult(LegalForm legalForm)
        {
            LegalForm = legalForm;
        }

        public LegalForm LegalForm { get; }

        /// <summary>
        /// Overload resolution picks the list; an object typed as both IMainAccountType and
        /// IOpenItemAccountType makes the call ambiguous unless cast to one of them.
        /// </summary>
        public void Add(IMainAccountType accountType) => _mainAccountTypes.Add(accountType);

        public void Add(IOpenItemAccountType accountType) => _openItemAccountTypes.Add(accountType);

        public void Add(AccountTypeData accountTypeData) => _accountTypesDatas.Add(accountTypeData);

        public void Add(AccountTypeRule accountTypeRule) => _accountTypeRules.Add(accountTypeRule);

        public void Add(AccountClass accountClass) => _accountClasses.Add(accountClass);

        public void Add(AccountClassData accountClassData) => _accountClassDatas.Add(accountClassData);

        public void Add(AccountData accountData) => _accountDatas.Add(accountData);

        public void Add(MainAccount account, AssistentAccountInformationRow accountInformation)
        {
            Condition.ArgumentIsNotNull(account, nameof(account));
            Condition.ArgumentIsNotNull(accountInformation, nameof(accountInformation));

            // Dictionary.Add throws when the row already has an account, so HasAccount tells
            // whether a row is still free.
            _accounts.Add(accountInformation, account);
        }

        public bool HasAccount(AssistentAccountInformationRow accountInformation) => _accounts.ContainsKey(accountInformation);

        /// <summary>
        /// The indexer throws KeyNotFoundException for a row without an account; call HasAccount
        /// first.
        /// </summary>
        public MainAccount GetAccount(AssistentAccountInformationRow accountInformation) => _accounts[accountInformation];

        /// <summary>
        /// Die erste Kontenklasse des Hauptkontotyps mit dieser Nummer; null, wenn es keine gibt.
        /// </summary>
        public AccountClass GetAccountClass(string accountTypeNumber)
        {
            // Only classes whose type is a main account type count, and the numbers are compared
            // ordinally; with two classes of type "1", the one added first is returned.
            return _accountClasses.FirstOrDefault(c => c.Type is IMainAccountType && c.Type.Number == accountTypeNumber);
        }

        public IEnumerable<AccountClassData> GetAccountClassDatas() => _accountClassDatas;

        public IEnumerable<AccountClass> GetAccountClasses() => _accountClasses;

        public IEnumerable<AccountData> GetAccountDatas() => _accountDatas;

        public IEnumerable<AccountTypeRule> GetAccountTypeRules() => _accountTypeRules;

        public IEnumerable<AccountTypeData> GetAccountTypesDatas() => _accountTypesDatas;

        /// <summary>
        /// Returns the accounts in dictionary value order, which the dictionary does not promise to
        /// match the order of the Add calls.
        /// </summary>
        public IEnumerable<MainAccount> GetMainAccounts() => _accounts.Values;

        public IEnumerable<IMainAccountType> GetMainAccountTypes() => _mainAccountTypes;

        public IEnumerable<IOpenItemAccountType> GetOpenItemAccountTypes() => _openItemAccountTypes;
    }
}
