/*
 * Defines the enumerations that the DATEV library uses to classify tax keys, filter mappable
 * subjects, type recipients, set mapping direction, choose net or gross invoice amounts and relate
 * a document date to a period. Most members of the tax key enumeration, and all members of the
 * mapping direction enumeration, carry a DataAnnotations Display attribute. Its Name is a resource
 * key that is resolved against Properties.Resources when a display name is requested, so captions
 * come from the resource file, not from the member names.
 */
#region Using Directives

using System.ComponentModel.DataAnnotations;

#endregion Using Directives

namespace BellaZo.IO.Datev.Lib
{
  #region Enumerations

  /// <summary>Steuerschlüssel</summary>
  public enum KeyTaxRatePercentage
  {
    /// <summary>
    /// The numbers run without gaps from 0 to 45, so an integer cast to this enum maps to exactly
    /// one member in that range. Renumbering a member changes which key any stored or converted
    /// integer stands for.
    /// </summary>
    [Display(Name = "CaptionKeyNotAssigned", ResourceType = typeof(Properties.Resources))]
    None = 0,   

    [Display(Name = "CaptionKeySalesTax7", ResourceType = typeof(Properties.Resources))]
    SalesTax7 = 1,

    [Display(Name = "CaptionKeySalesTax7Eu", ResourceType = typeof(Properties.Resources))]
    SalesTax7Eu = 2,

    [Display(Name = "CaptionKeySalesTax7Eu13b", ResourceType = typeof(Properties.Resources))]
    SalesTax7Eu13b = 3,

    [Display(Name = "CaptionKeySalesTax16", ResourceType = typeof(Properties.Resources))]
    SalesTax16 = 4,

    /// <summary>
    /// This member's caption key is CaptionKeySalesTaxFlexEu, not one built from its own name, so
    /// it shows whatever text that resource holds.
    /// </summary>
    [Display(Name = "CaptionKeySalesTaxFlexEu", ResourceType = typeof(Properties.Resources))]
    SalesTax16Eu = 5,

    [Display(Name = "CaptionKeySalesTax16Eu13b", ResourceType = typeof(Properties.Resources))]
    SalesTax16Eu13b = 6,

    [Display(Name = "CaptionKeySalesTax19", ResourceType = typeof(Properties.Resources))]
    SalesTax19 = 7,

    [Display(Name = "CaptionKeySalesTax19Eu", ResourceType = typeof(Properties.Resources))]
    SalesTax19Eu = 8,

    [Display(Name = "CaptionKeySalesTax19Eu13b", ResourceType = typeof(Properties.Resources))]
    SalesTax19Eu13b = 9,

    [Display(Name = "CaptionKeyPreTax6_5ToDivide", ResourceType = typeof(Properties.Resources))]
    PreTax6_5ToDivide = 10,

    [Display(Name = "CaptionKeyPreTax7", ResourceType = typeof(Properties.Resources))]
    PreTax7 = 11,

    [Display(Name = "CaptionKeyPreTax7ToDivide", ResourceType = typeof(Properties.Resources))]
    PreTax7ToDivide = 12,

    [Display(Name = "CaptionKeyPreTax7Eu", ResourceType = typeof(Properties.Resources))]
    PreTax7Eu = 13,

    [Display(Name = "CaptionKeyPreTax7Eu13b", ResourceType = typeof(Properties.Resources))]
    PreTax7Eu13b = 14,

    [Display(Name = "CaptionKeyPreTax16", ResourceType = typeof(Properties.Resources))]
    PreTax16 = 15,

    [Display(Name = "CaptionKeyPreTax16ToDivide", ResourceType = typeof(Properties.Resources))]
    PreTax16ToDivide = 16,

    [Display(Name = "CaptionKeyPreTax16Eu", ResourceType = typeof(Properties.Resources))]
    PreTax16Eu = 17,

    [Display(Name = "CaptionKeyPreTax16Eu13b", ResourceType = typeof(Properties.Resources))]
    PreTax16Eu13b = 18,

    [Display(Name = "CaptionKeyPreTax19", ResourceType = typeof(Properties.Resources))]
    PreTax19 = 19,

    [Display(Name = "CaptionKeyPreTax19ToDivide", ResourceType = typeof(Properties.Resources))]
    PreTax19ToDivide = 20,

    [Display(Name = "CaptionKeyPreTax19Eu", ResourceType = typeof(Properties.Resources))]
    PreTax19Eu = 21,

    [Display(Name = "CaptionKeyPreTax19Eu13b", ResourceType = typeof(Properties.Resources))]
    PreTax19Eu13b = 22,

    /// <summary>
    /// Members 23 through 28 have no Display attribute, so a display-name lookup that reads the
    /// attribute finds nothing for them.
    /// </summary>
    PreAndSalesTax7Eu13b = 23,

    PreAndSalesTax16Eu13b = 24,

    PreAndSalesTax19Eu13b = 25,

    PreAndSalesTax7Eu = 26,

    PreAndSalesTax16Eu = 27,

    PreAndSalesTax19Eu = 28,

    /// <summary>
    /// Values 29 to 39 carry caption keys named after a number, and that number is not the enum
    /// value: TaxRateKey49 is 29, TaxRateIndividual50 is 30, and so on.
    /// </summary>
    [Display(Name = "CaptionKeyTax49", ResourceType = typeof(Properties.Resources))]
    TaxRateKey49 = 29,    

    [Display(Name = "CaptionKeyTaxIndividual50", ResourceType = typeof(Properties.Resources))]
    TaxRateIndividual50 = 30,  

    [Display(Name = "CaptionKeyTaxIndividual51", ResourceType = typeof(Properties.Resources))]
    TaxRateIndividual51 = 31,   

    [Display(Name = "CaptionKeyTaxIndividual52", ResourceType = typeof(Properties.Resources))]
    TaxRateIndividual52 = 32,   

    [Display(Name = "CaptionKeyTaxIndividual53", ResourceType = typeof(Properties.Resources))]
    TaxRateIndividual53 = 33,   

    [Display(Name = "CaptionKeyTaxIndividual54", ResourceType = typeof(Properties.Resources))]
    TaxRateIndividual54 = 34,   

    [Display(Name = "CaptionKeyTaxIndividual55", ResourceType = typeof(Properties.Resources))]
    TaxRateIndividual55 = 35,    

    [Display(Name = "CaptionKeyTaxIndividual56", ResourceType = typeof(Properties.Resources))]
    TaxRateIndividual56 = 36,    

    [Display(Name = "CaptionKeyTaxIndividual57", ResourceType = typeof(Properties.Resources))]
    TaxRateIndividual57 = 37,   

    [Display(Name = "CaptionKeyTaxIndividual58", ResourceType = typeof(Properties.Resources))]
    TaxRateIndividual58 = 38,    

    [Display(Name = "CaptionKeyTaxIndividual59", ResourceType = typeof(Properties.Resources))]
    TaxRateIndividual59 = 39,   

    [Display(Name = "CaptionKeySalesTaxFreeWithPreTax", ResourceType = typeof(Properties.Resources))]
    SalesTaxFreeWithPreTax = 40,    

    [Display(Name = "CaptionKeySalesTaxInEuDestination", ResourceType = typeof(Properties.Resources))]
    SalesTaxInEuDestination = 41,

    [Display(Name = "CaptionKeySalesTaxFreeWithPreTaxEu", ResourceType = typeof(Properties.Resources))]
    SalesTaxFreeWithPreTaxEu = 42,    

    /// <summary>
    /// The three EU delivery members, 43 to 45, follow the same 7, 16 and 19 order as the earlier
    /// rate groups.
    /// </summary>
    [Display(Name = "CaptionKeySalesTax7EuDelivery", ResourceType = typeof(Properties.Resources))]
    SalesTax7EuDelivery = 43,

    [Display(Name = "CaptionKeySalesTax16EuDelivery", ResourceType = typeof(Properties.Resources))]
    SalesTax16EuDelivery = 44,

    [Display(Name = "CaptionKeySalesTax19EuDelivery", ResourceType = typeof(Properties.Resources))]
    SalesTax19EuDelivery = 45,
  }

  /// <summary>
  /// Gibt an, ob ein Subject als mappingfähig angezeigt werden soll
  /// </summary>
  public enum SelectionMapping
  {
    /// <summary>
    /// No values are given, so ShowAll is 0 and is the default of an unset field, ShowMapped is 1
    /// and ShowNotMapped is 2.
    /// </summary>
    ShowAll, ShowMapped, ShowNotMapped
  }

  public enum RecipientType
  {
    /// <summary>
    /// UnKnown is 0 and so is the value of any RecipientType field that was never assigned.
    /// </summary>
    UnKnown, Individual, Company
  }

  /// <summary>
  /// Gibt die Richtung des Mappings an
  /// </summary>
  public enum MappingDirection
  {
    /// <summary>
    /// Undirected is 0 and so is the default for an unassigned direction.
    /// </summary>
    [Display(Name ="DisplayNameMappingDirectionUndirected", ResourceType = typeof(Properties.Resources))]
    Undirected,
    /// <summary>
    /// The resource key is spelled DisplayNameMappingDicrectionToBellaZo and must be matched
    /// exactly, since the attribute looks it up by this string.
    /// </summary>
    [Display(Name = "DisplayNameMappingDicrectionToBellaZo", ResourceType = typeof(Properties.Resources))]
    ToBellaZo,
    /// <summary>
    /// The member is ToExternal, but its caption is read from the resource key
    /// DisplayNameMappingDirectionToDatev.
    /// </summary>
    [Display(Name = "DisplayNameMappingDirectionToDatev", ResourceType = typeof(Properties.Resources))]
    ToExternal
  }

  /// <summary>
  /// Gibt an, ob der Nettobetrag oder Bruttobetrag einer Rechnung verwendet wird
  /// </summary>
  public enum NetGrossEnum
  {
    /// <summary>
    /// The explicit values make Net 0, the default, and Gross 1, so a cast from 0 or 1 gives a
    /// defined member.
    /// </summary>
    Net = 0,
    /// <summary>
    /// Any other integer cast to this type gives a value that matches neither member.
    /// </summary>
    Gross = 1
  }

    /// <summary>
    /// Indicates the letters datev compares the invocingdate of invocingrecipient
    /// </summary>
    public enum RelationAccountingDocumentDate
    {
        /// <summary>
        /// Implicit values make Before 0, InPeriod 1 and After 2, so the members sort in time
        /// order, and Before is the default of an unset field.
        /// </summary>
        Before, InPeriod, After
    }

  #endregion



}
