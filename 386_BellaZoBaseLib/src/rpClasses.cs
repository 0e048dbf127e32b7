/*
 * Declares the accounting model and its plugin contracts. The model interfaces are linked: a
 * mandatory client creates, adds and removes account types and balance dates, an account type
 * lists its accounts, a main account exposes its open-item accounts and splits, and an open-item
 * account points back to its main account. Transaction data is divided into sink interfaces for
 * writing and source interfaces for reading. Real-data and dynamic-data sinks and a real-data
 * source extend them, and the facade gathers members of both sides behind one plugin. Pipe and
 * veto plugins each have an invoker whose members take matching arguments.
 */
using MelnoFen.Kernel.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Root account contract, which IMainAccount, IOpenItemAccount and ITermOfPaymentAccount all
    /// extend; IVersionedDataObject&lt;AccountData&gt; ties each account to the AccountData type
    /// that those derived interfaces share.
    /// </summary>
    public interface IAccount : MelnoFen.Lib.INumberNameDescriptionObject, MelnoFen.Lib.ITagHolderObject,
        MelnoFen.Lib.IUserDeletableObject, MelnoFen.Lib.IUserCreatedObject, MelnoFen.Lib.IIdObject, System.IComparable,
        MelnoFen.Lib.IPackageExecutionObject, MelnoFen.Lib.IChangeableObject, MelnoFen.Lib.IHistoryObject, MelnoFen.Lib.IVersionedDataObject<AccountData>, MelnoFen.Lib.IChild
    {
        /// <summary>
        /// Handlers receive the Rule wrapped in TypedEventArgs&lt;Rule&gt;, the same element type
        /// that Add(Rule) accepts.
        /// </summary>
        event EventHandler<MelnoFen.Lib.TypedEventArgs<Rule>> AddedRule;

        /// <summary>
        /// A Display attribute with ResourceType and Name reads its caption from the static
        /// property of that name on the Resources class, so each key must exist there or caption
        /// lookup throws at run time; the same pattern holds for every Display attribute in this
        /// file.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameCategory")]
        AccountCategory Category { get; }
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameAccountClass")]
        AccountClass Class { get; }
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameAccountDegree")]
        AccountDegree Degree { get; }
        bool IsLocked { get; }
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameMandatoryClient")]
        IMandatoryClient MandatoryClient { get; }
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameAccountType")]
        IAccountType Type { get; }

        void Add(Rule rule);
        IEnumerable<Rule> GetAvailableBranchRules();
        /// <summary>
        /// Takes one value each of the RuleType and RuleSide enums declared further down;
        /// GetRules(RuleType) takes a type but no side.
        /// </summary>
        IEnumerable<Rule> GetAvailableRules(RuleType type, RuleSide side);
        IEnumerable<Rule> GetAvailableRules();
        IEnumerable<Rule> GetRules();
        IEnumerable<Rule> GetRules(RuleType type);
        IEnumerable<IAccount> GetSet();
        /// <summary>
        /// Redeclaring ToString adds no obligation, because every class already inherits
        /// object.ToString, which satisfies this member implicitly.
        /// </summary>
        string ToString();
        /// <summary>
        /// Has the same signature as IFormattable.ToString, but IAccount does not extend
        /// IFormattable, so string.Format and interpolation reach this overload only if the
        /// implementing class also declares IFormattable.
        /// </summary>
        string ToString(string format, IFormatProvider formatProvider);
        string ToStringExtendedIgnoreAccountType();
        string ToStringRpic();
        string ToStringRpicLong();
        string ToStringRpicLong(int maxLength);
        string ToStringRpicNumberComplete();
        string ToStringRpicNumberSingleMandatoryClient();
        string ToStringSingleMandatoryClient();
    }
    /// <summary>
    /// Account-type contract; unlike IAccount it is also an IParent, and IMainAccountType and
    /// IInternalAccountType build on it.
    /// </summary>
    public interface IAccountType : MelnoFen.Lib.IUserDeletableObject, MelnoFen.Lib.IUserCreatedObject, MelnoFen.Lib.IIdObject, System.IComparable,
        MelnoFen.Lib.IPackageExecutionObject, MelnoFen.Lib.IChangeableObject, MelnoFen.Lib.IHistoryObject, MelnoFen.Lib.IVersionedDataObject<AccountTypeData>, MelnoFen.Lib.IChild, MelnoFen.Lib.IParent,
        MelnoFen.Lib.INumberNameDescriptionObject, MelnoFen.Lib.ITagHolderObject
    {
        /// <summary>
        /// Marked Obsolete with no message and no error flag, so existing reads still build but
        /// raise a warning; IAccount.Degree and the mandatory client's ByDegree lookups also work
        /// with AccountDegree.
        /// </summary>
        [Obsolete]
        AccountDegree Degree { get; }
        bool AnyNotLockedAccountAvailable { get; }
        bool IsManaged { get; }
        IMainAccountType Main { get; }
        IMandatoryClient MandatoryClient { get; }
        bool OnlyLockedAccountsAvailable { get; }

        void Add(AccountClass accountClass);
        void Add(AccountTypeRule accountTypeRule);
        bool Contains(AccountClass accountClass);
        IEnumerable<AccountClass> GetAccountClasses();
        IEnumerable<IAccount> GetAccounts();
        /// <summary>
        /// Returns AccountTypeRule items, the type that Add(AccountTypeRule) accepts, whereas the
        /// rule members of IAccount use Rule.
        /// </summary>
        IEnumerable<AccountTypeRule> GetAvailabeRules();
        /// <summary>
        /// The number is passed as a string; HasAvailableAccountWithNumber reports existence for
        /// the same kind of number as a bool.
        /// </summary>
        IAccount GetAvailableAccountByNumber(string number);
        IEnumerable<AccountClass> GetAvailableAccountClasses();
        IEnumerable<IAccount> GetAvailableAccounts();
        IEnumerable<IAccount> GetAvailableAccountsNotLocked();
        IEnumerable<IAccountType> GetRuleAccountTypes();
        IEnumerable<AccountTypeRule> GetRules();
        IEnumerable<IAccountType> GetSet();
        bool HasAvailableAccountWithNumber(string number);
    }
    /// <summary>
    /// Also implements IDefaultObject, as IDocumentType does; the default unit itself is supplied
    /// by IPluginDefaultAccountingUnitResolver and pushed into controls through
    /// IControlDefaultAccountingUnit.
    /// </summary>
    public interface IAccountingUnit : MelnoFen.Lib.IUserDeletableObject, MelnoFen.Lib.IUserCreatedObject, MelnoFen.Lib.IIdObject, System.IComparable, 
        MelnoFen.Lib.IPackageExecutionObject, MelnoFen.Lib.IChangeableObject, MelnoFen.Lib.IHistoryObject, MelnoFen.Lib.INumberNameDescriptionObject, MelnoFen.Lib.IVersionedDataObject<AccountingUnitData>, MelnoFen.Lib.IDefaultObject
    {
        string Abbreviation { get; }
        byte Exponent { get; }
        decimal Factor { get; }
        decimal MinStep { get; }

        /// <summary>
        /// Spezielle NumberFormatInfo für die ApplyFactor-Methoden der AccountingUnit
        /// </summary>
        System.Globalization.NumberFormatInfo NumberFormatInfo { get; }

        /// <summary>
        /// The overload is chosen by argument type: 5 binds here and 5L binds to the long overload,
        /// both returning decimal, while 5m binds to Convert(decimal) and returns long, so the raw
        /// side is integral and the converted side is decimal.
        /// </summary>
        decimal Convert(int rawAmount);
        decimal Convert(long rawAmount);
        long Convert(decimal amount);
        decimal Parse(string sAmount, bool includesAbbreviation);
        /// <summary>
        /// Only this overload and its TryParse twin take percentBase and arithmeticBase; the
        /// two-argument forms take neither.
        /// </summary>
        decimal Parse(string sAmount, bool includesAbbreviation, decimal percentBase, decimal arithmeticBase);
        /// <summary>
        /// Both TryParse overloads follow the try-pattern shape, a bool result with the parsed
        /// value in the out parameter, and they mirror the two Parse overloads.
        /// </summary>
        bool TryParse(string sAmount, bool includesAbbreviation, decimal percentBase, decimal arithmeticBase, out decimal amount);
        decimal Round(decimal d);
        decimal ToDefaultAccountingUnit(decimal amount);
        decimal ToQuantity(decimal amount);
        string ToString(decimal value);
        bool TryParse(string s, bool includesAbbreviation, out decimal amount);
    }
    /// <summary>
    /// Drop-target contract for a control that shows accounting circles. It receives the solver
    /// plugins through Set, and each solver's ExecuteDrop gets this interface back as
    /// controlDestination, so solver and control can call each other.
    /// </summary>
    public interface IControlDragDropToAccountingCircle
    {
        void Set(IPluginDragDropToAccountingCircleSolver[] solvers);
        void UpdateDynamicColumns(AccountingCircle accountingCircle);
        /// <summary>
        /// Takes the circle to remove first and the circle to add second; both share the same type,
        /// so swapped arguments still compile.
        /// </summary>
        void Replace(AccountingCircle circleToRemove, AccountingCircle circleToAdd);
    }
    /// <summary>
    /// Document-type contract; AutoGeneration is the condition that names
    /// DraftUseExistingDocumentNumberIfAutoGeneration on the facade and
    /// BookUseExistingDocumentNumberIfAutoGeneration on the dynamic-data sink.
    /// </summary>
    public interface IDocumentType : MelnoFen.Lib.INumberNameDescriptionObject, MelnoFen.Lib.ITagHolderObject, MelnoFen.Lib.IUserDeletableObject, MelnoFen.Lib.IUserCreatedObject, MelnoFen.Lib.IIdObject, System.IComparable, 
        MelnoFen.Lib.IPackageExecutionObject, MelnoFen.Lib.IChangeableObject, MelnoFen.Lib.IHistoryObject, MelnoFen.Lib.IVersionedDataObject<DocumentTypeData>, MelnoFen.Lib.IDefaultObject
    {
        bool AutoGeneration { get; }
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNamePattern")]
        string Pattern { get; }

        bool IsBookingDependent();
    }
    public interface IFormManagement
    {
        /// <summary>
        /// Read-only here; IPluginManagementControlMandatoryClient declares the same AccountDegree
        /// property with a setter.
        /// </summary>
        AccountDegree AccountDegree { get; }
    }
    /// <summary>
    /// Internes Konto stellt ein nicht Debitor- oder Kreditorkonto dar.
    /// </summary>
    public interface IInternalAccountType : ISecondaryAccountType, IAccountType, MelnoFen.Lib.IUserDeletableObject, MelnoFen.Lib.IUserCreatedObject, MelnoFen.Lib.IIdObject, System.IComparable,
        MelnoFen.Lib.IPackageExecutionObject, MelnoFen.Lib.IChangeableObject, MelnoFen.Lib.IHistoryObject, MelnoFen.Lib.IVersionedDataObject<AccountTypeData>, MelnoFen.Lib.IChild, MelnoFen.Lib.IParent,
        MelnoFen.Lib.INumberNameDescriptionObject, MelnoFen.Lib.ITagHolderObject
    {
        /// <summary>
        /// Typed as IAccountType while successors are IInternalAccountType, so a predecessor may be
        /// any account type but a successor is always internal.
        /// </summary>
        IAccountType Predecessor { get; }

        IEnumerable<IInternalAccountType> GetAvailableSuccessors();
    }
    /// <summary>
    /// Fachstamm- oder Hauptkonto
    /// </summary>
    public interface IMainAccount : ITermOfPaymentAccount, IAccount,MelnoFen.Lib.INumberNameDescriptionObject, MelnoFen.Lib.ITagHolderObject, 
        MelnoFen.Lib.IUserDeletableObject, MelnoFen.Lib.IUserCreatedObject, MelnoFen.Lib.IIdObject, System.IComparable, 
        MelnoFen.Lib.IPackageExecutionObject, MelnoFen.Lib.IChangeableObject,MelnoFen.Lib.IHistoryObject, MelnoFen.Lib.IVersionedDataObject<AccountData>, MelnoFen.Lib.IChild
    {
        /// <summary>
        /// The header repeats IAccount and bases already inherited through ITermOfPaymentAccount;
        /// C# merges repeated base interfaces, so the list adds no members.
        /// </summary>
        SubtotalCondition SplitSide { get; }

        IEnumerable<IMainAccount> GetContras();

        bool Split { get; }
        bool PercentAllowBook { get; }
        decimal PercentBook { get; }
        decimal PercentCalc { get; }
        string PercentString { get; }
        /// <summary>
        /// IMainAccountType declares a property with the same name and type, so both an account and
        /// its type expose an open-item account type.
        /// </summary>
        IOpenItemAccountType OpenItemAccountType { get; }
        IEnumerable<IMainAccount> GetSplits();
        /// <summary>
        /// Prüft, ob Kontensplits nach Buchungsseite verwendet werden sollen.
        /// Dies ist nicht nur abhängig von den Rohdaten, sondern auch von den Einstellungen am Mandaten:
        /// Bei einem abweichenden Saldierungsgrad immer false.
        /// </summary>
        /// <param name="accountingSide">Buchungsseite, nach der Split geprüft werden soll</param>
        bool UseSplits(AccountingSide accountingSide);
        IEnumerable<IMainAccount> GetSources();
        bool UseOpenItems { get; }
        IEnumerable<IMainAccount> AccountsSplit { get; }
        bool UseAnySplits { get; }
        /// <summary>
        /// Open items are reached from the main account here, and IOpenItemAccount.MainAccount
        /// leads back, which makes the link two-way.
        /// </summary>
        IEnumerable<IOpenItemAccount> GetAvailableOpenItems();
        IEnumerable<Rule> GetAvailableContraRules();
        IOpenItemAccount GetAvailableOpenItemByNumber(string number);
        AccountClass OpenItemClass { get; }
    }
    /// <summary>
    /// Fachstammkonto-Typ
    /// </summary>
    public interface IMainAccountType : IAccountType, MelnoFen.Lib.IUserDeletableObject, MelnoFen.Lib.IUserCreatedObject, MelnoFen.Lib.IIdObject, System.IComparable,
        MelnoFen.Lib.IPackageExecutionObject, MelnoFen.Lib.IChangeableObject, MelnoFen.Lib.IHistoryObject, MelnoFen.Lib.IVersionedDataObject<AccountTypeData>, MelnoFen.Lib.IChild, MelnoFen.Lib.IParent,
        MelnoFen.Lib.INumberNameDescriptionObject, MelnoFen.Lib.ITagHolderObject
    {
        /// <summary>
        /// The OpenItem flag sits beside OpenItemAccountType;
        /// IMandatoryClient.CreateOpenItemAccountType takes a main account type as its argument.
        /// </summary>
        bool OpenItem { get; }
        IOpenItemAccountType OpenItemAccountType { get; }
    }
    /// <summary>
    /// Root of the account-type tree: it creates, adds, removes and lists account types and balance
    /// dates, and, like IAccountType, it is an IParent.
    /// </summary>
    public interface IMandatoryClient : MelnoFen.Lib.IUserDeletableObject, MelnoFen.Lib.IUserCreatedObject,  MelnoFen.Lib.IIdObject, System.IComparable, 
        MelnoFen.Lib.IPackageExecutionObject, MelnoFen.Lib.IChangeableObject, MelnoFen.Lib.IHistoryObject, MelnoFen.Lib.INumberNameDescriptionObject, MelnoFen.Lib.IParent, MelnoFen.Lib.IVersionedDataObject<MandatoryClientData>, 
        MelnoFen.Lib.ITagHolderObject
    {
        DateTime DateFinish { get; }
        DateTime DateLock { get; }

        /// <summary>
        /// Add, Contains and Remove each have one IAccountType overload and one BalanceDate
        /// overload, chosen by the static type of the argument.
        /// </summary>
        void Add(IAccountType accountType);
        void Add(BalanceDate balanceDate);
        /// <summary>
        /// The two-argument form adds the ignoreLock switch that this one-argument form lacks.
        /// </summary>
        bool AllowBook(DateTime date, bool ignoreLock);
        bool AllowBook(DateTime date);
        bool Contains(IAccountType accountType);
        bool Contains(BalanceDate balanceDate);
        /// <summary>
        /// Internal and open-item types are created under an existing IMainAccountType, while a
        /// main type needs none; isManaged is asked for main and internal types but not for
        /// open-item types.
        /// </summary>
        IInternalAccountType CreateInternalAccountType(IMainAccountType mainAccountType, bool isManaged);
        IMainAccountType CreateMainAccountType(bool isManaged);
        IOpenItemAccountType CreateOpenItemAccountType(IMainAccountType mainAccountType);
        IEnumerable<IAccount> GetAccounts();
        IEnumerable<IAccountType> GetAccountTypes();
        IEnumerable<IAccount> GetAvailableAccounts();
        IEnumerable<IAccount> GetAvailableAccountsByDegree(AccountDegree accountDegree);

        /// <summary>
        /// Looks up one type by its string number; HasAvailableAccountTypeWithNumber reports
        /// existence by number as a bool.
        /// </summary>
        IAccountType GetAvailableAccountTypeByNumber(string number);
        IEnumerable<IAccountType> GetAvailableAccountTypesByDegree(AccountDegree accountDegree);
        IMainAccountType GetAvailableMainAccountTypeByNumber(string number);
        IEnumerable<IAccountType> GetAvailableAccountTypes();
        IEnumerable<BalanceDate> GetAvailableBalanceDates();
        IEnumerable<IInternalAccount> GetAvailableInternalAccounts();
        IEnumerable<IInternalAccountType> GetAvailableInternalTypes();
        IEnumerable<IMainAccount> GetAvailableMainAccounts();
        IEnumerable<IMainAccountType> GetAvailableMainTypes();
        IEnumerable<IOpenItemAccount> GetAvailableOpenItems();
        IEnumerable<IOpenItemAccountType> GetAvailableOpenItemTypes();
        IEnumerable<BalanceDate> GetBalanceDates();
        /// <summary>
        /// Returns DatePeriod values rather than BalanceDate; the first, last and last-before
        /// lookups below each return a single BalanceDate.
        /// </summary>
        IEnumerable<MelnoFen.Lib.DatePeriod> GetBalancePeriods();
        BalanceDate GetFirstAvailableBalanceDate();
        BalanceDate GetLastAvailableBalanceDate();
        BalanceDate GetLastAvailableBalanceDateBefore(DateTime exclusiveMax);
        bool HasAvailableAccountTypeWithNumber(string number);

        /// <summary>
        /// Datumsprüfung anhand des automatisch berechneten Sperrdatums (DateLock).
        /// </summary>
        bool IsDateLockApproved(DateTime date);
        /// <summary>
        /// Datumsprüfung anhand des angegebenen Sperrdatums (DateFinish).
        /// </summary>
        bool IsDateFinishApproved(DateTime date);

        void Remove(IAccountType accountType);
        void Remove(BalanceDate balanceDate);
        /// <summary>
        /// Handlers get the added BalanceDate in TypedEventArgs&lt;BalanceDate&gt;, in the same
        /// shape as IAccount.AddedRule.
        /// </summary>
        event EventHandler<MelnoFen.Lib.TypedEventArgs<BalanceDate>> AddedBalanceDate;       
    }
    /// <summary>
    /// Primäres Offene-Posten Konto
    /// </summary>
    public interface IOpenItemAccount : ITermOfPaymentAccount, IAccount
    {
        /// <summary>
        /// Only ITermOfPaymentAccount and IAccount are listed in the header; the other bases come
        /// through them.
        /// </summary>
        DateTime TermsStart { get; }
        IMainAccount MainAccount { get; }
        bool TermsOverdue { get; }

        TermOfPayment GetCurrentTerm();
        /// <summary>
        /// Three switches choose whether past, current and future terms are included; unlike most
        /// queries here it returns a concrete List rather than IEnumerable.
        /// </summary>
        List<TermOfPayment> GetTerms(bool past, bool current, bool future);
        bool GetTermsIsRelevant(int maxDaysBefore);
    }
    /// <summary>
    /// Has the same single member as IPluginAccountingCircleTagProvider; each tuple carries two
    /// strings, kind then description, in the order the method name gives.
    /// </summary>
    public interface IPluginAccountingCircleTagCollector : IPlugin
    {
        IEnumerable<Tuple<string, string>> GetTagsKindAndDescription();
    }
    public interface IPluginAccountingCircleTagProvider : IPlugin
    {
        IEnumerable<Tuple<string, string>> GetTagsKindAndDescription();
    }
    public interface IPluginAccountingCircleTextTemplates : IPlugin
    {
        string[] AccountingCircleTextTemplates { get; }
    }
    public interface IPluginAssistentSolutionSupporter : IPlugin
    {
        /// <summary>
        /// ProcessTemplate returns the result that Save later receives, so the calls run in that
        /// order; ITemplateProcessorSolutionResult also carries a settable Success.
        /// </summary>
        ITemplateProcessorSolutionResult ProcessTemplate(IEnumerable<AssistentAccountInformationRow> accountInformations,
                                                        AssistentTemplateProcessorResult templateProcessorBaseResult,
                                                        Classes.AssistentDefaults defaults);
        bool Save(ITemplateProcessorSolutionResult templateProcessorSolutionResult);
    }
    public interface IPluginAssistentSupporter : IPlugin
    {
        void Support();
    }
    /// <summary>
    /// global:: makes IPlugin resolve from the root namespace, so a nested namespace named MelnoFen
    /// cannot shadow it; the other plugins reach the same type through the using directive.
    /// </summary>
    public interface IPluginBook : MelnoFen.Lib.IPluginFunction, MelnoFen.Lib.IPluginFunctionExtensible, global::MelnoFen.Kernel.Interfaces.IPlugin
    {
        void SetDraftMode();
        void Clear();
        /// <summary>
        /// Three SetPending members take an AccountingCircle, while SetPendingToTransfer takes a
        /// single AccountingRowAccount instead.
        /// </summary>
        void SetPendingDraftToResolve(AccountingCircle accountingCircle);
        void SetPendingDraftToReplace(AccountingCircle accountingCircle);
        void SetPendingCompletion(AccountingCircle accountingCircle);
        void SetPendingToTransfer(AccountingRowAccount accountingRowAccount);

        /// <summary>
        /// Declared as a plain EventHandler, so handlers get only the sender and EventArgs and no
        /// circle data.
        /// </summary>
        event EventHandler FormEnterAccountingCircleClosed;
    }
    /// <summary>
    /// Handle returns a bool for one circle. The Pipe overloads take one circle, an array, an array
    /// with required internal types, or a list of modifications, and only the two array forms
    /// return circles.
    /// </summary>
    public interface IPluginBookPipe : IPlugin
    {
        bool Handle(AccountingCircle accountingCircle);
        void Pipe(AccountingCircle accountingCircle);
        IEnumerable<AccountingCircle> Pipe(AccountingCircle[] accountingCircles);
        IEnumerable<AccountingCircle> Pipe(AccountingCircle[] accountingCircles, IInternalAccountType[] matchRequired);
        void Pipe(List<AccountingCircleModification> modifications);
        /// <summary>
        /// Rank is a string, so any ordering by it compares text: under ordinal comparison "10"
        /// sorts before "9".
        /// </summary>
        string Rank { get; }
    }
    /// <summary>
    /// Each InvokePipes overload matches the arguments of a Pipe overload (single circle, array
    /// with matchRequired, list of modifications); Handle and the plain-array Pipe have no invoker
    /// counterpart.
    /// </summary>
    public interface IPluginBookPipeInvoker : IPlugin
    {
        void InvokePipes(AccountingCircle accountingCircle);
        IEnumerable<AccountingCircle> InvokePipes(AccountingCircle[] accountingCircles, IInternalAccountType[] matchRequired);
        void InvokePipes(List<AccountingCircleModification> replacements);
    }
    public interface IPluginBookVeto : IPlugin
    {
        BookVetoResult Check(AccountingCircle accountingCircle);
        BookVetoResult Check(IAccount[] accounts, Assessment assessment);
    }
    /// <summary>
    /// The single veto returns BookVetoResult, whereas the invoker returns BookVetoInvokerResult
    /// and pairs each Check with a CheckSilent that takes identical parameters.
    /// </summary>
    public interface IPluginBookVetoInvoker : IPlugin
    {
        BookVetoInvokerResult Check(AccountingCircle accountingCircle);
        BookVetoInvokerResult Check(IAccount[] accounts, Assessment assessment);
        BookVetoInvokerResult CheckSilent(AccountingCircle accountingCircle);
        BookVetoInvokerResult CheckSilent(IAccount[] accounts, Assessment assessment);
    }
    /// <summary>
    /// Supplies the default IAccountingUnit; IControlDefaultAccountingUnit is the write-only
    /// receiving side.
    /// </summary>
    public interface IPluginDefaultAccountingUnitResolver : IPlugin
    {
        IAccountingUnit AccountingUnit { get; }
    }
    public interface IPluginDragDropToAccountingCircleSolver : IPlugin
    {
        /// <summary>
        /// Returns a WinForms DragDropEffects value of the kind assigned to DragEventArgs.Effect;
        /// ExecuteDrop receives the same event args plus the destination circle and control.
        /// </summary>
        DragDropEffects CanDrop(DragEventArgs dragEventArgs, AccountingCircle destination);
        void ExecuteDrop(DragEventArgs dragEventArgs, AccountingCircle circleDestination, IControlDragDropToAccountingCircle controlDestination);
    }
    public interface IPluginManageDraft : IPlugin
    {
        void SetExpected(AccountingCircle accountingCircle);
    }
    public interface IPluginManagementControlMandatoryClient : IPluginManagementControl
    {
        AccountDegree AccountDegree { get; set; }
    }
    public interface IPluginModelTemplateAccountingCircle : IPlugin
    {
        void Save(TemplateAccountingCircle templateAccountingCircle);
    }
    public interface IPluginServiceCreateOpenItem : IPlugin
    {
        /// <summary>
        /// CreateOpenItem and CreateDynamicOpenItem share one parameter list, so the caller picks
        /// static or dynamic open items by choosing the method; CreateDynamicOpenItems takes only
        /// the main accounts.
        /// </summary>
        IOpenItemAccount CreateOpenItem(IMainAccount account, string number, string name, string description, DateTime begin);
       
        /// <summary>
        /// Erstellt ein dynamisches offenes Posten-Konto. Dynamisch bedeutet,
        /// Klasse des offenen Posten-Kontotyp sich auf anderen Datenbasis aufgebaut ist.
        /// Der Klassenbuchstabe ist nicht statisch vergeben, sondern ist ein
        /// konfigurierbares Datum eines Tags.
        /// </summary>
        /// <param name="account">Entsprechendes Hauptkonto</param>
        /// <param name="number">Kontonummer</param>
        /// <param name="name">Kontoname</param>
        /// <param name="description">Kontobeschreibung</param>
        /// <param name="begin">Beginn des OP-Kontos</param>
        IOpenItemAccount CreateDynamicOpenItem(IMainAccount account, string number, string name, string description, DateTime begin);

        IEnumerable<IOpenItemAccount> CreateDynamicOpenItems(IMainAccount[] accounts);
        void EnsureOpenItemAccountClass(IMainAccount account);
        void EnsureOpenItemAccountClassUseAmbientTransaction(IMainAccount account);
        void SaveUseAmbientTransaction(IOpenItemAccount openItem);
    }
    public interface IPluginTransactionDataDocumentNumberBuilder : IPlugin
    {
        /// <summary>
        /// Drafts and real data get separate document-number passes, and each pass covers a whole
        /// array of circles.
        /// </summary>
        void SetDocumentNumbersForDrafts(AccountingCircle[] accountingCircles);
        void SetDocumentNumbersForRealData(AccountingCircle[] accountingCircles);
    }
    /// <summary>
    /// Gathers the writing members of the sinks and the reading members of the sources behind one
    /// plugin. Here BookModifications returns void where the real-data sink's version returns
    /// circles, and there is no QueryBySearchParameter overload.
    /// </summary>
    public interface IPluginTransactionDataFacade : IPlugin
    {
        /// <summary>
        /// Ereignis tritt auf, wenn Buchungen durchgeführt worden sind,
        /// die durch das Transaktionsmodell aktuelle Konten eines RPi-Control-Elements
        /// beeinflusst.
        /// </summary>
        event EventHandler<MelnoFen.Lib.TypedEventArgs<IEnumerable<AccountingCircle>>> Booked;

        /// <summary>
        /// Schreibt ein Buchungssatz (AccountingCircle) in die Datenbank.
        /// </summary>
        /// <param name="accountingCircle">Buchungssatz</param>
        void Book(AccountingCircle accountingCircle);

        /// <summary>
        /// Schreibt mehrere Buchungssätze (AccountingCircle) in die Datenbank.
        /// </summary>
        /// <param name="accountingCircles">Buchungssätze</param>
        void Book(List<AccountingCircle> accountingCircles);

        /// <summary>
        /// Bucht bzw. schreibt Nachverrechnungsvorgänge für ein alle übergebenen Nachverrechnungskonto.
        /// Die Fälligkeit des offenen Betrags der Nachverrechnung wird ebenfalls
        /// angepasst.
        /// </summary>
        /// <param name="accountingRowAccounts">Nachverrechnungskonten</param>
        void BookCompletion(AccountingRowAccount[] accountingRowAccounts);
        void BookModifications(List<AccountingCircleModification> modifications);
        /// <summary>
        /// Both dates are DateTime, accounting date first and document date second, so swapped
        /// arguments compile without notice.
        /// </summary>
        AccountingCircleData CreateData(AccountingCircle accountingCircle, DateTime accountingDate, DateTime documentDate, string documentNumber, string text, string memo);
        void CreateText(AccountingRowAccount accountingRowAccount, string text);
        /// <summary>
        /// Erstellt nur einen Entwurf.
        /// </summary>
        void Draft(AccountingCircle accountingCircle);
        /// <summary>
        /// Erstellt mehrere Entwürfe
        /// </summary>
        void Draft(List<AccountingCircle> accountingCircles);
        /// <summary>
        /// Stellt Entwurf mit dem Beleg, falls eine Autogenerierung in Frage kommt, durch gegebenenfalls wiederholtem Beleg her.
        /// </summary>
        void DraftUseExistingDocumentNumberIfAutoGeneration(AccountingCircle accountingCircle);
        /// <summary>
        /// Liefert Informationen zu einem Buchungssatz.
        /// </summary>
        /// <remarks>Die Methode ist ein Anwendungshelfer, um die Geschäftslogik zur Abfrage von Buchungssätzen von außerhalb zu handhaben.
        /// </remarks>
        IEnumerable<AccountingCircle> GetAccountingCircles(QueryByJournalParameter query);
        /// <summary>
        /// Because this overload and the ids overload both use params, a call with no arguments is
        /// ambiguous; callers pass at least one query or id, or an explicitly typed array.
        /// </summary>
        AccountingCircleResult GetAccountingCircles(params QueryByDateFieldParameter[] queries);
        IEnumerable<AccountingCircle> GetAccountingCircles(params int[] ids);
        IEnumerable<AccountingCircle> GetAccountingCircles(QueryByDocumentNumberParameter query);

        /// <summary>
        /// GetFullBalances and GetSimpleBalances take the same params QueryByDateParameter array
        /// and differ only in result type.
        /// </summary>
        FullBalanceResult GetFullBalances(params QueryByDateParameter[] queries);
        int GetLastJournal(IMandatoryClient mandatoryClient);
        SimpleBalanceResult GetSimpleBalances(params QueryByDateParameter[] queries);
        /// <summary>
        /// Returns the same TransactionDataSourceInformation type as
        /// IPluginTransactionDataSource.GetSourceInformations.
        /// </summary>
        IEnumerable<TransactionDataSourceInformation> GetTransactionDataSourcesDynamicData();
        /// <summary>
        /// Takes the same IEnumerable&lt;AccountingCircle&gt; payload that Booked carries in its
        /// TypedEventArgs.
        /// </summary>
        void NotifyBooked(IEnumerable<AccountingCircle> accountingCircles);
    }
    /// <summary>
    /// Schnittstelle für das Ausführen von persistierenden Transaktionsdaten.
    /// </summary>
    public interface IPluginTransactionDataSink : IPlugin
    {
        /// <summary>
        /// Schreibt ein Buchungssatz(AccountingCircle) in die Datenbank.
        /// </summary>
        /// <param name="accountingCircle">Buchungssatz</param>
        void Book(AccountingCircle accountingCircle);
        /// <summary>
        /// Schreibt mehrere Buchungssätze (AccountingCircle) in die Datenbank.
        /// </summary>
        /// <param name="accountingCircles">Buchungssätze</param>
        void Book(List<AccountingCircle> accountingCircles);
        AccountingCircleData CreateData(AccountingCircle accountingCircle, DateTime accountingDate, DateTime documentDate, string documentNumber, string text, string memo);
        void CreateText(AccountingRowAccount accountingRowAccount, string text);
    }
    /// <summary>
    /// Only the dynamic-data sink declares Delete; the real-data sink instead adds completion
    /// booking and modification booking.
    /// </summary>
    public interface IPluginTransactionDataSinkDynamicData : IPluginTransactionDataSink
    {
        void BookUseExistingDocumentNumberIfAutoGeneration(AccountingCircle accountingCircle);
        void Delete(AccountingCircle accountingCircle);
        void Delete(IEnumerable<AccountingCircle> accountingCircles);
    }
    public interface IPluginTransactionDataSinkRealData : IPluginTransactionDataSink
    {
        /// <summary>
        /// Bucht bzw. schreibt Nachverrechnungsvorgänge für ein alle übergebenen Nachverrechnungskonto.
        /// Die Fälligkeit des offenen Betrags der Nachverrechnung wird ebenfalls
        /// angepasst.
        /// </summary>
        /// <param name="accountingRowAccounts">Nachverrechnungskonten</param>
        void BookCompletion(AccountingRowAccount[] accountingRowAccounts);
        /// <summary>
        /// Returns circles, unlike the facade member of the same name, which returns void.
        /// </summary>
        IEnumerable<AccountingCircle> BookModifications(List<AccountingCircleModification> modifications);
    }
    /// <summary>
    /// Every source shares the balance and date-field queries; the real-data source adds journal,
    /// id, search and document-number lookups and GetLastJournal.
    /// </summary>
    public interface IPluginTransactionDataSource : IPlugin
    {
        IEnumerable<TransactionDataSourceInformation> GetSourceInformations();
        SimpleBalanceResult GetSimpleBalances(params QueryByDateParameter[] queries);
        FullBalanceResult GetFullBalances(params QueryByDateParameter[] queries);
        AccountingCircleResult GetAccountingCircles(params QueryByDateFieldParameter[] query);
    }
    public interface IPluginTransactionDataSourceRealData : IPluginTransactionDataSource
    {
        IEnumerable<AccountingCircle> GetAccountingCircles(QueryByJournalParameter query);
        IEnumerable<AccountingCircle> GetAccountingCircles(params int[] ids);
        IEnumerable<AccountingCircle> GetAccountingCircles(QueryBySearchParameter query);
        IEnumerable<AccountingCircle> GetAccountingCircles(QueryByDocumentNumberParameter query);
        int GetLastJournal(IMandatoryClient mandatoryClient);
    }
    public interface IPluginTransferBalance : IPlugin
    {
        void Transfer(SimpleBalance balance);
    }
    public interface IPluginUtil : IPlugin
    {
        Boolean AccessReportAccountingCircle { get; }
    }
    public interface ITemplateProcessorSolutionResult
    {
        bool Success { get; set; }
    }
    /// <summary>
    /// Terms are added and removed one at a time, and GetTerms and GetAvailableTerms both return
    /// TermOfPayment sequences; IOpenItemAccount layers time-based term queries on top.
    /// </summary>
    public interface ITermOfPaymentAccount : IAccount,
          MelnoFen.Lib.INumberNameDescriptionObject, MelnoFen.Lib.ITagHolderObject, MelnoFen.Lib.IUserDeletableObject, MelnoFen.Lib.IUserCreatedObject, MelnoFen.Lib.IIdObject, System.IComparable,
          MelnoFen.Lib.IPackageExecutionObject, MelnoFen.Lib.IChangeableObject, MelnoFen.Lib.IHistoryObject, MelnoFen.Lib.IVersionedDataObject<AccountData>, MelnoFen.Lib.IChild
    {
        IEnumerable<TermOfPayment> GetAvailableTerms();
        void Add(TermOfPayment term);
        IEnumerable<TermOfPayment> GetTerms();
        void Remove(TermOfPayment term);
    }
    /// <summary>
    /// Explicit int underlying type with implicit values, GmbH = 0 and AG = 1 up to Other = 7, so
    /// inserting or reordering members shifts the number of every later member wherever values are
    /// stored as integers.
    /// </summary>
    public enum LegalForm : int
    {
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameLegalFormGmbH")]
        GmbH,
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameLegalFormAG")]
        AG,
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameLegalFormKG")]
        KG,
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameLegalFormOHG")]
        OHG,
        /// <summary>
        /// The member eK uses the resource key DisplayNameLegalFormSoleTrader, so its key does not
        /// follow the member name.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameLegalFormSoleTrader")]
        eK,
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameLegalForm_eV")]
        eV,
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameLegalForm_gGmbH")]
        gGmbH,
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameLegalFormOther")]
        Other
    }
    /// <summary>
    /// Berücksichtigung von Prozent-Abzügen (Skontos und Rabatte)
    /// </summary>
    public enum PercentHandling
    {
        /// <summary>
        /// This is the first member, with value 0, so default(PercentHandling) and any unset field
        /// read as Undefined.
        /// </summary>
        Undefined,
        /// <summary>
        /// Anzeige des Prozent-Abzugs als brutto im Vergleich zum Ursprungsbetrag (ggf. inkl. Umsatzsteuer)
        /// </summary>
        Gross,
        /// <summary>
        /// Anzeige des Prozent-Abzugs als Nettobetrag bzw. um die Umsatzsteuer bereinigt
        /// </summary>
        Clear,
        Ask
    }
    public enum RuleSide
    {
        /// <summary>
        /// FirstOnly is 0 and therefore the default of RuleSide; Both is 2 and a value of its own,
        /// not a flag combination as it is in TransactionDataEnum.
        /// </summary>
        FirstOnly,
        SecondOnly,
        Both
    }
    /// <summary>
    /// Klassifikation hinsichtlich der Buchungsregel
    /// </summary>
    public enum RuleType
    {
        /// <summary>
        /// Value 0, which makes it the default of RuleType; IAccount.GetRules(RuleType) and
        /// GetAvailableRules take this type.
        /// </summary>
        Undefined,
        /// <summary>
        /// Auflaufkonto
        /// </summary>
        Contra,
        /// <summary>
        /// Zweigkonto
        /// </summary>
        Branch,
        /// <summary>
        /// Aufteilungskonto
        /// </summary>
        Split
    }
    /// <summary>
    /// Values run from Undefined = 0 to CreditOnly = 3; SplitSide on IMainAccount has this type.
    /// </summary>
    public enum SubtotalCondition : int
    {
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameUndefined")]
        Undefined,
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameSubtotalConditionNormal")]
        Normal,
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameSubtotalConditionDebitOnly")]
        DebitOnly,
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameSubtotalConditionCreditOnly")]
        CreditOnly
    }
    /// <summary>
    /// Public const strings are copied into each assembly that reads them, so a changed value takes
    /// effect there only after those assemblies are rebuilt.
    /// </summary>
    public static class Symbols
    {
        public const string ALPHA = "Α";
        public const string ARROW_LEFT = "←";
        public const string ARROW_LEFT_RIGHT = "↔";
        public const string ARROW_RIGHT = "→";
        /// <summary>
        /// Mulitplikationszeichen
        /// </summary>
        public const string CROSS = "×";
        public const string DELTA = "Δ";
        public const string EMPTY_SET = "∅";
        public const string OMEGA = "Ω";
        public const string SIGMA = "Σ";
        public const string UNLIMITED = "∞";
    }
}
