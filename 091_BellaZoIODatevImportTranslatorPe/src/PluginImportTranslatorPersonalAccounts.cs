/*
 * Turns the current row of a DATEV debtor/creditor account import into an
 * IIORowDatevDebitorKreditorAccount, building a Contact when the row carries a company or person
 * name. TranslateCurrentRow drives the work: it decides the contact type through the Has… checks,
 * fills tax ID, address, communications, bank contacts, direct debit type and customer ID, then
 * scans the custom fields for extra-account requests. Gender for individuals comes first from
 * forenames of contacts already known to PluginContactFacade, then from salutation words. Bank
 * contacts are read in windows of columns, each search starting after the previous window.
 */
using System;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Connectors.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.Lib.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.ImportTranslatorPersonalAccounts
{
	public sealed class PluginImportTranslatorPersonalAccounts : PluginImportTranslator<IIORowDatevDebitorKreditorAccount>,
	                                                             IPluginImportTranslatorPersonalAccounts
	{
		#region Properties

		/// <summary>
		/// Injected dependency; GetGenderByForeNames reads all existing contacts from it to learn
		/// which forenames are male or female.
		/// </summary>
		[Requirement]
		public IPluginContactFacade PluginContactFacade { get; set; }

		#endregion

		#region Protected Methods

		protected override void InitializeFormatTypeSpecific()
		{
		}

		/// <summary>
		/// Contact-dependent parts are skipped when CreateContact returns null, but the
		/// custom-field flags, Set and the account class mappings run for every row.
		/// AssignAccountClassAccountMappings comes after Set, so it sees the account number,
		/// contact and client already stored.
		/// </summary>
		protected override IIORowDatevDebitorKreditorAccount TranslateCurrentRow()
		{
			var result = new IORowDatevDebitorKreditorAccount((uint) RowNumber);

			var accountNumber = new DatevAccountNumber(GetRawAccountNumber(DatevField.AccountNumber));
			var contact = CreateContact(result.FullImportInformation);
			if (contact != null)
			{
				ReadEuSalesTaxIdentificationNumber(contact);
				ReadAddressFields(contact);
				ReadCommunicationFields(contact);
				// Bank contacts without their own owner column fall back to the contact's name,
				// whichever of Name or Surname applies to its type.
				ReadBankContacts(result, GetDefaultBankContactOwner(contact));
				ReadDirectDebitType(result);
				ReadCustomerId(contact);
			}

			ReadCustomizedContactData(result);

			result.Set(accountNumber, contact, MandatoryClient);

			AssignAccountClassAccountMappings(result);

			return result;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Individual data is tested first, so a row with both a company name and a person name,
		/// and a recipient type other than "2", becomes an individual.
		/// </summary>
		private Contact CreateContact(IImportInformationDebitorKreditorAccount importInformation)
		{
			if (!HasIORowContactData())
			{
				return null;
			}

			var contact = new Contact();
			if (HasIORowPersonIndividualData())
			{
				contact.Type        = ContactType.Individual;
				contact.Surname     = GetNameIndividual();
				contact.Forename    = GetFieldAsString(DatevField.ForeNameNaturalPerson);
				contact.Gender      = GetGender();
				// Set for every individual, whatever GetGender returned.
				importInformation.IsGenderKnown = true;
				contact.AcademicDegree = GetFieldAsString(DatevField.AcademicDegrees);
				contact.Salutation     = GetFieldAsString(DatevField.Salutation);
				contact.SalutationLetter = GetFieldAsString(DatevField.SalutationLetters);
				// Without an explicit letter salutation, one is built from the detected gender;
				// unknown gender uses the generic text followed by forename and surname.
				if (string.IsNullOrEmpty(contact.SalutationLetter))
					switch (contact.Gender) {
						case Gender.Male		: contact.SalutationLetter = Resources.SalutationIndividualMale;   	break;
						case Gender.Female	: contact.SalutationLetter = Resources.SalutationIndividualFemale; 	break;
						default				: contact.SalutationLetter = Resources.SalutationIndividualUnknonw + " " + contact.Forename + " " + contact.Surname; break;
					}
			}
			else
			{
				contact.Name			 = GetNameCompany();
				contact.Type			 = ContactType.Organisation;
				contact.Salutation    = GetFieldAsString(DatevField.Salutation);
				var salutationLetters = GetFieldAsString(DatevField.SalutationLetters);
				contact.SalutationLetter = string.IsNullOrEmpty(salutationLetters) ? Resources.SalutationCompany : salutationLetters;
			}

			return contact;
		}

		private static string GetDefaultBankContactOwner(Contact contact)
		{
			return contact.NameTypeIndependent;
		}

		/// <summary>
		/// Forenames win over salutation; the salutation is consulted only when the forename lookup
		/// gives no single answer.
		/// </summary>
		private Gender GetGender()
		{
			var result = GetGenderByForeNames();
			if (result == Gender.Unknown)
			{
				result = GetGenderBySalutation();
			}

			return result;
		}

		/// <summary>
		/// Only the first token of the forename is compared, split at space, hyphen and dot.
		/// Example: "Anna-Lena" gives "Anna"; if a female contact's forename begins with "Anna" and
		/// no male one does, the result is Female. A name found in both lists, or in neither, gives
		/// Unknown.
		/// </summary>
		private Gender GetGenderByForeNames()
		{
			var forenamesFullContact = GetFieldAsString(DatevField.ForeNameNaturalPerson);

			if (string.IsNullOrWhiteSpace(forenamesFullContact))
			{
				return Gender.Unknown;
			}

			var compareTo = forenamesFullContact.Split(' ', '-', '.').First();
			var malecontactList = PluginContactFacade.GetContacts().Where(c => c.Gender == Gender.Male && !string.IsNullOrWhiteSpace(c.Forename)).ToList();
			var femalecontactList = PluginContactFacade.GetContacts().Where(c => c.Gender == Gender.Female && !string.IsNullOrWhiteSpace(c.Forename)).ToList();

			var isKnownMaleForename = malecontactList.Any(m => m.Forename.Split(' ', '-', '.').First() == compareTo);
			var isKnownFemaleForename = femalecontactList.Any(m => m.Forename.Split(' ', '-', '.').First() == compareTo);

			if (isKnownMaleForename && !isKnownFemaleForename)
			{
				return Gender.Male;
			}

			if (isKnownFemaleForename && !isKnownMaleForename)
			{
				return Gender.Female;
			}

			return Gender.Unknown;
		}

		/// <summary>
		/// Tokens are compared in lower case against the lists below, and male words are tested
		/// first, so "Herr und Frau" yields Male. When the Salutation field gives no match, the
		/// method calls itself once with SalutationLetters; that second call ends with Unknown
		/// instead of recursing again.
		/// </summary>
		private Gender GetGenderBySalutation(DatevField salutation = DatevField.Salutation)
		{
			var salutations = GetFieldAsString(salutation).ToLower();

			if (!string.IsNullOrWhiteSpace(salutations))
			{
				var compareTo = salutations.Split(' ', '-', '.');

				if (_KnownMaleSalutations.Any(kms => compareTo.Any(ct => ct == kms.ToLower())))
				{
					return Gender.Male;
				}

				if (_KnownFemaleSalutations.Any(kfs => compareTo.Any(ct => ct == kfs.ToLower())))
				{
					return Gender.Female;
				}
			}

			if (salutation == DatevField.Salutation)
			{
				return GetGenderBySalutation(DatevField.SalutationLetters);
			}

			return Gender.Unknown;
		}

		/// <summary>
		/// The unspecific name column is used only when the company name column is blank.
		/// </summary>
		private string GetNameCompany()
		{
			string result;
			result = GetFieldAsString(DatevField.NameCompany);
			result = string.IsNullOrWhiteSpace(result) ? GetFieldAsString(DatevField.NameUnspecific) : result;
			return result;
		}

		/// <summary>
		/// The unspecific name is taken as a person's surname only when the recipient type column
		/// reads "1".
		/// </summary>
		private string GetNameIndividual()
		{
			var result = GetFieldAsString(DatevField.NameNaturalPerson);
			if (string.IsNullOrWhiteSpace(result) &&
			    GetRecipientType() == RecipientType.Individual)
			{
				result = GetFieldAsString(DatevField.NameUnspecific);
			}

			return result;
		}

		/// <summary>
		/// Returns an empty string when the format has no mapping for that column, and otherwise
		/// subtracts one from the mapping's Position before reading the field by index.
		/// </summary>
		private string GetNameUnspecific()
		{
			if (!Format.GetHasFieldMapping(DatevField.NameUnspecific))
			{
				return string.Empty;
			}

			return GetIOFieldString((byte) (Format.GetFieldMapping(DatevField.NameUnspecific).Position - 1));
		}

		/// <summary>
		/// Column value "1" means Individual and "2" means Company; any other value, or a missing
		/// mapping, gives UnKnown.
		/// </summary>
		private RecipientType GetRecipientType()
		{
			if (!Format.GetHasFieldMapping(DatevField.RecipientType))
			{
				return RecipientType.UnKnown;
			}

			var result = GetIOFieldString((byte) (Format.GetFieldMapping(DatevField.RecipientType).Position - 1));
			if (result == "1")
			{
				return RecipientType.Individual;
			}

			return result == "2"
					   ? RecipientType.Company
					   : RecipientType.UnKnown;
		}

		/// <summary>
		/// Checks custom column "Indiv. Feld n" for the word "Leistungsempfänger", ignoring case by
		/// lowering both sides.
		/// </summary>
		private bool HasAdditionalServiceRecipientAccountInformation(int number)
		{
			return Format.GetHasFieldMapping("Indiv. Feld " + number)
			    && GetFieldAsString("Indiv. Feld " + number).ToLower() == "Leistungsempfänger".ToLower();
		}

		private bool HasCorrespondingPersonalAccountInformation(int number)
		{
			return Format.GetHasFieldMapping("Indiv. Feld " + number) 
			    && GetFieldAsString("Indiv. Feld " + number).ToLower() == "separates Kreditorenkonto".ToLower();
		}

		private bool HasIORowAnyBankAccount()
		{
			return !string.IsNullOrWhiteSpace(GetFieldAsString(DatevField.BankCodeNumber))
			    || !string.IsNullOrWhiteSpace(GetFieldAsString(DatevField.BankAccountNumber))
			    || !string.IsNullOrWhiteSpace(GetFieldAsString(DatevField.Iban));
		}

		/// <summary>
		/// An unspecific name counts as company data unless the recipient type explicitly says
		/// individual.
		/// </summary>
		private bool HasIORowCompanyData()
		{
			if (!string.IsNullOrWhiteSpace(GetNameCompany()))
			{
				return true;
			}

			if (GetRecipientType() != RecipientType.Individual
			    && !string.IsNullOrWhiteSpace(GetNameUnspecific()))
			{
				return true;
			}

			return false;
		}

		private bool HasIORowContactData()
		{
			return HasIORowCompanyData() || HasIORowPersonIndividualData();
		}

		/// <summary>
		/// A person name counts unless the recipient type says company; an unspecific name counts
		/// only when the type explicitly says individual.
		/// </summary>
		private bool HasIORowPersonIndividualData()
		{
			if (!string.IsNullOrWhiteSpace(GetNameIndividual())
			    && IsNotRecipientTypeCompany())
			{
				return true;
			}

			if (GetRecipientType() == RecipientType.Individual
			    && !string.IsNullOrWhiteSpace(GetNameUnspecific()))
			{
				return true;
			}

			return false;
		}

		private bool IsNotRecipientTypeCompany()
		{
			return GetRecipientType() != RecipientType.Company;
		}

		/// <summary>
		/// Blank values are dropped, so each non-blank field adds exactly one Communication entry.
		/// </summary>
		private static void ProcessCommunicationData(string data, CommunicationType type, Contact contact)
		{
			if (!string.IsNullOrWhiteSpace(data))
			{
				contact.Communications.Add(new Communication {Data = data, Type = type});
			}
		}

		private void ReadAddressFields(Contact contact)
		{
			var street	 = GetFieldAsString(DatevField.Street);
			var city    = GetFieldAsString(DatevField.City);
			var zip     = GetFieldAsString(DatevField.PostalCode);
			var area    = GetFieldAsString(DatevField.City);
			var country = Iso3166Country.GetCountryName(GetFieldAsString(DatevField.TagAddressCountry));
			var addOn   = GetFieldAsString(DatevField.AddressAddOn);

			// An address is created only when street, city or postal code has a value; country and
			// add-on alone do not produce one.
			if (!string.IsNullOrWhiteSpace(street)
			    || !string.IsNullOrWhiteSpace(city)
			    || !string.IsNullOrWhiteSpace(zip)
			    || !string.IsNullOrWhiteSpace(area))
			{
				var address = new Address
							  {
								Street  = street,
								City    = city,
								ZipCode = zip,
								Country = country,
								AddOn   = addOn
							  };

				// Only the exact value "PF" marks a post office box; anything else becomes a house
				// address.
				if (GetFieldAsString(DatevField.PoBox) == "PF")
				{
					address.Type = AddressType.Post;
					address.IsPostOfficeBox = true;
				}
				else
				{
					address.Type = AddressType.House;
				}

				contact.Addresses.Add(address);
			}
		}

		/// <summary>
		/// Searches from startPosition up to 255 for the next bank code or IBAN. The returned byte
		/// is 255 when none is found, which ends the caller's loop. Otherwise the found column
		/// anchors a window of ten columns. Example: a bank code at position 30 gives the window 30
		/// to 40, and the method returns 41 so the next search begins after it.
		/// </summary>
		private byte ReadBankContact(byte startPosition, IORowDatevDebitorKreditorAccount importData, string defaultOwner)
		{
			byte result = 255;
			var bankCodeNumber = GetFieldAsString(DatevField.BankCodeNumber, startPosition, 255);
			var iban = GetFieldAsString(DatevField.Iban, startPosition, 255);

			if (!string.IsNullOrWhiteSpace(bankCodeNumber) || !string.IsNullOrWhiteSpace(iban))
			{
				// The position left at 255 loses in Math.Min, so the window starts at whichever
				// column was found.
				byte positionBankCodeNumber = 255, positionIban = 255;
				if (!string.IsNullOrWhiteSpace(bankCodeNumber) && !string.IsNullOrWhiteSpace(iban))
				{
					positionBankCodeNumber = Format.GetFieldMapping(DatevField.BankCodeNumber, startPosition).Position;
				}
				else if (!string.IsNullOrWhiteSpace(bankCodeNumber) && string.IsNullOrWhiteSpace(iban))
				{
					positionBankCodeNumber = Format.GetFieldMapping(DatevField.BankCodeNumber, startPosition).Position;
				}
				else if (!string.IsNullOrWhiteSpace(iban) && string.IsNullOrWhiteSpace(bankCodeNumber))
				{
					positionIban = Format.GetFieldMapping(DatevField.Iban, startPosition).Position;
				}

				var startIndex = Math.Min(positionBankCodeNumber, positionIban);
				result = (byte) (startIndex + 10);
				bankCodeNumber = GetFieldAsString(DatevField.BankCodeNumber, startIndex, result);
				var bank = GetFieldAsString(DatevField.BankName, startIndex, result);
				var accountNumber = GetFieldAsString(DatevField.BankAccountNumber, startIndex, result);
				var countryCode = GetFieldAsString(DatevField.TagBankEuCountry, startIndex, result);
				iban = GetFieldAsString(DatevField.Iban, startIndex, result);
				var bic = GetFieldAsString(DatevField.SwiftCode, startIndex, result);
				// Semicolons and commas are removed from the owner name.
				var owner = string.Concat(GetFieldAsString(DatevField.BankAccountDifferentOwner, startIndex, result).Split(';', ','));

				if (string.IsNullOrWhiteSpace(owner))
				{
					owner = defaultOwner;
				}

				// Only "1" marks the main bank account.
				var mainAccount = GetFieldAsString(DatevField.TagMainBankContact, startIndex, result) == "1";

				var bankContact = new ImportInformationBankContact
								  {
									Bank			= bank,
									BankCodeNumber  = bankCodeNumber,
									Bic 			= bic,
									Iban			= iban,
									Number			= accountNumber,
									Owner			= owner,
									CountryCode 	= countryCode,
									IsMainBankAccount = mainAccount
								  };

				importData.Add(bankContact);

				result++;
			}

			return result;
		}

		/// <summary>
		/// Each pass returns the next start position, so one row can yield several bank contacts
		/// until ReadBankContact returns 255.
		/// </summary>
		private void ReadBankContacts(IORowDatevDebitorKreditorAccount importData, string defaultOwner)
		{
			if (HasIORowAnyBankAccount())
			{
				for (byte i = 0; i < 255; i = ReadBankContact(i, importData, defaultOwner))
				{
				}
			}
		}

		private void ReadCommunicationFields(Contact contact)
		{
			ProcessCommunicationData(GetFieldAsString(DatevField.Phone),		CommunicationType.Phone,			 contact);
			ProcessCommunicationData(GetFieldAsString(DatevField.PhoneManagement),		CommunicationType.Mobile,			 contact);
			ProcessCommunicationData(GetFieldAsString(DatevField.Email),		CommunicationType.Mail, contact);
			ProcessCommunicationData(GetFieldAsString(DatevField.WebSite),	CommunicationType.Web,			 contact);
		}

		private void ReadCustomerId(Contact contact)
		{
			contact.OtherDirectedNumber = GetFieldAsString(DatevField.CustomerId);
		}

		/// <summary>
		/// Scans custom columns 1 through 15; each flag, once set by any column, stays set for the
		/// row.
		/// </summary>
		private void ReadCustomizedContactData(IIORowDatevDebitorKreditorAccount importData)
		{
			for (var i = 1; i <= 15; i++)
			{
				ReadCustomizedContactData(i, importData);
			}
		}

		private void ReadCustomizedContactData(int number, IIORowDatevDebitorKreditorAccount importData)
		{
			if (!importData.IsCorrespondingPersonalAccountRequested
			    && HasCorrespondingPersonalAccountInformation(number))
			{
				importData.IsCorrespondingPersonalAccountRequested = true;
			}

			if (!importData.IsAdditionalAccountServiceRecipientRequested
			    && HasAdditionalServiceRecipientAccountInformation(number))
			{
				importData.IsAdditionalAccountServiceRecipientRequested = true;
			}
		}

		/// <summary>
		/// The type column is read only when the direct debit flag is "1"; "0" and "1" map to the
		/// two debit kinds, and all other values map to None.
		/// </summary>
		private void ReadDirectDebitType(IORowDatevDebitorKreditorAccount importData)
		{
			if (GetFieldAsString(DatevField.TagDirectDebit) == "1")
			{
				var typeField = GetFieldAsString(DatevField.TagDirectDebitType);
				if (typeField == "0")
				{
					importData.DirectDebitType = DirectDebitType.DirectDebitingService;
				}
				else if (typeField == "1")
				{
					importData.DirectDebitType = DirectDebitType.DebitAdviceMandate;
				}
				else
				{
					importData.DirectDebitType = DirectDebitType.None;
				}
			}
			else
			{
				importData.DirectDebitType = DirectDebitType.None;
			}
		}

		private void ReadEuSalesTaxIdentificationNumber(Contact contact)
		{
			contact.TaxIdNumber = GetFieldAsString(DatevField.EuSalesTaxIdentificationNumber);
		}

		#endregion

		#region Fields

		/// <summary>
		/// Matched word by word and in lower case against the tokens of the salutation fields; see
		/// GetGenderBySalutation.
		/// </summary>
		private static readonly string[] _KnownFemaleSalutations =
		{
			"Frau",
			"Ms",
			"Mrs",
			"Miss",
			"Lady",
			"Seniora",
			"Mujer",
			"Donna",
			"Signora",
			"Kvinna"
		};

		/// <summary>
		/// Tested before the female list, so a salutation containing words from both lists counts
		/// as male.
		/// </summary>
		private static readonly string[] _KnownMaleSalutations =
		{
			"Herr",
			"Herrn",
			"Sir",
			"Mr",
			"Mister",
			"Master",
			"Lord",
			"Senior",
			"Monsieur",
			"Don",
			"Signore",
			"Padrone"
		};

		#endregion
	}
}
