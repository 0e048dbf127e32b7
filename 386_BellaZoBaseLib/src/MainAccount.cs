/*
 * Main account that can be split, can lead open items and keeps track of the accounts its rules
 * link it to. The account class must have a main account type, which the private Type cast relies
 * on. BeforeAdd screens every incoming rule and adds branch targets in the open-item degree and
 * split targets to two caches, and AfterRuleDeleted removes them again with the same tests. An
 * account made through CreateSplitAccount accepts only source and contra rules, while others
 * accept branches, splits and contras. Split and the two percentages are set only in
 * SetupAsSplitAccount.
 */
#region Using

using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

#endregion

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Ein Hauptkonto.
    /// </summary>
    public class MainAccount: TermOfPaymentAccount, IMainAccount
    {
        #region Constructors

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="accountClass">Kontenklasse.</param>
        public MainAccount(AccountClass accountClass): base(accountClass)
        {
            // Runs after the base constructor, so an invalid class fails only after base
            // construction.
            ShouldBeMain(accountClass);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Erstellt ein gesplittetes Hauptkonto.
        /// </summary>
        public static MainAccount CreateSplitAccount(AccountClass accountClass, decimal percentBook, decimal percentCalc)
        {
            // The checks run before any object is built, so bad input creates no account.
            ShouldBeMain(accountClass);
            // Zero passes, and no upper limit is checked.
            ShouldNotBeNegative(percentBook);
            ShouldNotBeNegative(percentCalc);
            var mainAccount = new MainAccount(accountClass);
            SetupAsSplitAccount(mainAccount, percentBook, percentCalc);
            return mainAccount;
        }

        private static bool IsContra(Rule rule)
        {
            return (rule.Type == RuleType.Contra);
        }

        private static bool IsMain(AccountClass accountClass)
        {
            return accountClass.Type is IMainAccountType;
        }

        /// <summary>
        /// Example: percentages 50 and 50 give PercentAllowBook true and PercentString "50.00 %";
        /// 40 and 60 give false and "60.00 % (40.00 %)", using the current culture's decimal
        /// separator. PercentCalc 0 always makes PercentAllowBook false.
        /// </summary>
        private static void SetupAsSplitAccount(MainAccount mainAccount, decimal percentBook, decimal percentCalc)
        {
            mainAccount.Split = true;
            mainAccount.PercentBook = percentBook;
            mainAccount.PercentCalc = percentCalc;
        }

        private static void ShouldBeMain(AccountClass accountClass)
        {
            Condition.ArgumentIs(accountClass, IsMain, nameof(accountClass), "Kontenklasse muss in der Hauptkontenstufe liegen.");
        }

        private static void ShouldNotBeNegative(decimal value)
        {
            // Passes for value >= 0; a negative value fails the range condition.
            Condition.ArgumentIsInRangeIf(value, value >= 0, nameof(value), "Prozentsatz darf nicht negativ sein.");
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Liefert alle nicht gelöschten Splitkonten.
        /// </summary>
        public IEnumerable<IMainAccount> AccountsSplit => _cachedSplitAccounts.Available();

        /// <summary>
        /// Liefert die Postenkontenfunktion aus den Kontenfunktionen dieses Kontos.
        /// </summary>
        public IOpenItemAccountType OpenItemAccountType => ((IAccountType)Type).GetSet().OfType<IOpenItemAccountType>().SingleOrDefault();

        /// <summary>
        /// Liefert die OP-Klasse. Ist sie nicht verfügbar, wird null zurückgegeben.
        /// </summary>
        public AccountClass OpenItemClass => _cachedOpenItems.Select(a => a.Class).Distinct().SingleOrDefault();

        /// <summary>
        /// Zusatzschalter: Prozentbuchung zulässig.
        /// </summary>
        public bool PercentAllowBook => PercentCalc != decimal.Zero && PercentBook == PercentCalc;

        /// <summary>
        /// Zusatzschalter: Splitbuchungsprozentsatz
        /// </summary>
        public decimal PercentBook { get; private set; }

        /// <summary>
        /// Zusatzschalter: Splitkalkulationsprozentsatz
        /// </summary>
        public decimal PercentCalc { get; private set; }

        /// <summary>
        /// Ermittelt die Prozentdaten des gesplitteten Kontos als Zeichenfolge.
        /// </summary>
        public string PercentString => PercentCalc.ToString("00.00") + (PercentCalc != PercentBook ? " % (" + PercentBook.ToString("00.00") + " %)" : " %");

        /// <summary>
        /// Zusatzschalter: Gesplittetes Konto.
        /// </summary>
        public bool Split { get; private set; }

        /// <summary>
        /// Liefert den im aktuellsten Datensatz festgelegte Buchungsseite für Splitbuchungen.
        /// </summary>
        public SubtotalCondition SplitSide => FromLastData(d => d.SplitSide, SubtotalCondition.Normal);

        /// <summary>
        /// Liefert die Kontofunktion bzw. den Kontotyp als IMainAccountType.
        /// </summary>
        private IMainAccountType Type => (IMainAccountType)base.Type;

        /// <summary>
        /// Zusatzschalter: Ist Splitkonto?
        /// </summary>
        public bool UseAnySplits => AccountsSplit.Any();

        /// <summary>
        /// Zusatzschalter: Postenkonto.
        /// </summary>
        public bool UseOpenItems => Type.OpenItem;

        #endregion

        #region Methods

        /// <summary>
        /// Ermittelt, ob für die angegebene Buchungsseite Splitbuchungen unterstützt werden.
        /// </summary>
        /// <param name="accountingSide">Die zu testende Buchungsseite.</param>
        public bool UseSplits(AccountingSide accountingSide)
        {
            // Example: SplitSide DebitOnly with a credit side gives false. Any SplitSide value
            // other than Normal, DebitOnly or CreditOnly also gives false, and with no available
            // split account the answer is always false.
            if (!UseAnySplits)
                return false;
            if (SplitSide == SubtotalCondition.Normal)
                return true;
            if (SplitSide == SubtotalCondition.DebitOnly)
                return accountingSide == AccountingSide.Debit;
            return (SplitSide == SubtotalCondition.CreditOnly) && accountingSide == AccountingSide.Credit;
        }

        protected override void AfterRuleDeleted(Rule rule)
        {
            // Only branch rules to open items and split rules touch the caches; other deleted
            // rules change nothing here.
            UpdateCachedAccountsAfterRuleHasBeenRemoved(rule);
        }

        protected override void BeforeAdd(Rule rule)
        {
            // Split accounts and ordinary main accounts accept different rule kinds; a rejected
            // rule throws before it reaches any cache.
            if (Split)
                BeforeAddRuleWhenSplit(rule);
            else
                BeforeAddRuleWhenNotSplit(rule);
        }

        /// <summary>
        /// Liefert die CL-Zeilen.
        /// </summary>
        public IEnumerable<Rule> GetAvailableContraRules()
        {
            return GetAvailableRules().Where(r => r.Type == RuleType.Contra);
        }

        /// <summary>
        /// Liefert das nicht gelöschte OP-Konto mit der angegebenen Nummer.
        /// </summary>
        public IOpenItemAccount GetAvailableOpenItemByNumber(string number)
        {
            // Throws an invalid-operation condition when the account type does not lead open
            // items, even if open items are cached.
            Condition.IsValidOperationIf(UseOpenItems, "Dieses Konto führt keine Offenen Posten.");
            return GetAvailableOpenItems().ByNumber(number);
        }

        /// <summary>
        /// Liefert alle nicht gelöschten OP-Konten.
        /// </summary>
        public IEnumerable<IOpenItemAccount> GetAvailableOpenItems()
        {
            return _cachedOpenItems.Available();
        }

        /// <summary>
        /// Liefert die CL-Buchungszeilen.
        /// </summary>
        public IEnumerable<IMainAccount> GetContras()
        {
            // Built into a list right away, unlike GetSources and GetSplits, which stay lazy and
            // re-read the rules on each enumeration.
            return Rule.GetAccounts(GetAvailableContraRules(), this).Cast<IMainAccount>().ToList();
        }

        /// <summary>
        /// Liefert die mit dieser Kontenfunktion verbundenen Quellzeilen.
        /// </summary>
        public IEnumerable<IMainAccount> GetSources()
        {
            // Mirrors GetSplits with the rule sides swapped.
            return Rule.GetAccounts(GetAvailableRules(RuleType.Split, RuleSide.SecondOnly), RuleSide.FirstOnly).Cast<IMainAccount>();
        }

        /// <summary>
        /// Ermittelt die Splitzeilen bzw. Hauptkonten, denen dieses Konto
        /// als Quellzeilen gebucht wurde.
        /// </summary>
        public IEnumerable<IMainAccount> GetSplits()
        {
            return Rule.GetAccounts(GetAvailableRules(RuleType.Split, RuleSide.FirstOnly), RuleSide.SecondOnly).Cast<IMainAccount>();
        }

        private void BeforeAddBranchToOpenItem(Rule rule)
        {
            // The open item is taken from Account2, so this account is assumed to be Account1. The
            // class check runs before caching, so a rejected open item leaves the cache unchanged.
            var openItem = (IOpenItemAccount)rule.Account2;
            ShouldBeInOpenItemClass(openItem);
            _cachedOpenItems.Add(openItem);
        }

        private void BeforeAddRuleWhenNotSplit(Rule rule)
        {
            // Accepted here: branch to an open item (cached), split to a split account (cached),
            // branch to an internal account and contra. Anything else throws ArgumentException.
            if (IsBranchToOpenItem(rule))
                BeforeAddBranchToOpenItem(rule);
            else if (IsSplit(rule))
                BeforeAddSplit(rule);
            else if (!IsBranchToInternal(rule) && !IsContra(rule))
                throw new System.ArgumentException("Unzulässige Regel");
        }

        private void BeforeAddRuleWhenSplit(Rule rule)
        {
            // A split account takes only rules that feed it from a non-split account, plus contra
            // rules.
            if (!IsSource(rule) && !IsContra(rule))
                throw new System.ArgumentException("Unzulässige Regel");
        }

        private void BeforeAddSplit(Rule rule)
        {
            var split = (IMainAccount)rule.Account2;
            // Changed is raised only when the first split account arrives. Example: with an empty
            // cache, the first add raises it; a second add does not.
            var oldUseAnySplits = UseAnySplits;
            _cachedSplitAccounts.Add(split);
            if (!oldUseAnySplits)
                OnChanged(System.EventArgs.Empty);
        }

        private bool IsBranchToInternal(Rule rule)
        {
            return rule.Type == RuleType.Branch && rule.GetComplementary(this).Degree == AccountDegree.Internal;
        }

        private bool IsBranchToOpenItem(Rule rule)
        {
            return rule.Type == RuleType.Branch && rule.GetComplementary(this).Degree == AccountDegree.OpenItem;
        }

        private bool IsSource(Rule rule)
        {
            // The && order makes sure Account1 is cast only after its degree is known to be
            // Double; IsSplit is the mirror test from the feeding side.
            return rule.Type == RuleType.Split && rule.Account2 == this && rule.Account1.Degree == AccountDegree.Double && !((IMainAccount)rule.Account1).Split;
        }

        private bool IsSplit(Rule rule)
        {
            return rule.Type == RuleType.Split && rule.Account1 == this && rule.Account2.Degree == AccountDegree.Double && ((IMainAccount)rule.Account2).Split;
        }

        private void RemoveCachedOpenItem(Rule branchRuleToOpenItem)
        {
            // Uses the same side as BeforeAddBranchToOpenItem, so the entry cached on add is the
            // one removed.
            var openItem = (IOpenItemAccount)branchRuleToOpenItem.Account2;
            _cachedOpenItems.Remove(openItem);
        }

        private void RemoveCachedSplit(Rule splitRule)
        {
            var split = (IMainAccount)splitRule.Account2;
            _cachedSplitAccounts.Remove(split);
        }

        private void ShouldBeInOpenItemClass(IOpenItemAccount openItem)
        {
            // With no open item cached yet, OpenItemClass is null and any class passes. After
            // that, only the class of the first cached item is accepted: with class K first, an
            // item in class L is rejected.
            Condition.ArgumentIs(openItem, oi => OpenItemClass.IsNull() || oi.Class == OpenItemClass, nameof(openItem),
                "Der Offene Posten liegt nicht in der Postenkontenklasse dieses Kontos.");
        }

        private void UpdateCachedAccountsAfterRuleHasBeenRemoved(Rule rule)
        {
            if (IsBranchToOpenItem(rule))
                RemoveCachedOpenItem(rule);
            else if (IsSplit(rule))
                RemoveCachedSplit(rule);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Kept only through BeforeAdd and AfterRuleDeleted; readers filter through Available(), so
        /// entries for deleted accounts are skipped rather than removed.
        /// </summary>
        private readonly List<IOpenItemAccount> _cachedOpenItems = new List<IOpenItemAccount>();
        private readonly List<IMainAccount> _cachedSplitAccounts = new List<IMainAccount>();

        #endregion
    }
}
