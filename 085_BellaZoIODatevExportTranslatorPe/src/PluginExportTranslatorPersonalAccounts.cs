/*
 * Turns a sequence of accounts into the rows of a DATEV personal-account export: one header row,
 * one format row, then one delimited data row per account. Translate drives the loop and reports
 * progress, while CreateDataRow resolves each account's contact and account mapping and then walks
 * the format's field specifications in order. For each field it picks a small getter that reads
 * the contact, its main address, its communications or its bank contacts, truncates with LeftMax
 * and usually wraps the text in double quotes. Flags set on each ExportInformationPersonalAccount
 * record why a row was skipped or how it was built; Translate drops rows flagged HasNonePerson
 * before returning.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BellaZo.IO.Datev.ExportTranslatorPersonalAccounts
{
  public sealed class PluginExportTranslatorPersonalAccounts : PluginExportTranslator,
  IPluginExportTranslatorPersonalAccounts
  {
    /// <summary>
    /// Used by CreateDataRow to look up the contact for every account, so it must be set before
    /// Translate is called.
    /// </summary>
    [Requirement]
    public IPluginContactFacade PluginContactFacade { get; set; }

    ///***********************************
    /// IPluginExportTranslatorPersonalAccounts Members
    ///***********************************
    public IEnumerable<IExportInformationPersonalAccount> Translate(IEnumerable<IAccount> accounts, bool exportAddressData,
      bool exportCommunicationData, bool exportBankContacts)
    {
      // The sequence is enumerated here and again in the loop; the count serves both the list
      // capacity and the progress percentage.
      int countAccounts = accounts.Count();
      int counter = 0;

      // The extra two slots hold the header row and the format row, which always come first.
      List<IExportInformationPersonalAccount> exportInformation =
        new List<IExportInformationPersonalAccount>(countAccounts + 2);

      exportInformation.Add(new ExportInformationPersonalAccount { Row = CreateHeaderRow(), IsHeaderRow = true });
      exportInformation.Add(new ExportInformationPersonalAccount { Row = CreateFormatRow(), IsFormatRow = true });
      foreach (IAccount at in accounts)
      {
        // Progress is an integer percentage: with three accounts it reports 33, 66 and 100. With
        // no accounts the loop body never runs, so the division is not reached.
        OnProgressNextIORow((++counter * 100) / countAccounts);
        exportInformation.Add(CreateDataRow(at, exportAddressData, exportCommunicationData, exportBankContacts));
      }
      // Only rows flagged HasNonePerson are removed; rows skipped for other reasons stay in the
      // result with their flags set and no Row text.
      return exportInformation.Where(ed => !ed.HasNonePerson).ToList();
    }

    ///***********************************
    /// private Members
    ///***********************************
    private IExportInformationPersonalAccount CreateDataRow(IAccount account, bool exportAddressData, bool exportCommunicationData, bool exportBankContacts)
    {
      // AreAccountsMapped starts false and is set true only once both a contact and a mapping are
      // available.
      ExportInformationPersonalAccount exportInformation = new ExportInformationPersonalAccount { AreAccountsMapped = false };
      Contact contact = PluginContactFacade.GetContact(account);
      // The first available export mapping whose BellaZo account equals this account is used; any
      // further matches are ignored.
      IDatevAccountMapping mapping = GetAvailableExportAccountMappings().FirstOrDefault(m => m.AccountBellaZo == account);

      // With neither a contact nor a mapping there is nothing to describe, and Translate later
      // drops this record.
      if ((contact == null) && (mapping == null))
      {
        exportInformation.HasNonePerson = true;
        return exportInformation;
      }
      // Reached only when exactly one of the two is missing; a mapped account without a contact is
      // skipped unless its DATEV account is a personal account.
      if ((contact == null) && !mapping.AccountDatev.IsPersonalAccount)
      {
        exportInformation.SkippedIsNotPersonalAccountFromDatevSide = true;
        return exportInformation;
      }
      if (contact == null)
      {
        // The placeholder organisation contact carries only the account name. The flag makes the
        // name getters leave company, forename and surname empty, fills NameUnspecific from the
        // account name and sets the recipient type to "0".
        contact = new Contact { Type = ContactType.Organisation, Name = account.Name };
        exportInformation.HasCreatedUnspecificContactRecipientType0 = true;
      }
      if (mapping == null)
      {
        // When CreateMapping yields null the record is returned with AreAccountsMapped still false
        // and no Row.
        mapping = CreateMapping(account, DatevAccountType.PersonalAccount, exportInformation);
        if (mapping == null)
          return exportInformation;
      }
      exportInformation.AreAccountsMapped = true;

      StringBuilder exportRow = new StringBuilder(Format.DatevFormatSpecification.GetFieldSpecifications().Count());
      int countBankContact = 0;
      // Remembered so no separator is appended after the final field.
      IDatevFieldSpecification lastFieldSpecification = Format.DatevFormatSpecification.GetFieldSpecifications().Last();

      // The chain is first-match, so its order matters: fields not used by the export, and fields
      // of a disabled category, become empty before any specific field is considered. AddressType,
      // AddressAddOn and TagCorrespondenceAddress are not in the address category, so they are
      // still filled when exportAddressData is false. Bank fields share countBankContact, which
      // only BankCodeNumber advances: the first group of bank fields uses counter 1 and reads bank
      // contact 0, the next group after the next BankCodeNumber uses counter 2, and so on.
      foreach (IDatevFieldSpecification fieldSpecification in Format.DatevFormatSpecification.GetFieldSpecifications())
      {
        if (!fieldSpecification.IsUsedByBellaZoExport)
          exportRow.Append(CreateEmptyInformation(fieldSpecification));
        else if (!exportAddressData && IsAddressField(fieldSpecification.DatevField))
          exportRow.Append(CreateEmptyInformation(fieldSpecification));
        else if (!exportCommunicationData && IsCommunicationField(fieldSpecification.DatevField))
          exportRow.Append(CreateEmptyInformation(fieldSpecification));
        else if (!exportBankContacts && IsBankContactField(fieldSpecification.DatevField))
          exportRow.Append(CreateEmptyInformation(fieldSpecification));
        else if (fieldSpecification.DatevField == DatevField.AccountNumber)
          exportRow.Append(mapping.AccountDatev.Number);
        else if (fieldSpecification.DatevField == DatevField.NameCompany)
          exportRow.Append(GetCompanyName(contact, exportInformation, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.ForeNameNaturalPerson)
          exportRow.Append(GetForeName(contact, exportInformation, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.NameNaturalPerson)
          exportRow.Append(GetLastName(contact, exportInformation, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.NameUnspecific)
          exportRow.Append(GetNameUnspecific(account, exportInformation, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.RecipientType)
          exportRow.Append(GetRecipientType(contact, exportInformation));
        else if (fieldSpecification.DatevField == DatevField.TagEuCountry)
          exportRow.Append(GetTagEuCountry(contact));
        else if (fieldSpecification.DatevField == DatevField.EuSalesTaxIdentificationNumber)
          exportRow.Append(GetEuSalesTaxIdNumber(contact, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.Salutation)
          exportRow.Append(GetSalutation(contact, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.AcademicDegrees)
          exportRow.Append(GetAcademicDegrees(contact, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.SalutationLetters)
          exportRow.Append(GetSalutationLetters(contact, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.AddressType)
          exportRow.Append(GetAddressType(GetMainAddress(contact), fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.Street)
          exportRow.Append(GetStreet(GetMainAddress(contact), fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.PoBox)
          exportRow.Append(GetPostOfficeBox(GetMainAddress(contact), fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.PostalCode)
          exportRow.Append(GetPostalCode(GetMainAddress(contact), fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.City)
          exportRow.Append(GetCity(GetMainAddress(contact), fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.TagAddressCountry)
          exportRow.Append(GetTagAddressCountry(GetMainAddress(contact), fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.AddressAddOn)
          exportRow.Append(GetAddressAddOn(GetMainAddress(contact), fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.TagCorrespondenceAddress)
          exportRow.Append(GetTagCorrespondenceAddress(GetMainAddress(contact)));
        else if (fieldSpecification.DatevField == DatevField.Phone)
          exportRow.Append(GetCommunicationData(contact, CommunicationType.Phone, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.Fax)
          exportRow.Append(GetCommunicationData(contact, CommunicationType.Fax, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.Email)
          exportRow.Append(GetCommunicationData(contact, CommunicationType.Mail, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.WebSite)
          exportRow.Append(GetCommunicationData(contact, CommunicationType.Web, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.BankCodeNumber)
          exportRow.Append(GetBankCodeNumber(contact, ++countBankContact, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.BankName)
          exportRow.Append(GetBankName(contact, countBankContact, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.BankAccountNumber)
          exportRow.Append(GetBankAccountNumber(contact, countBankContact, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.TagBankEuCountry)
          exportRow.Append(GetTagEuCountryBankAccount(contact, countBankContact));
        else if (fieldSpecification.DatevField == DatevField.Iban)
          exportRow.Append(GetIban(contact, countBankContact, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.SwiftCode)
          exportRow.Append(GetBicCode(contact, countBankContact, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.BankAccountDifferentOwner)
          exportRow.Append(GetBankAccountOwner(contact, countBankContact, fieldSpecification.MaxLength));
        else if (fieldSpecification.DatevField == DatevField.TagMainBankContact)
          exportRow.Append(GetTagMainBankAccount(countBankContact));
        else if (fieldSpecification.DatevField == DatevField.CustomerId)
          exportRow.Append(PluginExportTranslator.AddDoubleQuotationMark(contact.OtherDirectedNumber.LeftMax(fieldSpecification.MaxLength)));
        else
          exportRow.Append(CreateEmptyInformation(fieldSpecification));

        // Fields are joined by the format's separator, so a row with n fields holds n - 1
        // separators.
        if (!fieldSpecification.Equals(lastFieldSpecification))
          exportRow.Append(Format.DatevFormatSpecification.SeparatorFields);
      }
      exportInformation.Row = exportRow.ToString();
      return exportInformation;
    }

    /// <summary>
    /// Prefers reusing the DATEV account of an existing import mapping for this account and type,
    /// adding a mapping in the ToExternal direction; otherwise it creates a new DATEV account
    /// together with its mapping. The result is also stored as MappingToCreate, so the caller can
    /// see which mapping the export introduced.
    /// </summary>
    private IDatevAccountMapping CreateMapping(IAccount account, DatevAccountType datevAccountType,
      IExportInformationPersonalAccount exportInformation)
    {
      if (ExistsAvailableImportMapping(account, datevAccountType))
        exportInformation.MappingToCreate = CreateAndAddAccountMapping(account,
          GetAvailableImportAccountMapping(account, datevAccountType).AccountDatev, MappingDirection.ToExternal);
      else
        exportInformation.MappingToCreate = CreateDatevAccountAndAccountMapping(account, datevAccountType);

      return exportInformation.MappingToCreate;    
    }

    /// <summary>
    /// Only individuals carry an academic degree; for organisations the quoted value is built from
    /// null.
    /// </summary>
    private static string GetAcademicDegrees(Contact contact, int maxLength)
    {
      if (contact.IsIndividual)
        return AddDoubleQuotationMark(contact.AcademicDegree.LeftMax(maxLength));
      else
        return AddDoubleQuotationMark(null);
    }

    private static string GetAddressAddOn(Address address, int maxLength)
    {
      return GetAddressItem(address, a => a.AddOn, maxLength);
    }

    /// <summary>
    /// Shared by the address getters: with no address the field is a quoted empty string, otherwise
    /// the selected value is cut to maxLength and quoted.
    /// </summary>
    private static string GetAddressItem(Address address, Func<Address, string> func, int maxLength)
    {
      if (address == null)
        return AddDoubleQuotationMark(String.Empty);
      return AddDoubleQuotationMark(func(address).LeftMax(maxLength));
    }

    private static string GetAddressType(Address address, int maxLength)
    {
      // A post office box address is marked "PF" and any other address "STR".
      return GetAddressItem(address, a => a.IsPostOfficeBox ? "PF" : "STR", maxLength);
    }

    /// <summary>
    /// counterBankAccount is 1-based, hence the subtraction; ElementAtOrDefault returns null when
    /// the contact has fewer bank contacts, which yields an empty field.
    /// </summary>
    private static string GetBankAccountNumber(Contact contact, int counterBankAccount, int maxLength)
    {
      return GetBankContactItemFormatString(contact.BankContacts.ElementAtOrDefault(counterBankAccount - 1),
        bc => bc.Number, maxLength);
    }

    private static string GetBankAccountOwner(Contact contact, int counterBankAccount, int maxLength)
    {
      return GetBankContactItemFormatString(contact.BankContacts.ElementAtOrDefault(counterBankAccount - 1),
        bc => bc.Owner, maxLength);
    }

    private static string GetBankCodeNumber(Contact contact, int counterBankAccount, int maxLength)
    {
      return GetBankContactItemFormatString(contact.BankContacts.ElementAtOrDefault(counterBankAccount - 1),
        bc => bc.BankCodeNumber, maxLength);
    }

    private static string GetBankContactItemFormatDigit(BankContact bankContact, Func<BankContact, string> func, int maxLength)
    {
      if (bankContact == null)
        return String.Empty;
      return func(bankContact).LeftMax(maxLength);
    }

    /// <summary>
    /// A missing bank contact gives a quoted empty string, so the row keeps its field count
    /// whatever the number of bank contacts.
    /// </summary>
    private static string GetBankContactItemFormatString(BankContact bankContact, Func<BankContact, string> func, int maxLength)
    {
      if (bankContact == null)
        return AddDoubleQuotationMark(String.Empty);
      return AddDoubleQuotationMark(func(bankContact).LeftMax(maxLength));
    }

    private static string GetBankName(Contact contact, int counterBankAccount, int maxLength)
    {
      return GetBankContactItemFormatString(contact.BankContacts.ElementAtOrDefault(counterBankAccount - 1),
        bc => bc.Bank, maxLength);
    }

    private static string GetBicCode(Contact contact, int counterBankAccount, int maxLength)
    {
      return GetBankContactItemFormatString(contact.BankContacts.ElementAtOrDefault(counterBankAccount - 1),
        bc => bc.Bic, maxLength);
    }

    private static string GetCity(Address address, int maxLength)
    {
      return GetAddressItem(address, a => a.City, maxLength);
    }

    private static string GetCommunicationData(Contact contact, CommunicationType communicationType, int maxLength)
    {
      // Only the first communication of the requested type is exported; further entries of that
      // type are ignored.
      Communication communicationFound = contact.Communications.FirstOrDefault(c => c.Type == communicationType);
      if (communicationFound == null)
        return AddDoubleQuotationMark(String.Empty);
      return AddDoubleQuotationMark(communicationFound.Data.LeftMax(maxLength));
    }

    private static string GetCompanyName(Contact contact, ExportInformationPersonalAccount exportInformation, int maxLength)
    {
      // Real organisations fill the company name; for a placeholder contact the account name goes
      // into NameUnspecific instead.
      if (contact.IsOrganisation && !exportInformation.HasCreatedUnspecificContactRecipientType0)
        return AddDoubleQuotationMark(contact.Name.LeftMax(maxLength));
      else
        return AddDoubleQuotationMark(String.Empty);
    }
    
    private static string GetEuSalesTaxIdNumber(Contact contact, int maxLength)
    {
      // The first two letters are treated as the country tag and emitted by GetTagEuCountry; here
      // the rest is kept with spaces removed, so "DE 123 456" becomes "123456".
      if (!HasFormalCountryTagAtBegin(contact.TaxIdNumber))
        return AddDoubleQuotationMark(String.Empty);
      return AddDoubleQuotationMark(contact.TaxIdNumber.Substring(2).Replace(" ", String.Empty).LeftMax(maxLength));
    }

    private static string GetForeName(Contact contact, ExportInformationPersonalAccount exportInformation, int maxLength)
    {
      // Forename and surname are filled only for real individuals, never for a placeholder
      // contact.
      if (contact.IsIndividual && !exportInformation.HasCreatedUnspecificContactRecipientType0)
        return AddDoubleQuotationMark(contact.Forename.LeftMax(maxLength));
      else
        return AddDoubleQuotationMark(null);
    }

    private static string GetIban(Contact contact, int counterBankAccount, int maxLength)
    {
      return GetBankContactItemFormatString(contact.BankContacts.ElementAtOrDefault(counterBankAccount - 1),
        bc => bc.Iban, maxLength);
    }

    private static string GetLastName(Contact contact, ExportInformationPersonalAccount exportInformation, int maxLength)
    {
      if (contact.IsIndividual && !exportInformation.HasCreatedUnspecificContactRecipientType0)
        return AddDoubleQuotationMark(contact.Surname.LeftMax(maxLength));
      else
        return AddDoubleQuotationMark(String.Empty);
    }

    /// <summary>
    /// The postal address is the main address for every address field; when it is null the address
    /// getters emit empty fields.
    /// </summary>
    private static Address GetMainAddress(Contact contact)
    {
      return contact.PostAddress;
    }

    private string GetNameUnspecific(IAccount account, ExportInformationPersonalAccount exportInformation, int maxLength)
    {
      // Filled only for placeholder contacts, taking the account name because the placeholder has
      // no other name data.
      if (exportInformation.HasCreatedUnspecificContactRecipientType0)
        return AddDoubleQuotationMark(account.Name.LeftMax(maxLength));
      else
        return AddDoubleQuotationMark(String.Empty);
    }

    private static string GetPostalCode(Address address, int maxLength)
    {
      return GetAddressItem(address, a => a.ZipCode, maxLength);
    }

    private static string GetPostOfficeBox(Address address, int maxLength)
    {
      // A post office box number is exported from the Street value, but only when the address is
      // flagged as a post office box.
      if ((address == null) || !(address.IsPostOfficeBox))
        return AddDoubleQuotationMark(String.Empty);
      return GetAddressItem(address, a => a.Street, maxLength);
    }

    private static string GetRecipientType(Contact contact, ExportInformationPersonalAccount exportInformation)
    {
      // "0" marks a contact created from the account alone, "2" an organisation and "1" any other
      // contact.
      if (exportInformation.HasCreatedUnspecificContactRecipientType0)
        return AddDoubleQuotationMark("0");
      else
        return AddDoubleQuotationMark(contact.IsOrganisation ? "2" : "1");
    }

    private static string GetSalutation(Contact contact, int maxLength)
    {
      return AddDoubleQuotationMark(contact.Salutation.LeftMax(maxLength));
    }

    /// <summary>
    /// The salutation for letters is the same value as the plain salutation.
    /// </summary>
    private static string GetSalutationLetters(Contact contact, int maxLength)
    {
      return GetSalutation(contact, maxLength);
    }

    private static string GetStreet(Address address, int maxLength)
    {
      // Street is left empty for post office box addresses, whose Street value goes to the PoBox
      // field instead.
      if ((address == null) || address.IsPostOfficeBox)
        return AddDoubleQuotationMark(String.Empty);
      return GetAddressItem(address, a => a.Street, maxLength);
    }

    private static string GetTagAddressCountry(Address address, int maxLength)
    {
      // The address country is exported as its ISO 3166 alpha-2 code.
      return GetAddressItem(address, a => Iso3166Country.GetAlpha2CountryCode(a.Country), maxLength);
    }

    /// <summary>
    /// Unquoted "1" when a main address exists, otherwise an empty field.
    /// </summary>
    private static string GetTagCorrespondenceAddress(Address address)
    {
      if (address == null)
        return String.Empty;
      else
        return "1";
    }

    private static string GetTagEuCountry(Contact contact)
    {
      if (!HasFormalCountryTagAtBegin(contact.TaxIdNumber))
        return AddDoubleQuotationMark(String.Empty);
      // For "DE123456789" the tag is "DE"; the rest of the number is exported by
      // GetEuSalesTaxIdNumber.
      return AddDoubleQuotationMark(contact.TaxIdNumber.Substring(0, 2));
    }

    private static string GetTagEuCountryBankAccount(Contact contact, int counterBankAccount)
    {
      // The bank country tag is taken from the first two letters of the IBAN of the bank contact
      // at this 1-based position.
      BankContact bankContact = contact.BankContacts.ElementAtOrDefault(counterBankAccount - 1);
      if ((bankContact == null) || !(HasFormalCountryTagAtBegin(bankContact.Iban)))
        return AddDoubleQuotationMark(String.Empty);
      return AddDoubleQuotationMark(bankContact.Iban.Substring(0, 2));
    }

    private static string GetTagMainBankAccount(int counterBankAccount)
    {
      // Only the first bank contact group is tagged as the main bank account with "1"; later
      // groups stay empty.
      return AddDoubleQuotationMark((counterBankAccount == 1) ? "1" : String.Empty);
    }

    private static bool HasFormalCountryTagAtBegin(string number)
    {
      // Null or empty input has no country tag.
      if (String.IsNullOrEmpty(number))
        return false;
      // At least one character must follow the two letters, so "DE" alone does not count as
      // tagged.
      if (number.Length <= 2)
        return false;
      return Char.IsLetter(number[0]) && Char.IsLetter(number[1]);
    }

    /// <summary>
    /// Fields blanked when address data is not exported.
    /// </summary>
    private static bool IsAddressField(DatevField datevField)
    {
      return (datevField == DatevField.Street) || (datevField == DatevField.PostalCode)
        || (datevField == DatevField.City) || (datevField == DatevField.PoBox)
        || (datevField == DatevField.TagAddressCountry);
    }

    /// <summary>
    /// Fields blanked when bank contacts are not exported; BankCodeNumber is among them, so the
    /// bank counter does not advance in that case.
    /// </summary>
    private static bool IsBankContactField(DatevField datevField)
    {
      return (datevField == DatevField.BankCodeNumber) || (datevField == DatevField.BankName)
        || (datevField == DatevField.BankAccountNumber) || (datevField == DatevField.Iban) || (datevField == DatevField.SwiftCode)
        || (datevField == DatevField.TagBankEuCountry) || (datevField == DatevField.BankAccountDifferentOwner)
        || (datevField == DatevField.TagMainBankContact);
    }

    /// <summary>
    /// Fields blanked when communication data is not exported, including the notice and management
    /// variants that this class never fills.
    /// </summary>
    private static bool IsCommunicationField(DatevField datevField)
    {
      return (datevField == DatevField.Phone) || (datevField == DatevField.Fax) || (datevField == DatevField.WebSite)
        || (datevField == DatevField.Email) || (datevField == DatevField.PhoneManagementNotice)
        || (datevField == DatevField.PhoneNotice) || (datevField == DatevField.PhoneManagement) || (datevField == DatevField.Fax)
        || (datevField == DatevField.EmailNotice) || (datevField == DatevField.WebSiteNotice)
        || (datevField == DatevField.FaxNotice) || (datevField == DatevField.CommunicationMiscellaneous);
    }
  }
}
