namespace BellaZo.IO.Datev.Lib.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BellaZo.IO.Datev.Lib.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AccessCaptionDatevBase {
            get {
                return ResourceManager.GetString("AccessCaptionDatevBase", resourceCulture);
            }
        }
        
        public static string AccessCaptionEditAccountClassMappings {
            get {
                return ResourceManager.GetString("AccessCaptionEditAccountClassMappings", resourceCulture);
            }
        }
        
        public static string AccessCaptionEditAccountMappings {
            get {
                return ResourceManager.GetString("AccessCaptionEditAccountMappings", resourceCulture);
            }
        }
        
        public static string AccessCaptionSettings {
            get {
                return ResourceManager.GetString("AccessCaptionSettings", resourceCulture);
            }
        }
        
        public static string AccessDescriptionEditAccountClassMappings {
            get {
                return ResourceManager.GetString("AccessDescriptionEditAccountClassMappings", resourceCulture);
            }
        }
        
        public static string AccessDescriptionEditAccountMappings {
            get {
                return ResourceManager.GetString("AccessDescriptionEditAccountMappings", resourceCulture);
            }
        }
        
        public static string CaptionAcademicDegrees {
            get {
                return ResourceManager.GetString("CaptionAcademicDegrees", resourceCulture);
            }
        }
        
        public static string CaptionAccount {
            get {
                return ResourceManager.GetString("CaptionAccount", resourceCulture);
            }
        }
        
        public static string CaptionAccountContra {
            get {
                return ResourceManager.GetString("CaptionAccountContra", resourceCulture);
            }
        }
        
        public static string CaptionAccountingDate {
            get {
                return ResourceManager.GetString("CaptionAccountingDate", resourceCulture);
            }
        }
        
        public static string CaptionAccountingKey {
            get {
                return ResourceManager.GetString("CaptionAccountingKey", resourceCulture);
            }
        }
        
        public static string CaptionAccountNumber {
            get {
                return ResourceManager.GetString("CaptionAccountNumber", resourceCulture);
            }
        }
        
        public static string CaptionAddress {
            get {
                return ResourceManager.GetString("CaptionAddress", resourceCulture);
            }
        }
        
        public static string CaptionAddressAddOn {
            get {
                return ResourceManager.GetString("CaptionAddressAddOn", resourceCulture);
            }
        }
        
        public static string CaptionAddressType {
            get {
                return ResourceManager.GetString("CaptionAddressType", resourceCulture);
            }
        }
        
        public static string CaptionAddressValidFrom {
            get {
                return ResourceManager.GetString("CaptionAddressValidFrom", resourceCulture);
            }
        }
        
        public static string CaptionAddressValidTo {
            get {
                return ResourceManager.GetString("CaptionAddressValidTo", resourceCulture);
            }
        }
        
        public static string CaptionAutomaticAccount {
            get {
                return ResourceManager.GetString("CaptionAutomaticAccount", resourceCulture);
            }
        }
        
        public static string CaptionBankAccountNumber {
            get {
                return ResourceManager.GetString("CaptionBankAccountNumber", resourceCulture);
            }
        }
        
        public static string CaptionBankCodeNumber {
            get {
                return ResourceManager.GetString("CaptionBankCodeNumber", resourceCulture);
            }
        }
        
        public static string CaptionBankContact {
            get {
                return ResourceManager.GetString("CaptionBankContact", resourceCulture);
            }
        }
        
        public static string CaptionBankName {
            get {
                return ResourceManager.GetString("CaptionBankName", resourceCulture);
            }
        }
        
        public static string CaptionBaseSettings {
            get {
                return ResourceManager.GetString("CaptionBaseSettings", resourceCulture);
            }
        }
        
        public static string CaptionBookingText {
            get {
                return ResourceManager.GetString("CaptionBookingText", resourceCulture);
            }
        }
        
        public static string CaptionBookStack {
            get {
                return ResourceManager.GetString("CaptionBookStack", resourceCulture);
            }
        }
        
        public static string CaptionCargoField {
            get {
                return ResourceManager.GetString("CaptionCargoField", resourceCulture);
            }
        }
        
        public static string CaptionCommuncation {
            get {
                return ResourceManager.GetString("CaptionCommuncation", resourceCulture);
            }
        }
        
        public static string CaptionCost1Account {
            get {
                return ResourceManager.GetString("CaptionCost1Account", resourceCulture);
            }
        }
        
        public static string CaptionCost2Account {
            get {
                return ResourceManager.GetString("CaptionCost2Account", resourceCulture);
            }
        }
        
        public static string CaptionCostAbstract {
            get {
                return ResourceManager.GetString("CaptionCostAbstract", resourceCulture);
            }
        }
        
        public static string CaptionCostQuantity {
            get {
                return ResourceManager.GetString("CaptionCostQuantity", resourceCulture);
            }
        }
        
        public static string CaptionCountry {
            get {
                return ResourceManager.GetString("CaptionCountry", resourceCulture);
            }
        }
        
        public static string CaptionCreditorDiscountPercentage {
            get {
                return ResourceManager.GetString("CaptionCreditorDiscountPercentage", resourceCulture);
            }
        }
        
        public static string CaptionCreditorPaymentTerm {
            get {
                return ResourceManager.GetString("CaptionCreditorPaymentTerm", resourceCulture);
            }
        }
        
        public static string CaptionCurrencySalesBase {
            get {
                return ResourceManager.GetString("CaptionCurrencySalesBase", resourceCulture);
            }
        }
        
        public static string CaptionCustomerId {
            get {
                return ResourceManager.GetString("CaptionCustomerId", resourceCulture);
            }
        }
        
        public static string CaptionDatev {
            get {
                return ResourceManager.GetString("CaptionDatev", resourceCulture);
            }
        }
        
        public static string CaptionDatevAccount {
            get {
                return ResourceManager.GetString("CaptionDatevAccount", resourceCulture);
            }
        }
        
        public static string CaptionDatevAccountClass {
            get {
                return ResourceManager.GetString("CaptionDatevAccountClass", resourceCulture);
            }
        }
        
        public static string CaptionDatevAccountingGuid {
            get {
                return ResourceManager.GetString("CaptionDatevAccountingGuid", resourceCulture);
            }
        }
        
        public static string CaptionDatevFieldMapping {
            get {
                return ResourceManager.GetString("CaptionDatevFieldMapping", resourceCulture);
            }
        }
        
        public static string CaptionDatevFieldSpezification {
            get {
                return ResourceManager.GetString("CaptionDatevFieldSpezification", resourceCulture);
            }
        }
        
        public static string CaptionDativeOpeningBalances {
            get {
                return ResourceManager.GetString("CaptionDativeOpeningBalances", resourceCulture);
            }
        }
        
        public static string CaptionDifferentBankAccountOwner {
            get {
                return ResourceManager.GetString("CaptionDifferentBankAccountOwner", resourceCulture);
            }
        }
        
        public static string CaptionDifferentDeliveryLabel {
            get {
                return ResourceManager.GetString("CaptionDifferentDeliveryLabel", resourceCulture);
            }
        }
        
        public static string CaptionDifferentSalutation {
            get {
                return ResourceManager.GetString("CaptionDifferentSalutation", resourceCulture);
            }
        }
        
        public static string CaptionDirectDebitType {
            get {
                return ResourceManager.GetString("CaptionDirectDebitType", resourceCulture);
            }
        }
        
        public static string CaptionDiscard {
            get {
                return ResourceManager.GetString("CaptionDiscard", resourceCulture);
            }
        }
        
        public static string CaptionDiscountAmount {
            get {
                return ResourceManager.GetString("CaptionDiscountAmount", resourceCulture);
            }
        }
        
        public static string CaptionDocumentField {
            get {
                return ResourceManager.GetString("CaptionDocumentField", resourceCulture);
            }
        }
        
        public static string CaptionEmail {
            get {
                return ResourceManager.GetString("CaptionEmail", resourceCulture);
            }
        }
        
        public static string CaptionExchangeRate {
            get {
                return ResourceManager.GetString("CaptionExchangeRate", resourceCulture);
            }
        }
        
        public static string CaptionFax {
            get {
                return ResourceManager.GetString("CaptionFax", resourceCulture);
            }
        }
        
        public static string CaptionForeNameNaturalPerson {
            get {
                return ResourceManager.GetString("CaptionForeNameNaturalPerson", resourceCulture);
            }
        }
        
        public static string CaptionFormat {
            get {
                return ResourceManager.GetString("CaptionFormat", resourceCulture);
            }
        }
        
        public static string CaptionFormatSpecification {
            get {
                return ResourceManager.GetString("CaptionFormatSpecification", resourceCulture);
            }
        }
        
        public static string CaptionFormatSpecificationBalances {
            get {
                return ResourceManager.GetString("CaptionFormatSpecificationBalances", resourceCulture);
            }
        }
        
        public static string CaptionFormatSpecificationBookStack {
            get {
                return ResourceManager.GetString("CaptionFormatSpecificationBookStack", resourceCulture);
            }
        }
        
        public static string CaptionFormatSpecificationImpersonalAccounts {
            get {
                return ResourceManager.GetString("CaptionFormatSpecificationImpersonalAccounts", resourceCulture);
            }
        }
        
        public static string CaptionFormatSpecificationPersonalAccounts {
            get {
                return ResourceManager.GetString("CaptionFormatSpecificationPersonalAccounts", resourceCulture);
            }
        }
        
        public static string CaptionGroupIODatev {
            get {
                return ResourceManager.GetString("CaptionGroupIODatev", resourceCulture);
            }
        }
        
        public static string CaptionHint {
            get {
                return ResourceManager.GetString("CaptionHint", resourceCulture);
            }
        }
        
        public static string CaptionIban {
            get {
                return ResourceManager.GetString("CaptionIban", resourceCulture);
            }
        }
        
        public static string CaptionIbanValid {
            get {
                return ResourceManager.GetString("CaptionIbanValid", resourceCulture);
            }
        }
        
        public static string CaptionImpersonalAccount {
            get {
                return ResourceManager.GetString("CaptionImpersonalAccount", resourceCulture);
            }
        }
        
        public static string CaptionImpersonalAccountName {
            get {
                return ResourceManager.GetString("CaptionImpersonalAccountName", resourceCulture);
            }
        }
        
        public static string CaptionImport {
            get {
                return ResourceManager.GetString("CaptionImport", resourceCulture);
            }
        }
        
        public static string CaptionInvoiceAddress {
            get {
                return ResourceManager.GetString("CaptionInvoiceAddress", resourceCulture);
            }
        }
        
        public static string CaptionKeyNotAssigned {
            get {
                return ResourceManager.GetString("CaptionKeyNotAssigned", resourceCulture);
            }
        }
        
        public static string CaptionKeyPreTax16 {
            get {
                return ResourceManager.GetString("CaptionKeyPreTax16", resourceCulture);
            }
        }
        
        public static string CaptionKeyPreTax16Eu {
            get {
                return ResourceManager.GetString("CaptionKeyPreTax16Eu", resourceCulture);
            }
        }
        
        public static string CaptionKeyPreTax16Eu13b {
            get {
                return ResourceManager.GetString("CaptionKeyPreTax16Eu13b", resourceCulture);
            }
        }
        
        public static string CaptionKeyPreTax16ToDivide {
            get {
                return ResourceManager.GetString("CaptionKeyPreTax16ToDivide", resourceCulture);
            }
        }
        
        public static string CaptionKeyPreTax19 {
            get {
                return ResourceManager.GetString("CaptionKeyPreTax19", resourceCulture);
            }
        }
        
        public static string CaptionKeyPreTax19Eu {
            get {
                return ResourceManager.GetString("CaptionKeyPreTax19Eu", resourceCulture);
            }
        }
        
        public static string CaptionKeyPreTax19Eu13b {
            get {
                return ResourceManager.GetString("CaptionKeyPreTax19Eu13b", resourceCulture);
            }
        }
        
        public static string CaptionKeyPreTax19ToDivide {
            get {
                return ResourceManager.GetString("CaptionKeyPreTax19ToDivide", resourceCulture);
            }
        }
        
        public static string CaptionKeyPreTax6_5ToDivide {
            get {
                return ResourceManager.GetString("CaptionKeyPreTax6_5ToDivide", resourceCulture);
            }
        }
        
        public static string CaptionKeyPreTax7 {
            get {
                return ResourceManager.GetString("CaptionKeyPreTax7", resourceCulture);
            }
        }
        
        public static string CaptionKeyPreTax7Eu {
            get {
                return ResourceManager.GetString("CaptionKeyPreTax7Eu", resourceCulture);
            }
        }
        
        public static string CaptionKeyPreTax7Eu13b {
            get {
                return ResourceManager.GetString("CaptionKeyPreTax7Eu13b", resourceCulture);
            }
        }
        
        public static string CaptionKeyPreTax7ToDivide {
            get {
                return ResourceManager.GetString("CaptionKeyPreTax7ToDivide", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTax16 {
            get {
                return ResourceManager.GetString("CaptionKeySalesTax16", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTax16Eu13b {
            get {
                return ResourceManager.GetString("CaptionKeySalesTax16Eu13b", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTax16EuDelivery {
            get {
                return ResourceManager.GetString("CaptionKeySalesTax16EuDelivery", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTax19 {
            get {
                return ResourceManager.GetString("CaptionKeySalesTax19", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTax19Eu {
            get {
                return ResourceManager.GetString("CaptionKeySalesTax19Eu", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTax19Eu13b {
            get {
                return ResourceManager.GetString("CaptionKeySalesTax19Eu13b", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTax19EuDelivery {
            get {
                return ResourceManager.GetString("CaptionKeySalesTax19EuDelivery", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTax7 {
            get {
                return ResourceManager.GetString("CaptionKeySalesTax7", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTax7Eu {
            get {
                return ResourceManager.GetString("CaptionKeySalesTax7Eu", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTax7Eu13b {
            get {
                return ResourceManager.GetString("CaptionKeySalesTax7Eu13b", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTax7EuDelivery {
            get {
                return ResourceManager.GetString("CaptionKeySalesTax7EuDelivery", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTaxFlexEu {
            get {
                return ResourceManager.GetString("CaptionKeySalesTaxFlexEu", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTaxFreeWithPreTax {
            get {
                return ResourceManager.GetString("CaptionKeySalesTaxFreeWithPreTax", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTaxFreeWithPreTaxEu {
            get {
                return ResourceManager.GetString("CaptionKeySalesTaxFreeWithPreTaxEu", resourceCulture);
            }
        }
        
        public static string CaptionKeySalesTaxInEuDestination {
            get {
                return ResourceManager.GetString("CaptionKeySalesTaxInEuDestination", resourceCulture);
            }
        }
        
        public static string CaptionKeyTax49 {
            get {
                return ResourceManager.GetString("CaptionKeyTax49", resourceCulture);
            }
        }
        
        public static string CaptionKeyTaxIndividual50 {
            get {
                return ResourceManager.GetString("CaptionKeyTaxIndividual50", resourceCulture);
            }
        }
        
        public static string CaptionKeyTaxIndividual51 {
            get {
                return ResourceManager.GetString("CaptionKeyTaxIndividual51", resourceCulture);
            }
        }
        
        public static string CaptionKeyTaxIndividual52 {
            get {
                return ResourceManager.GetString("CaptionKeyTaxIndividual52", resourceCulture);
            }
        }
        
        public static string CaptionKeyTaxIndividual53 {
            get {
                return ResourceManager.GetString("CaptionKeyTaxIndividual53", resourceCulture);
            }
        }
        
        public static string CaptionKeyTaxIndividual54 {
            get {
                return ResourceManager.GetString("CaptionKeyTaxIndividual54", resourceCulture);
            }
        }
        
        public static string CaptionKeyTaxIndividual55 {
            get {
                return ResourceManager.GetString("CaptionKeyTaxIndividual55", resourceCulture);
            }
        }
        
        public static string CaptionKeyTaxIndividual56 {
            get {
                return ResourceManager.GetString("CaptionKeyTaxIndividual56", resourceCulture);
            }
        }
        
        public static string CaptionKeyTaxIndividual57 {
            get {
                return ResourceManager.GetString("CaptionKeyTaxIndividual57", resourceCulture);
            }
        }
        
        public static string CaptionKeyTaxIndividual58 {
            get {
                return ResourceManager.GetString("CaptionKeyTaxIndividual58", resourceCulture);
            }
        }
        
        public static string CaptionKeyTaxIndividual59 {
            get {
                return ResourceManager.GetString("CaptionKeyTaxIndividual59", resourceCulture);
            }
        }
        
        public static string CaptionLanguage {
            get {
                return ResourceManager.GetString("CaptionLanguage", resourceCulture);
            }
        }
        
        public static string CaptionListView {
            get {
                return ResourceManager.GetString("CaptionListView", resourceCulture);
            }
        }
        
        public static string CaptionLongSideCredit {
            get {
                return ResourceManager.GetString("CaptionLongSideCredit", resourceCulture);
            }
        }
        
        public static string CaptionLongSideDebit {
            get {
                return ResourceManager.GetString("CaptionLongSideDebit", resourceCulture);
            }
        }
        
        public static string CaptionMandateReferenceId {
            get {
                return ResourceManager.GetString("CaptionMandateReferenceId", resourceCulture);
            }
        }
        
        public static string CaptionMiscellaneous {
            get {
                return ResourceManager.GetString("CaptionMiscellaneous", resourceCulture);
            }
        }
        
        public static string CaptionNameNaturalPerson {
            get {
                return ResourceManager.GetString("CaptionNameNaturalPerson", resourceCulture);
            }
        }
        
        public static string CaptionNameShortCut {
            get {
                return ResourceManager.GetString("CaptionNameShortCut", resourceCulture);
            }
        }
        
        public static string CaptionNameUnspecific {
            get {
                return ResourceManager.GetString("CaptionNameUnspecific", resourceCulture);
            }
        }
        
        public static string CaptionNotice {
            get {
                return ResourceManager.GetString("CaptionNotice", resourceCulture);
            }
        }
        
        public static string CaptionOpeningBalances {
            get {
                return ResourceManager.GetString("CaptionOpeningBalances", resourceCulture);
            }
        }
        
        public static string CaptionPersonalAccount {
            get {
                return ResourceManager.GetString("CaptionPersonalAccount", resourceCulture);
            }
        }
        
        public static string CaptionPhone {
            get {
                return ResourceManager.GetString("CaptionPhone", resourceCulture);
            }
        }
        
        public static string CaptionPhoneManagement {
            get {
                return ResourceManager.GetString("CaptionPhoneManagement", resourceCulture);
            }
        }
        
        public static string CaptionPluralBookings {
            get {
                return ResourceManager.GetString("CaptionPluralBookings", resourceCulture);
            }
        }
        
        public static string CaptionPluralDativeBookings {
            get {
                return ResourceManager.GetString("CaptionPluralDativeBookings", resourceCulture);
            }
        }
        
        public static string CaptionPluralImpersonalAccounts {
            get {
                return ResourceManager.GetString("CaptionPluralImpersonalAccounts", resourceCulture);
            }
        }
        
        public static string CaptionPluralPersonalAccounts {
            get {
                return ResourceManager.GetString("CaptionPluralPersonalAccounts", resourceCulture);
            }
        }
        
        public static string CaptionQuantity {
            get {
                return ResourceManager.GetString("CaptionQuantity", resourceCulture);
            }
        }
        
        public static string CaptionReadingImportFile {
            get {
                return ResourceManager.GetString("CaptionReadingImportFile", resourceCulture);
            }
        }
        
        public static string CaptionRecipientType {
            get {
                return ResourceManager.GetString("CaptionRecipientType", resourceCulture);
            }
        }
        
        public static string CaptionBellaZo {
            get {
                return ResourceManager.GetString("CaptionBellaZo", resourceCulture);
            }
        }
        
        public static string CaptionBellaZoIdentity {
            get {
                return ResourceManager.GetString("CaptionBellaZoIdentity", resourceCulture);
            }
        }
        
        public static string CaptionSales {
            get {
                return ResourceManager.GetString("CaptionSales", resourceCulture);
            }
        }
        
        public static string CaptionSalesBase {
            get {
                return ResourceManager.GetString("CaptionSalesBase", resourceCulture);
            }
        }
        
        public static string CaptionSepaMandate {
            get {
                return ResourceManager.GetString("CaptionSepaMandate", resourceCulture);
            }
        }
        
        public static string CaptionShippingAdditional {
            get {
                return ResourceManager.GetString("CaptionShippingAdditional", resourceCulture);
            }
        }
        
        public static string CaptionSwiftCode {
            get {
                return ResourceManager.GetString("CaptionSwiftCode", resourceCulture);
            }
        }
        
        public static string CaptionTagAddressLetters {
            get {
                return ResourceManager.GetString("CaptionTagAddressLetters", resourceCulture);
            }
        }
        
        public static string CaptionTagCurrency {
            get {
                return ResourceManager.GetString("CaptionTagCurrency", resourceCulture);
            }
        }
        
        public static string CaptionTagDebitCredit {
            get {
                return ResourceManager.GetString("CaptionTagDebitCredit", resourceCulture);
            }
        }
        
        public static string CaptionTagDirectDebit {
            get {
                return ResourceManager.GetString("CaptionTagDirectDebit", resourceCulture);
            }
        }
        
        public static string CaptionTagEuCountry {
            get {
                return ResourceManager.GetString("CaptionTagEuCountry", resourceCulture);
            }
        }
        
        public static string CaptionTagMainBankContact {
            get {
                return ResourceManager.GetString("CaptionTagMainBankContact", resourceCulture);
            }
        }
        
        public static string CaptionTaxId {
            get {
                return ResourceManager.GetString("CaptionTaxId", resourceCulture);
            }
        }
        
        public static string CaptionTaxKey {
            get {
                return ResourceManager.GetString("CaptionTaxKey", resourceCulture);
            }
        }
        
        public static string CaptionTitleOfNobility {
            get {
                return ResourceManager.GetString("CaptionTitleOfNobility", resourceCulture);
            }
        }
        
        public static string CaptionValidFrom {
            get {
                return ResourceManager.GetString("CaptionValidFrom", resourceCulture);
            }
        }
        
        public static string CaptionValidTo {
            get {
                return ResourceManager.GetString("CaptionValidTo", resourceCulture);
            }
        }
        
        public static string CaptionWebSite {
            get {
                return ResourceManager.GetString("CaptionWebSite", resourceCulture);
            }
        }
        
        public static string DisplayNameAccountDatev {
            get {
                return ResourceManager.GetString("DisplayNameAccountDatev", resourceCulture);
            }
        }
        
        public static string DisplayNameAccountBellaZo {
            get {
                return ResourceManager.GetString("DisplayNameAccountBellaZo", resourceCulture);
            }
        }
        
        public static string DisplayNameAutomaticAccount {
            get {
                return ResourceManager.GetString("DisplayNameAutomaticAccount", resourceCulture);
            }
        }
        
        public static string DisplayNameConsolidationNone {
            get {
                return ResourceManager.GetString("DisplayNameConsolidationNone", resourceCulture);
            }
        }
        
        public static string DisplayNameConsolidationSalaryCost1 {
            get {
                return ResourceManager.GetString("DisplayNameConsolidationSalaryCost1", resourceCulture);
            }
        }
        
        public static string DisplayNameConsolidationSalaryCost2 {
            get {
                return ResourceManager.GetString("DisplayNameConsolidationSalaryCost2", resourceCulture);
            }
        }
        
        public static string DisplayNameConsolidationStandard {
            get {
                return ResourceManager.GetString("DisplayNameConsolidationStandard", resourceCulture);
            }
        }
        
        public static string DisplayNameDatevAccountLength {
            get {
                return ResourceManager.GetString("DisplayNameDatevAccountLength", resourceCulture);
            }
        }
        
        public static string DisplayNameKeyTaxRatePercentage {
            get {
                return ResourceManager.GetString("DisplayNameKeyTaxRatePercentage", resourceCulture);
            }
        }
        
        public static string DisplayNameMappingDicrectionToBellaZo {
            get {
                return ResourceManager.GetString("DisplayNameMappingDicrectionToBellaZo", resourceCulture);
            }
        }
        
        public static string DisplayNameMappingDirection {
            get {
                return ResourceManager.GetString("DisplayNameMappingDirection", resourceCulture);
            }
        }
        
        public static string DisplayNameMappingDirectionToDatev {
            get {
                return ResourceManager.GetString("DisplayNameMappingDirectionToDatev", resourceCulture);
            }
        }
        
        public static string DisplayNameMappingDirectionUndirected {
            get {
                return ResourceManager.GetString("DisplayNameMappingDirectionUndirected", resourceCulture);
            }
        }
        
        public static string DisplayNameSettingsConsultantNumber {
            get {
                return ResourceManager.GetString("DisplayNameSettingsConsultantNumber", resourceCulture);
            }
        }
        
        public static string DisplayNameSettingsExportExcludePairsEqualIgnoreInternalAcccounts {
            get {
                return ResourceManager.GetString("DisplayNameSettingsExportExcludePairsEqualIgnoreInternalAcccounts", resourceCulture);
            }
        }
        
        public static string DisplayNameSettingsFiscalYearBeginn {
            get {
                return ResourceManager.GetString("DisplayNameSettingsFiscalYearBeginn", resourceCulture);
            }
        }
        
        public static string DisplayNameSettingsLengthImpersonalAccounts {
            get {
                return ResourceManager.GetString("DisplayNameSettingsLengthImpersonalAccounts", resourceCulture);
            }
        }
        
        public static string DisplayNameSettingsMandatoryClientNumber {
            get {
                return ResourceManager.GetString("DisplayNameSettingsMandatoryClientNumber", resourceCulture);
            }
        }
        
        public static string DisplayNameSettingsPairNumberBellaZoId {
            get {
                return ResourceManager.GetString("DisplayNameSettingsPairNumberBellaZoId", resourceCulture);
            }
        }
        
        public static string DisplayNameSettingsProcesstBellaZoId {
            get {
                return ResourceManager.GetString("DisplayNameSettingsProcesstBellaZoId", resourceCulture);
            }
        }
        
        public static string ErrorAccountMappingNotUnique {
            get {
                return ResourceManager.GetString("ErrorAccountMappingNotUnique", resourceCulture);
            }
        }
        
        public static string ErrorCostCenterCostObjectMappingNotUnique {
            get {
                return ResourceManager.GetString("ErrorCostCenterCostObjectMappingNotUnique", resourceCulture);
            }
        }
        
        public static string ErrorImporrtMissingAmountSales {
            get {
                return ResourceManager.GetString("ErrorImporrtMissingAmountSales", resourceCulture);
            }
        }
        
        public static string ErrorImportAccountingCircleValidationNotSuccessful {
            get {
                return ResourceManager.GetString("ErrorImportAccountingCircleValidationNotSuccessful", resourceCulture);
            }
        }
        
        public static string ErrorImportAccountingKeyNotConfigured {
            get {
                return ResourceManager.GetString("ErrorImportAccountingKeyNotConfigured", resourceCulture);
            }
        }
        
        public static string ErrorImportAccountingKeyNotUnique {
            get {
                return ResourceManager.GetString("ErrorImportAccountingKeyNotUnique", resourceCulture);
            }
        }
        
        public static string ErrorImportAmbiguousMandatAccount {
            get {
                return ResourceManager.GetString("ErrorImportAmbiguousMandatAccount", resourceCulture);
            }
        }
        
        public static string ErrorImportCanNotCreateAccountingCircle {
            get {
                return ResourceManager.GetString("ErrorImportCanNotCreateAccountingCircle", resourceCulture);
            }
        }
        
        public static string ErrorImportDefaultAccountingUnitMismatch {
            get {
                return ResourceManager.GetString("ErrorImportDefaultAccountingUnitMismatch", resourceCulture);
            }
        }
        
        public static string ErrorImportExcludeBecauseExportedFromBellaZoComebackUnchanged {
            get {
                return ResourceManager.GetString("ErrorImportExcludeBecauseExportedFromBellaZoComebackUnchanged", resourceCulture);
            }
        }
        
        public static string ErrorImportInvalidValueAdditionalAccountInformation {
            get {
                return ResourceManager.GetString("ErrorImportInvalidValueAdditionalAccountInformation", resourceCulture);
            }
        }
        
        public static string ErrorImportMissigOrInvalidAccout {
            get {
                return ResourceManager.GetString("ErrorImportMissigOrInvalidAccout", resourceCulture);
            }
        }
        
        public static string ErrorImportMissingAccountDifferenceDiscount {
            get {
                return ResourceManager.GetString("ErrorImportMissingAccountDifferenceDiscount", resourceCulture);
            }
        }
        
        public static string ErrorImportMissingAccountMapping {
            get {
                return ResourceManager.GetString("ErrorImportMissingAccountMapping", resourceCulture);
            }
        }
        
        public static string ErrorImportMissingDocumentDate {
            get {
                return ResourceManager.GetString("ErrorImportMissingDocumentDate", resourceCulture);
            }
        }
        
        public static string ErrorImportMissingFactorToDefaultAccountingUnit {
            get {
                return ResourceManager.GetString("ErrorImportMissingFactorToDefaultAccountingUnit", resourceCulture);
            }
        }
        
        public static string ErrorImportMissingMandantAccount {
            get {
                return ResourceManager.GetString("ErrorImportMissingMandantAccount", resourceCulture);
            }
        }
        
        public static string ErrorImportMissingMappingAdditionalAccountInformation {
            get {
                return ResourceManager.GetString("ErrorImportMissingMappingAdditionalAccountInformation", resourceCulture);
            }
        }
        
        public static string ErrorImportMissingMappingSplitAccount {
            get {
                return ResourceManager.GetString("ErrorImportMissingMappingSplitAccount", resourceCulture);
            }
        }
        
        public static string ErrorImportMissingOpenItemNumber {
            get {
                return ResourceManager.GetString("ErrorImportMissingOpenItemNumber", resourceCulture);
            }
        }
        
        public static string ErrorImportMissingOrInvalidAccountContra {
            get {
                return ResourceManager.GetString("ErrorImportMissingOrInvalidAccountContra", resourceCulture);
            }
        }
        
        public static string ErrorImportMissingBellaZoPercentageAccount {
            get {
                return ResourceManager.GetString("ErrorImportMissingBellaZoPercentageAccount", resourceCulture);
            }
        }
        
        public static string ErrorImportMissingSplitAccountByBellaZoSite {
            get {
                return ResourceManager.GetString("ErrorImportMissingSplitAccountByBellaZoSite", resourceCulture);
            }
        }
        
        public static string ErrorImportMissingSplitAccountPercentageZero {
            get {
                return ResourceManager.GetString("ErrorImportMissingSplitAccountPercentageZero", resourceCulture);
            }
        }
        
        public static string ErrorImportMissingValueAdditionalAccountInformation {
            get {
                return ResourceManager.GetString("ErrorImportMissingValueAdditionalAccountInformation", resourceCulture);
            }
        }
        
        public static string ErrorImportNotConfiguredAccountingUnitByBellaZo {
            get {
                return ResourceManager.GetString("ErrorImportNotConfiguredAccountingUnitByBellaZo", resourceCulture);
            }
        }
        
        public static string ErrorImportNotSupportedTagCurrency {
            get {
                return ResourceManager.GetString("ErrorImportNotSupportedTagCurrency", resourceCulture);
            }
        }
        
        public static string ErrorImportNotSupportedTagCurrencyBase {
            get {
                return ResourceManager.GetString("ErrorImportNotSupportedTagCurrencyBase", resourceCulture);
            }
        }
        
        public static string ErrorImportPercentageAccountNotUnique {
            get {
                return ResourceManager.GetString("ErrorImportPercentageAccountNotUnique", resourceCulture);
            }
        }
        
        public static string ErrorImportRowReleatedToNotWellFormedAccountingCircleCommon {
            get {
                return ResourceManager.GetString("ErrorImportRowReleatedToNotWellFormedAccountingCircleCommon", resourceCulture);
            }
        }
        
        public static string ErrorImportUnknownAccountingSide {
            get {
                return ResourceManager.GetString("ErrorImportUnknownAccountingSide", resourceCulture);
            }
        }
        
        public static string ErrorTextExportAccountingDateAfterDocumentDateDifferedTooMuch {
            get {
                return ResourceManager.GetString("ErrorTextExportAccountingDateAfterDocumentDateDifferedTooMuch", resourceCulture);
            }
        }
        
        public static string ErrorTextExportAccountingKeyNotUnique {
            get {
                return ResourceManager.GetString("ErrorTextExportAccountingKeyNotUnique", resourceCulture);
            }
        }
        
        public static string ErrorTextExportDetailsCommon {
            get {
                return ResourceManager.GetString("ErrorTextExportDetailsCommon", resourceCulture);
            }
        }
        
        public static string ErrorTextExportDetailsMissingMapping {
            get {
                return ResourceManager.GetString("ErrorTextExportDetailsMissingMapping", resourceCulture);
            }
        }
        
        public static string ErrorTextExportNoneAccountingKeyForPercentageAccount {
            get {
                return ResourceManager.GetString("ErrorTextExportNoneAccountingKeyForPercentageAccount", resourceCulture);
            }
        }
        
        public static string ErrorTextExportNoneMappingForPercentageAccount {
            get {
                return ResourceManager.GetString("ErrorTextExportNoneMappingForPercentageAccount", resourceCulture);
            }
        }
        
        public static string ErrorTextExportUnknownOrNotSupportedSplit {
            get {
                return ResourceManager.GetString("ErrorTextExportUnknownOrNotSupportedSplit", resourceCulture);
            }
        }
        
        public static string ExceptionMessageAddFieldMappingInvalidDatevFormat {
            get {
                return ResourceManager.GetString("ExceptionMessageAddFieldMappingInvalidDatevFormat", resourceCulture);
            }
        }
        
        public static string ExceptionMessageAddFieldMappingIsNull {
            get {
                return ResourceManager.GetString("ExceptionMessageAddFieldMappingIsNull", resourceCulture);
            }
        }
        
        public static string ExceptionMessageDatevAccountIsNull {
            get {
                return ResourceManager.GetString("ExceptionMessageDatevAccountIsNull", resourceCulture);
            }
        }
        
        public static string ExceptionMessageDatevAccountNumberIsNull {
            get {
                return ResourceManager.GetString("ExceptionMessageDatevAccountNumberIsNull", resourceCulture);
            }
        }
        
        public static string ExceptionMessageDatevAccountRequired {
            get {
                return ResourceManager.GetString("ExceptionMessageDatevAccountRequired", resourceCulture);
            }
        }
        
        public static string ExceptionMessageDatevFieldSpecificationNotFound {
            get {
                return ResourceManager.GetString("ExceptionMessageDatevFieldSpecificationNotFound", resourceCulture);
            }
        }
        
        public static string ExceptionMessageDatevFieldSpecificationRequired {
            get {
                return ResourceManager.GetString("ExceptionMessageDatevFieldSpecificationRequired", resourceCulture);
            }
        }
        
        public static string ExceptionMessageDatevFormatRequired {
            get {
                return ResourceManager.GetString("ExceptionMessageDatevFormatRequired", resourceCulture);
            }
        }
        
        public static string ExceptionMessageDatevFormatSpecificationRequired {
            get {
                return ResourceManager.GetString("ExceptionMessageDatevFormatSpecificationRequired", resourceCulture);
            }
        }
        
        public static string ExceptionMessageDatevImportFormatException {
            get {
                return ResourceManager.GetString("ExceptionMessageDatevImportFormatException", resourceCulture);
            }
        }
        
        public static string ExceptionMessageDatevNumberInvalid {
            get {
                return ResourceManager.GetString("ExceptionMessageDatevNumberInvalid", resourceCulture);
            }
        }
        
        public static string ExceptionMessageEnumerationContainsNullValue {
            get {
                return ResourceManager.GetString("ExceptionMessageEnumerationContainsNullValue", resourceCulture);
            }
        }
        
        public static string ExceptionMessageEnumerationIsNull {
            get {
                return ResourceManager.GetString("ExceptionMessageEnumerationIsNull", resourceCulture);
            }
        }
        
        public static string ExceptionMessageImportFileNotFound {
            get {
                return ResourceManager.GetString("ExceptionMessageImportFileNotFound", resourceCulture);
            }
        }
        
        public static string ExceptionMessageInvalidColumnFormat {
            get {
                return ResourceManager.GetString("ExceptionMessageInvalidColumnFormat", resourceCulture);
            }
        }
        
        public static string ExceptionMessageInvalidConsultantNumber {
            get {
                return ResourceManager.GetString("ExceptionMessageInvalidConsultantNumber", resourceCulture);
            }
        }
        
        public static string ExceptionMessageInvalidDatevField {
            get {
                return ResourceManager.GetString("ExceptionMessageInvalidDatevField", resourceCulture);
            }
        }
        
        public static string ExceptionMessageInvalidLengthImpersonalAccounts {
            get {
                return ResourceManager.GetString("ExceptionMessageInvalidLengthImpersonalAccounts", resourceCulture);
            }
        }
        
        public static string ExceptionMessageInvalidMandatoryClientNumber {
            get {
                return ResourceManager.GetString("ExceptionMessageInvalidMandatoryClientNumber", resourceCulture);
            }
        }
        
        public static string ExceptionMessageInvalidMapping {
            get {
                return ResourceManager.GetString("ExceptionMessageInvalidMapping", resourceCulture);
            }
        }
        
        public static string ExceptionMessageInvalidObject {
            get {
                return ResourceManager.GetString("ExceptionMessageInvalidObject", resourceCulture);
            }
        }
        
        public static string ExceptionMessageInvalidPairNumberAdditionalInformation {
            get {
                return ResourceManager.GetString("ExceptionMessageInvalidPairNumberAdditionalInformation", resourceCulture);
            }
        }
        
        public static string ExceptionMessageMissingAccountingCircle {
            get {
                return ResourceManager.GetString("ExceptionMessageMissingAccountingCircle", resourceCulture);
            }
        }
        
        public static string ExceptionMessageMissingIOFile {
            get {
                return ResourceManager.GetString("ExceptionMessageMissingIOFile", resourceCulture);
            }
        }
        
        public static string ExceptionMessageMissingMappingAccountClass {
            get {
                return ResourceManager.GetString("ExceptionMessageMissingMappingAccountClass", resourceCulture);
            }
        }
        
        public static string ExceptionMessageMissingMappingDatevAccount {
            get {
                return ResourceManager.GetString("ExceptionMessageMissingMappingDatevAccount", resourceCulture);
            }
        }
        
        public static string ExceptionMessageNameRequired {
            get {
                return ResourceManager.GetString("ExceptionMessageNameRequired", resourceCulture);
            }
        }
        
        public static string ExceptionMessageParamBaseSettingsIsNull {
            get {
                return ResourceManager.GetString("ExceptionMessageParamBaseSettingsIsNull", resourceCulture);
            }
        }
        
        public static string ExceptionMessagePositionNotUnique {
            get {
                return ResourceManager.GetString("ExceptionMessagePositionNotUnique", resourceCulture);
            }
        }
        
        public static string ExceptionMessagePositionRequired {
            get {
                return ResourceManager.GetString("ExceptionMessagePositionRequired", resourceCulture);
            }
        }
        
        public static string ExceptionMessageBellaZoAccountIsNull {
            get {
                return ResourceManager.GetString("ExceptionMessageBellaZoAccountIsNull", resourceCulture);
            }
        }
        
        public static string ExceptionMessageBellaZoMandatoryClientIsNull {
            get {
                return ResourceManager.GetString("ExceptionMessageBellaZoMandatoryClientIsNull", resourceCulture);
            }
        }
        
        public static string FileFilterDatevIO {
            get {
                return ResourceManager.GetString("FileFilterDatevIO", resourceCulture);
            }
        }
        
        public static string MessageTextConflictBaseSettingsHeaderRow {
            get {
                return ResourceManager.GetString("MessageTextConflictBaseSettingsHeaderRow", resourceCulture);
            }
        }
        
        public static string PayrollTokens {
            get {
                return ResourceManager.GetString("PayrollTokens", resourceCulture);
            }
        }
        
        public static string QuestionDiscardGrouping {
            get {
                return ResourceManager.GetString("QuestionDiscardGrouping", resourceCulture);
            }
        }
        
        public static string SalutationCompany {
            get {
                return ResourceManager.GetString("SalutationCompany", resourceCulture);
            }
        }
        
        public static string SalutationIndividualFemale {
            get {
                return ResourceManager.GetString("SalutationIndividualFemale", resourceCulture);
            }
        }
        
        public static string SalutationIndividualMale {
            get {
                return ResourceManager.GetString("SalutationIndividualMale", resourceCulture);
            }
        }
        
        public static string SalutationIndividualUnknonw {
            get {
                return ResourceManager.GetString("SalutationIndividualUnknonw", resourceCulture);
            }
        }
        
        public static string StatusExportEnterFileName {
            get {
                return ResourceManager.GetString("StatusExportEnterFileName", resourceCulture);
            }
        }
        
        public static string StatusFileNameCommonException {
            get {
                return ResourceManager.GetString("StatusFileNameCommonException", resourceCulture);
            }
        }
        
        public static string StatusFileNameNotSupportedException {
            get {
                return ResourceManager.GetString("StatusFileNameNotSupportedException", resourceCulture);
            }
        }
        
        public static string StatusFileNotFound {
            get {
                return ResourceManager.GetString("StatusFileNotFound", resourceCulture);
            }
        }
        
        public static string StatusImportSelectFileName {
            get {
                return ResourceManager.GetString("StatusImportSelectFileName", resourceCulture);
            }
        }
        
        public static string StatusMissingAccountContra {
            get {
                return ResourceManager.GetString("StatusMissingAccountContra", resourceCulture);
            }
        }
        
        public static string StatusMissingAccountingUnit {
            get {
                return ResourceManager.GetString("StatusMissingAccountingUnit", resourceCulture);
            }
        }
        
        public static string StatusMissingAccountMapping {
            get {
                return ResourceManager.GetString("StatusMissingAccountMapping", resourceCulture);
            }
        }
        
        public static string StatusMissingBaseSettingsForSelectedMandatoryClient {
            get {
                return ResourceManager.GetString("StatusMissingBaseSettingsForSelectedMandatoryClient", resourceCulture);
            }
        }
        
        public static string StatusMissingDatevFormat {
            get {
                return ResourceManager.GetString("StatusMissingDatevFormat", resourceCulture);
            }
        }
        
        public static string StatusMissingFileName {
            get {
                return ResourceManager.GetString("StatusMissingFileName", resourceCulture);
            }
        }
        
        public static string StatusMissingMandatoryClient {
            get {
                return ResourceManager.GetString("StatusMissingMandatoryClient", resourceCulture);
            }
        }
        
        public static string StatusMissingPersonalAccount {
            get {
                return ResourceManager.GetString("StatusMissingPersonalAccount", resourceCulture);
            }
        }
        
        public static string StatusPathToLongException {
            get {
                return ResourceManager.GetString("StatusPathToLongException", resourceCulture);
            }
        }
        
        public static string StatusSecurityException {
            get {
                return ResourceManager.GetString("StatusSecurityException", resourceCulture);
            }
        }
        
        public static string StatusUnauthoizedAccessException {
            get {
                return ResourceManager.GetString("StatusUnauthoizedAccessException", resourceCulture);
            }
        }
        
        public static string TagAccountOpeningBalance {
            get {
                return ResourceManager.GetString("TagAccountOpeningBalance", resourceCulture);
            }
        }
        
        public static string TagsOpeningBalance {
            get {
                return ResourceManager.GetString("TagsOpeningBalance", resourceCulture);
            }
        }
        
        public static string TextReadingFile {
            get {
                return ResourceManager.GetString("TextReadingFile", resourceCulture);
            }
        }
    }
}
