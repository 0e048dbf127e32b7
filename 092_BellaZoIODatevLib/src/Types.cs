/*
 * Defines the shared vocabulary of the library: enums for accounting purpose, key levels, formats,
 * direct debit, consolidation, field identifiers, value kinds and account kinds, plus interfaces
 * for accounts, mappings, accounting keys, settings and field specifications. IDatevAccount,
 * IBaseSettings, IDatevFieldSpecification and IAccountingKey each expose values directly and are
 * tied to a data type through IVersionedDataObject<T>. IDatevAccountMapping joins an IAccount with
 * an IDatevAccount and holds IDatevAccountMappingAccountingKeyLink entries, each naming both
 * accounts and one IAccountingKey. IControlMapping and IControlDatevFormat describe views that
 * raise events and take in these objects, and IDatevExportTranslator turns accounts and accounting
 * circles into export records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.IO.Datev.Lib.Properties;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Each member has an explicit value with gaps (0, 30, 40, 50, 64), so a stored integer maps to
    /// a name only if it equals one of these exactly. Casting 35 gives an unnamed value that
    /// matches no member, and a new member needs its own explicit number.
    /// </summary>
    public enum AccountingPurpose
    {
        Independent = 0,
        TaxLaw = 30,
        Calculation = 40,
        CommercialLaw = 50,
        Irfs = 64
    }

    /// <summary>
    /// Three levels with values 0 to 2, named in step with IAccountingKey.Key, KeySub1 and KeySub2.
    /// </summary>
    public enum AccountingKeyDescriptor
    {
        MainKey    = 0,
        SubKey1    = 1,
        SubKey2    = 2
    }

    /// <summary>
    /// Backed by byte, so every value fits in one byte and casting a larger integer truncates it.
    /// UnKnown stands apart from the dense range 0x01 to 0x04, and no member has the value 0, which
    /// is what default(FormatType) gives.
    /// </summary>
    public enum FormatType : byte
    {
        ImpersonalAccounts = 0x01,
        PersonalAccounts   = 0x02,
        BookStack          = 0x03,
        Balances           = 0x04,
        UnKnown            = 0x3F
    }

    /// <summary>
    /// None is 0, so an uninitialised field or default(DirectDebitType) reads as None.
    /// </summary>
    public enum DirectDebitType
    {
        None                = 0,
        DirectDebitingService= 0x01,
        DebitAdviceMandate  = 0x02
    }

    public enum Consolidation
    {
        /// <summary>
        /// Each Display attribute names a resource key through nameof, so a renamed or removed
        /// resource entry fails the build rather than the run; the label text itself comes from
        /// Resources.
        /// </summary>
        [Display(Name = nameof(Resources.DisplayNameConsolidationNone),
            ResourceType = typeof(Resources))]
        None                = 0,

        [Display(Name = nameof(Resources.DisplayNameConsolidationStandard),
            ResourceType = typeof(Resources))]
        Standard            = 0x01,

        [Display(Name = nameof(Resources.DisplayNameConsolidationSalaryCost1),
            ResourceType = typeof(Resources))]
        SalaryCost1         = 0x02,

        /// <summary>
        /// The values are single bits (1, 2, 4), but the enum has no Flags attribute. So a combined
        /// value such as Standard | SalaryCost2 = 5 formats as the number 5, not as member names.
        /// </summary>
        [Display(Name = nameof(Resources.DisplayNameConsolidationSalaryCost2),
            ResourceType = typeof(Resources))]
        SalaryCost2         = 0x04
    }

	/// <summary>
	/// The values run without gaps from AccountNumber = 0 to
	/// TagCargoNotSupportedByBellaZoAllFormats = 154, so there are 155 members and (int)field can
	/// index an array of length 155. Every value is explicit, so reordering the lines changes
	/// nothing, but a new member must not reuse a number already taken.
	/// </summary>
	public enum DatevField
	{
        AccountNumber                       = 0,
        ImpersonalAccountName               = 1,
        NameCompany                         = 2,
        LineOfBusiness                      = 3,
        NameNaturalPerson                   = 4, 
        ForeNameNaturalPerson               = 5, 
        NameUnspecific                      = 6,
        RecipientType                       = 7, 
        NameShortCut                        = 8, 
        TagEuCountry                        = 9,
        EuSalesTaxIdentificationNumber      = 10, 
        Salutation                          = 11, 
        AcademicDegrees                     = 12, 
        TitleOfNobility                     = 13, 
        NamePrefix                          = 14, 
        DifferentSalutation                 = 15, 
        AddressAddOn                        = 16, 
        AddressType                         = 17,
        Street                              = 18, 
        PoBox                               = 19, 
        PostalCode                          = 20, 
        City                                = 21,
        TagAddressCountry                   = 22, 
        ShippingAdditional                  = 23, 
        DifferentDeliveryLabel              = 24, 
        TagCorrespondenceAddress            = 25, 
        AddressValidFrom                    = 26, 
        AddressValidTo                      = 27,
        Phone                               = 28, 
        PhoneNotice                         = 29, 
        PhoneManagement                     = 30, 
        PhoneManagementNotice               = 31,
        Email                               = 32, 
        EmailNotice                         = 33, 
        WebSite                             = 34, 
        WebSiteNotice                       = 35, 
        CargoFieldText                      = 36,
        CargoFieldNumeral                   = 37, 
        Fax                                 = 38, 
        FaxNotice                           = 39, 
        CommunicationMiscellaneous          = 40, 
        CommunicationMiscellaneousNotice    = 41,
        BankCodeNumber                      = 42, 
        BankName                            = 43, 
        BankAccountNumber                   = 44, 
        TagBankEuCountry                    = 45, 
        Iban                                = 46, 
        IbanValid                           = 47, 
        SwiftCode                           = 48,
        BankAccountDifferentOwner           = 49, 
        TagMainBankContact                  = 50, 
        BankContactValidFrom                = 51, 
        BankContactValidTo                  = 52, 
        BusinessPartnerBankContact          = 53,
        SalutationLetters                   = 54, 
        ComplimentaryClose                  = 55, 
        CustomerId                          = 56, 
        TaxId                               = 57, 
        Language                            = 58,
        ContactPerson                       = 59, 
        Representative                      = 60, 
        ClerkInCharge                       = 61, 
        TagDiverseAccount                   = 62, 
        OutPutDevice                        = 63, 
        CurrencyControl                     = 64,
        CreditLimitDebitor                  = 65, 
        TermOfPayment                       = 66, 
        TimeForPaymentDebitor               = 67, 
        DiscountPercentageDebitor           = 68, 
        TermOfPaymentCreditor               = 69,
        DiscountPercentageCreditor          = 70, 
        TermOfPaymentCreditorBrutto         = 71, 
        TagReminder                         = 72, 
        TagAbstractOfAccount                = 73, 
        TextReminder                        = 74,
        TextAbstractOfAccount               = 75, 
        ReminderLimitAmount                 = 76, 
        ReminderLimitPercentage             = 77, 
        TagInterestCalculation              = 78, 
        ReminderInterestRate                = 79,
        TagDirectDebit                      = 80, 
        TagDirectDebitType                  = 81, 
        MandatoryClientBankContact          = 82, 
        TagPaymentMedium                    = 83, 
        UserField                           = 84,
        AmountSales                         = 85, 
        TagDebitCredit                      = 86, 
        TagCurrency                         = 87, 
        ExchangeRate                        = 88, 
        AmountSalesBase                     = 89,
        TagCurrencyBase                     = 90, 
        Account                             = 91, 
        AccountContra                       = 92, 
        AccountingKey                       = 93, 
        DocumentDate                        = 94,
        DocumentField1                      = 95, 
        DocumentField2                      = 96, 
        AmountDiscount                      = 97, 
        BookingText                         = 98, 
        TagOpenItemLock                     = 99,
        DiverseAddressNumber                = 100, 
        TagIssueFee                         = 101, 
        TagInterestRateLock                 = 102, 
        DocumentLink                        = 103,
        DocumentInformationType             = 104, 
        DocumentInformationValue            = 105, 
        CostCenter                          = 106, 
        CostObject                          = 107,
        CostQuantity                        = 108, 
        EuTaxRate                           = 109, 
        TagDifferentTaxType                 = 110,
        Issue_LL                            = 111, 
        FunctionAddOn_LL                    = 112, 
        AccountingKey49MainFunctionType     = 113,
        AccountingKey49MainFunctionNumber   = 114, 
        AccountingKey49FunctionAddOn        = 115, 
        AdditionalInformationType           = 116,
        AdditionalInformationValue          = 117, 
        QuantitySkr14                       = 118, 
        WeightSkr14                         = 119, 
        CommunalOpenItemFormOfPayment       = 120,
        CommunalOpenItemTypeOfClaim         = 121, 
        CommunalOpenItemYearOfAssessment    = 122, 
        CommunalOpenItemDueDate             = 123, 
        TypeOfDiscount                      = 124,
        OrderNumber                         = 125, 
        BookingTyp                          = 126, 
        DepositKeySalesTax                  = 127, 
        DepositEuCountry                    = 128, 
        DepositIssue_LL                     = 129,
        DepositEuTaxRate                    = 130, 
        DepositAccountOfProceeds            = 131, 
        TagImportBatchProcessing            = 132,
        AccountingGuid                      = 133, 
        CostDate                            = 134, 
        SepaMandateReference                = 135,
        LanguageId                          = 136, 
        NumberForeignSystem                 = 137, 
        TagInsolvent                        = 138,
        LinkedOpAccount                     = 139, 
        ReminderDisabledUntil               = 140, 
        DirectDebitDisabledUntil            = 141,
        PaymentDisabledUntil                = 142, 
        TagCharging                         = 143, 
        ReminderFee                         = 144, 
        TagFlatRateCalculation              = 145,
        DelayFlatRate                       = 146, 
        TagDiscountDisabled                 = 147, 
        TagFixed                            = 148, 
        ServiceDate                         = 149, 
        DateTaxPeriod                       = 150,
        DueDate                             = 151, 
        TagGeneralReversal                  = 152, 
        TaxRate                             = 153, 
        TagCargoNotSupportedByBellaZoAllFormats = 154
    }

    /// <summary>
    /// The kind of value a field holds; IDatevFieldSpecification.TypeCode reports it together with
    /// MaxLength and IsRequired.
    /// </summary>
    public enum DatevTypeCode
	{
		String      = 0,
		Numeral     = 1,
		Amount      = 2,
		Date        = 3
	}

    /// <summary>
    /// Five account kinds with values 0 to 4; ImpersonalAccount is 0 and is therefore the default.
    /// IDatevAccountClass, IDatevAccountClassMapping and IDatevAccount each expose this type, so
    /// classes, class mappings and accounts can be compared by kind.
    /// </summary>
    public enum DatevAccountType
    {
        ImpersonalAccount               = 0,
        PersonalAccount                 = 1,
        Cost1Account                    = 2,
        Cost2Account                    = 3,
        AdditionalInternalAccount       = 4,
    }

    /// <summary>
    /// Ties one AccountClass to AccountPrefixDatev, AccountLength and AccountType, and checks an
    /// IDatevAccount against them through VerifyAccountIsMapped; IChild places it under a parent
    /// object.
    /// </summary>
    public interface IDatevAccountClassMapping : IUserDeletableObject, IChild
    {
        AccountClass AccountClassBellaZo
        {
            get;
        }
        /// <summary>
        /// ushort limits the prefix to 0..65535.
        /// </summary>
        ushort AccountPrefixDatev
        {
            get;
        }
        /// <summary>
        /// byte limits the length to 0..255.
        /// </summary>
        byte AccountLength
        {
            get;
        }
        DatevAccountType AccountType
        {
            get;
        }

        /// <summary>
        /// Answers for a single IDatevAccount, so a check over many accounts calls it once per
        /// account.
        /// </summary>
        bool VerifyAccountIsMapped(IDatevAccount account);

    }

    /// <summary>
    /// An account on the export side, versioned through
    /// IVersionedDataObject&lt;IDatevAccountData&gt;. Its data object points back through
    /// IDatevAccountData.DatevAccount and carries its own KeyTaxRatePercentage and IsAutomatic
    /// beside the ones declared here.
    /// </summary>
    public interface IDatevAccount : IUserDeletableObject, INumberNameDescriptionObject,
        IVersionedDataObject<IDatevAccountData>, IPackageExecutionObject, IIdObject
    {
        DatevAccountType AccountType
        {
            get;
        }
        string Identifier
        {
            get;
        }
        /// <summary>
        /// IDatevAccountNumber keeps Length apart from Value and is IComparable, so two account
        /// numbers can be compared without reaching into their integers.
        /// </summary>
        IDatevAccountNumber AccountNumber
        {
            get;
        }
        KeyTaxRatePercentage KeyTaxRatePercentage
        {
            get;
        }
        /// <summary>
        /// The interface itself does not tie these flags to AccountType or to one another.
        /// </summary>
        bool IsOpeningBalanceAccount
		{
			get;
		}
		bool IsAdditionalAccountServiceRecipient
		{
			get;
		}
        bool IsAdditionalInternalAccount
        {
            get;
        }
        bool IsAutomatic
        {
            get;
        }
        bool IsCorespondingPersonalAccount
		{
			get;
		}
		bool IsCost1
		{
			get;
		}
		bool IsCost2
		{
			get;
		}
		bool IsImpersonalAccount
		{
			get;
		}
		bool IsPersonalAccount
		{
			get;
		}
 
        /// <summary>
        /// The client this account belongs to; the Equals overload below uses it as part of an
        /// account's identity.
        /// </summary>
        IMandatoryClient MandatoryClient
        {
            get;
        }

        /// <summary>
        /// An overload, not an override of object.Equals: it compares against a triple of number,
        /// type and client instead of another object. A caller can thus test values it already
        /// holds without building a second IDatevAccount.
        /// </summary>
        bool Equals(IDatevAccountNumber datevAccountNumber, DatevAccountType datevAccountType, IMandatoryClient mandatoryClient);
    }

    /// <summary>
    /// Joins one local IAccount to one IDatevAccount for a BellaZoMandatoryClient, with a Direction
    /// and a set of accounting-key links.
    /// </summary>
    public interface IDatevAccountMapping : IUserDeletableObject, IPackageExecutionObject, IIdObject
    {
        /// <summary>
        /// The Display names come from Resources keys, so the labels shown for these properties
        /// follow the resource file.
        /// </summary>
        [Display(Name = nameof(Resources.DisplayNameAccountBellaZo), ResourceType = typeof(Resources))]
        [DisplayFormat(DataFormatString = "R")]
        IAccount                AccountBellaZo
        {
            get;
        }

        [Display(Name = nameof(Resources.DisplayNameAccountDatev), ResourceType = typeof(Resources))]
        IDatevAccount           AccountDatev
        {
            get;
        }

        /// <summary>
        /// AccountingKeys is an IEnumerable, while the two link members below return arrays;
        /// callers that need a count or an index read those.
        /// </summary>
        IEnumerable<IAccountingKey> AccountingKeys
        {
            get;
        }

        /// <summary>
        /// Though named like methods, these two are get-only properties, so they are read without
        /// parentheses.
        /// </summary>
        IDatevAccountMappingAccountingKeyLink[] GetAccountingKeyLinks
        {
            get;
        }

        IDatevAccountMappingAccountingKeyLink[] GetAvailableAccountingKeyLinks
        {
            get;
        }

        [Display(Name = nameof(Resources.DisplayNameMappingDirection), ResourceType = typeof(Resources))]
        MappingDirection        Direction
        {
            get;
        }
        IMandatoryClient        BellaZoMandatoryClient
        {
            get;
        }
        /// <summary>
        /// IsImportMapping and IsExportMapping are flags separate from Direction; the interface
        /// does not say whether both can be true at once.
        /// </summary>
        bool                    IsImportMapping
        {
            get;
        }
        bool                    IsExportMapping
        {
            get;
        }

        /// <summary>
        /// There is one overload for each side. The argument's static type picks the overload, so
        /// IsMappingTo(null) is ambiguous and needs a cast.
        /// </summary>
        bool                    IsMappingTo(IDatevAccount account);

        bool                    IsMappingTo(IAccount account);

        bool                    IsLinkTo(IAccountingKey accountingKey);

        /// <summary>
        /// Adds one link at a time; each link carries its own AccountMapping back-reference, both
        /// accounts and its key.
        /// </summary>
        void                    Add(IDatevAccountMappingAccountingKeyLink link);
    }

    /// <summary>
    /// A link record with four references: its owning IDatevAccountMapping, the local IAccount, the
    /// IDatevAccount and one IAccountingKey.
    /// </summary>
    public interface IDatevAccountMappingAccountingKeyLink : IUserDeletableObject
    {
        IDatevAccountMapping    AccountMapping
        {
            get;
        }
        IAccount                BellaZoAccount
        {
            get;
        }
        IDatevAccount           DatevAccount
        {
            get;
        }
        IAccountingKey          AccountingKey
        {
            get;
        }
    }

    /// <summary>
    /// Settings for one BellaZoMandatoryClient, versioned through IBaseSettingsData. It also
    /// exposes LengthPersonalAccounts and BellaZoMandatoryClient, which IBaseSettingsData does not
    /// declare.
    /// </summary>
    public interface IBaseSettings : IVersionedDataObject<IBaseSettingsData>, IUserDeletableObject, IIdObject
    {
        /// <summary>
        /// The standard d format string shows FiscalYearBegin as a short date, so the time part
        /// never appears.
        /// </summary>
        [Display(Name = nameof(Resources.DisplayNameSettingsFiscalYearBeginn), ResourceType = typeof(Resources))]
        [DisplayFormat(DataFormatString = "d")]
        DateTime FiscalYearBegin
        {
            get;
        }

        [Display(Name = nameof(Resources.DisplayNameSettingsLengthImpersonalAccounts), ResourceType = typeof(Resources))]
        int LengthImpersonalAccounts
        {
            get;
        }
        int LengthPersonalAccounts
        {
            get;
        }
        int ConsultantNumber
        {
            get;
        }

        [Display(Name = nameof(Resources.DisplayNameSettingsMandatoryClientNumber), ResourceType = typeof(Resources))]
        int DatevMandatoryClientNumber
        {
            get;
        }
        IMandatoryClient        BellaZoMandatoryClient
        {
            get;
        }
        /// <summary>
        /// This names the additional-information pair that carries the local identity.
        /// ProcessBellaZoIdentity decides whether that pair is used.
        /// </summary>
        string PairNumberAdditionalInformationBellaZoIdentity
        {
            get;
        }
        bool ProcessBellaZoIdentity
        {
            get;
        }
        bool ExportExcludeAccountingCirclesPairEqualsSkipInternalAccounts
        {
            get;
        }
    }

    /// <summary>
    /// The data of one settings version, pointing back through BaseSettings. Its properties mirror
    /// IBaseSettings apart from the two that only IBaseSettings has, and each carries a Display
    /// resource key for its label.
    /// </summary>
    public interface IBaseSettingsData : IUserCreatedObject
    {
        IBaseSettings           BaseSettings
        {
            get;
        }

        [Display(Name = nameof(Resources.DisplayNameSettingsFiscalYearBeginn), ResourceType = typeof(Resources))]
        [DisplayFormat(DataFormatString = "d")]
        DateTime FiscalYearBegin
        {
            get;
        }

        [Display(Name = nameof(Resources.DisplayNameSettingsLengthImpersonalAccounts), ResourceType = typeof(Resources))]
        int LengthImpersonalAccounts
        {
            get;
        }

        [Display(Name = nameof(Resources.DisplayNameSettingsConsultantNumber), ResourceType = typeof(Resources))]
        int ConsultantNumber
        {
            get;
        }

        [Display(Name = nameof(Resources.DisplayNameSettingsMandatoryClientNumber), ResourceType = typeof(Resources))]
        int DatevMandatoryClientNumber
        {
            get;
        }

        [Display(Name = nameof(Resources.DisplayNameSettingsPairNumberBellaZoId), ResourceType = typeof(Resources))]
        string PairNumberAdditionalInformationBellaZoIdentity
        {
            get;
        }

        [Display(Name = nameof(Resources.DisplayNameSettingsProcesstBellaZoId), ResourceType = typeof(Resources))]
        bool ProcessBellaZoIdentity
        {
            get;
        }

        [Display(Name = nameof(Resources.DisplayNameSettingsExportExcludePairsEqualIgnoreInternalAcccounts), ResourceType = typeof(Resources))]
        bool ExportExcludeAccountingCirclesPairEqualsSkipInternalAccounts
        {
            get;
        }
    }

    /// <summary>
    /// Describes one DatevField: its value kind, MaxLength, whether it is required and whether the
    /// export uses it, plus a default name and a list of names. Unlike the other versioned types
    /// here, it is versioned through the concrete class DatevFieldSpecificationData rather than an
    /// interface.
    /// </summary>
    public interface IDatevFieldSpecification : IVersionedDataObject<DatevFieldSpecificationData>, IUserDeletableObject
	{
		DatevField				DatevField
		{
			get;
		}
		DatevTypeCode			TypeCode
		{
			get;
		}
		/// <summary>
		/// ushort limits MaxLength to 0..65535.
		/// </summary>
		ushort					MaxLength
		{
			get;
		}
		bool					IsRequired
		{
			get;
		}

		bool					IsUsedByBellaZoExport
		{
			get;
		}

		string					GetDefaultName();

		/// <summary>
		/// GetNames returns an array while GetDefaultName returns a single string; IsValidName
		/// takes one candidate name.
		/// </summary>
		string[]				GetNames();

		/// <summary>
		/// Position is a byte, so it ranges over 0..255, which is wide enough for 155 DatevField
		/// values.
		/// </summary>
		byte					GetPosition();

		bool					IsValidName(string name);
    }

    

    

    /// <summary>
    /// An accounting key with Begin and End dates, versioned through AccountingKeyData. KeySub1 and
    /// KeySub2 are themselves IAccountingKey, so code that walks sub-keys recurses through this
    /// same interface.
    /// </summary>
    public interface IAccountingKey : IUserDeletableObject, IVersionedDataObject<AccountingKeyData>
    {
        DateTime Begin
        {
            get;
        }

        DateTime End
        {
            get;
        }

        string Description
        {
            get;
        }

        IMainAccount AccountContraSplitSplitZero
        {
            get;
        }

        string KeyGeneralReversal
        {
            get;
        }

        IAccountingKey KeySub1
        {
            get;
        }

        IAccountingKey KeySub2
        {
            get;
        }

        string Key
        {
            get;
        }

        RelationAccountingDocumentDate RelationAccountingDocumentDate
        {
            get;
        }

        /// <summary>
        /// decimal keeps rates such as 7.5 exact, where double would store a binary approximation.
        /// </summary>
        decimal Percentage
        {
            get;
        }

        NetGrossEnum NetGross
        {
            get;
        }

        bool HasSubKeys
        {
            get;
        }

        bool HasNotSubKeys
        {
            get;
        }

        /// <summary>
        /// Match compares against a key string. MatchSubKeys takes two keys whose parameter names
        /// line up with KeySub1 and KeySub2, so the argument order matters.
        /// </summary>
        bool Match(string key);

        bool MatchSubKeys(IAccountingKey subKey1, IAccountingKey subKey2);

        /// <summary>
        /// A second text form beside ToString.
        /// </summary>
        string ToStringLong();

    }

    /// <summary>
    /// Picks one key out of an array by date. HasUniqueAccountingKey takes the same arguments as
    /// GetAccountingKey in both forms. In the two-date forms, accountingDate comes before
    /// documentDate, and since both are DateTime, swapping them still compiles.
    /// </summary>
    public interface IAccountingKeySelector
    {
        IAccountingKey GetAccountingKey(IAccountingKey[] accountingKeys, DateTime accountingDate, DateTime documentDate);

        IAccountingKey GetAccountingKey(IAccountingKey[] accountingKeys, DateTime documentDate);

        bool HasUniqueAccountingKey(IAccountingKey[] accountingKeys, DateTime documentDate);

        bool HasUniqueAccountingKey(IAccountingKey[] accountingKeys, DateTime accountingDate, DateTime documentDate);
    }

    /// <summary>
    /// Contract for a format picker: Add fills the choices from an array, and Set and the Selected
    /// setter choose one.
    /// </summary>
    public interface IControlDatevFormat
    {
        void Add(IDatevFormat[] formats);
        void Set(IDatevFormat format);

        bool IsSelected
        {
            get;
        }
        IDatevFormat Selected
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Contract for the mapping view. It raises events for drag and drop, file-name changes, client
    /// and selection changes, imports and class assignments. Its owner fills it through the Add and
    /// Set overloads and reads state back through the properties.
    /// </summary>
    public interface IControlMapping
    {
        event EventHandler                                      AccountDegreeChanged;
        /// <summary>
        /// TypedEventArgs&lt;T&gt; carries a typed payload, here the mapping the view asks for.
        /// </summary>
        event EventHandler<TypedEventArgs<IDatevAccountMapping>>DemandAccountMapping;
        /// <summary>
        /// The three drag events pass DragEventArgs on, and its X and Y are screen coordinates;
        /// GetValueAtTreeViewMandatoryClient also takes an x and a y.
        /// </summary>
        event DragEventHandler                                  DragOverTreeViewMandatoryClient;
        event DragEventHandler                                  DragDropTreeViewMandatoryClient;
        event DragEventHandler                                  DragEnterTreeViewMandatoryClient;
        event EventHandler<TypedEventArgs<string>>              FileNameChanged;
        event EventHandler                                      MandatoryClientChanged;
        event EventHandler                                      SelectionMappingChanged;  
        event EventHandler<TypedEventArgs<FileInfo>>            PerformImport;
        event EventHandler<TypedEventArgs<DataAccountClassAssignment>> PerformAccountClassAssignment;
        /// <summary>
        /// The Add and Set overloads differ only by parameter type, so passing null needs a cast to
        /// choose one.
        /// </summary>
        void                                                    Add(IMandatoryClient[] mandatoryClients);
        void                                                    Set(IEnumerable<IBaseSettings> baseSettings);      

        void                                                    Add(IEnumerable<IDatevFormat> datevFormats);

        void                                                    Add(IDatevAccountClassMapping[] accountClassMappings);
		void                                                    Add(IDatevAccountMapping[] accountMappings);

		void                                                    Remove(IUserDeletableObject @object);

		void                                                    ExpandAllNodesInTreeViewMandatoryClient();
        void                                                    ExpandNodeInTreeVievMandatoryClient(IUserDeletableObject obj);
        void                                                    CollapseAllNodesInTreeViewMandatoryClient();

        /// <summary>
        /// One Set overload takes sequences plus class mappings; another takes arrays plus accounts
        /// and account mappings.
        /// </summary>
        void                                                    Set(IEnumerable<IAccountType> accountTypes,
                                                                    IEnumerable<AccountClass> accountClasseses,
                                                                    IEnumerable<IDatevAccountClassMapping> accountClassMappings);
		void                                                    Set(IAccountType[] accountTypes,
																	AccountClass[] accountClasseses,
																	IAccount[] accounts, 
																	IDatevAccountMapping[] accountMappings);
		void                                                    Set(IDatevAccount[] datevAccounts);
		void                                                    Set(IEnumerable<IDatevAccountClass> datevAccountClasses);
        void                                                    Set(IDatevFormat format);

        void                                                    Clear();

		bool                                                    IsFileNameValid
		{
			get;
		}
		bool                                                    IsFileNameAssigned
		{
			get;
		}
		bool                                                    IsModeAccountClassMapping
		{
			get;
            set;
		}

		IMandatoryClient                                        SelectedMandatoryClient
		{
			get;
            set;
        }
		IDatevFormat                                            SelectedIOFormat
		{
			get;
		}
		IUserDeletableObject                                    SelectedListViewItem
		{
			get;
		}
		/// <summary>
		/// The same SelectionMapping enum that ControlSelectionMapping.Selected reads and writes.
		/// </summary>
		SelectionMapping                                        SelectedMapping
		{
			get;
			set;
        }
		string                                                  Status
		{
			get;
		}

        IUserDeletableObject                                    GetValueAtTreeViewMandatoryClient(int x,int y);
        /// <summary>
        /// The same type that PerformAccountClassAssignment carries as its payload.
        /// </summary>
        DataAccountClassAssignment                              ValueAccountClassAssignment
        {
            get;
        }
    }

    /// <summary>
    /// Turns local data into export records: accounts into IExportInformation, accounts with three
    /// data flags into IExportInformationPersonalAccount, and accounting circles into
    /// IExportInformationBookStack.
    /// </summary>
    public interface IDatevExportTranslator
    {
        IEnumerable<IExportInformation>             Translate(IEnumerable<IAccount> accounts);
        /// <summary>
        /// The argument count picks the overload: passing the three bools selects the
        /// personal-account form, while passing only accounts uses the general one.
        /// </summary>
        IEnumerable<IExportInformationPersonalAccount> Translate(IEnumerable<IAccount> accounts,
                                                                bool exportAddressData, 
                                                                bool exportCommunicationData, 
                                                                bool exportBankContacts);
        IEnumerable<IExportInformationBookStack>    Translate(IEnumerable<AccountingCircle> accountingCircles);
    }
}
