/*
 * Represents one imported DATEV debtor or creditor master row. It holds a contact, at most one
 * personal DATEV account and a list of bank contacts. Set stores the contact and adds the personal
 * account, choosing the account name from the kind of contact. The bank contacts are later
 * returned for saving, with main bank accounts first.
 */
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.IO.Datev.Lib
{
	public class IORowDatevDebitorKreditorAccount : IORowDatev, IIORowDatevDebitorKreditorAccount
	{
		private readonly IImportInformationDebitorKreditorAccount _importInformation;
		/// <summary>
		/// Filled only through Add, which rejects null entries.
		/// </summary>
		private readonly List<ImportInformationBankContact> _bankContactInformations = new List<ImportInformationBankContact>();

		public IORowDatevDebitorKreditorAccount(uint rowNumber) : base(rowNumber)
		{
			_importInformation = new ImportInformationDebitorKreditorAccount(this);
			CreateAdditionalServiceRecipientAccount = false;
		}

		public IImportInformationDebitorKreditorAccount FullImportInformation => _importInformation;

		public void Add(ImportInformationBankContact bankContactInformation)
		{
			if (bankContactInformation == null)
			{
				throw new ArgumentNullException(nameof(bankContactInformation));
			}
			_bankContactInformations.Add(bankContactInformation);
		}

		/// <summary>
		/// Returns the internal list itself, so changes a caller makes to it change this row.
		/// </summary>
		public List<ImportInformationBankContact> GetBankContacts()
		{
			return _bankContactInformations;
		}

		/// <summary>
		/// Only entries with CanImport are returned, with main bank accounts first and the others
		/// after them. If there are no importable main accounts, only the others are returned; if
		/// nothing is importable, the result is empty. For example, [importable main A, importable
		/// other B, non-importable main C] yields A, B. The result is a deferred query over the
		/// live list.
		/// </summary>
		public IEnumerable<ImportInformationBankContact> GetSavableBankAccountInformationsMainBankAccountFirst()
		{
			var saveableMainBankAccountNumbers = new List<ImportInformationBankContact>().AsEnumerable();
			if (_bankContactInformations.Any(bai => bai.CanImport && bai.IsMainBankAccount))
			{
				saveableMainBankAccountNumbers = _bankContactInformations.Where(bai => bai.CanImport && bai.IsMainBankAccount);
			}
			if (saveableMainBankAccountNumbers.Any())
			{
				if (_bankContactInformations.Any(bai => bai.CanImport && !bai.IsMainBankAccount))
				{
					return saveableMainBankAccountNumbers.Concat(_bankContactInformations.Where(bai => bai.CanImport && !bai.IsMainBankAccount));
				}
			}
			if (!saveableMainBankAccountNumbers.Any())
			{
				if (_bankContactInformations.Any(bai => bai.CanImport && !bai.IsMainBankAccount))
				{
					return _bankContactInformations.Where(bai => bai.CanImport && !bai.IsMainBankAccount);
				}
			}
			return saveableMainBankAccountNumbers;
		}

		/// <summary>
		/// The contact is stored even when no account number is given. The account is named by the
		/// organisation name for an organisation, by "Surname, Forename" for an individual, and
		/// gets no name without a contact. If a contact is assigned that is neither an organisation
		/// nor an individual, no account is added.
		/// </summary>
		public void Set(IDatevAccountNumber accountNumber, Contact contact, IMandatoryClient mandatoryClient)
		{
			Contact = contact;
			if (accountNumber != null)
			{
				if (!IsContactAssigned)
				{
					Add(new DatevAccount(mandatoryClient, accountNumber, DatevAccountType.PersonalAccount, default, default));
				}
				else
				{
					if (IsOrganisation)
					{
						Add(new DatevAccount(mandatoryClient, accountNumber, DatevAccountType.PersonalAccount, default, Contact.Name));
					}
					else if (IsIndividual)
					{
						Add(new DatevAccount(mandatoryClient, accountNumber, DatevAccountType.PersonalAccount, default, GetAccountName(contact)));
					}
				}
			}
		}

		/// <summary>
		/// An empty forename gives the surname alone; otherwise the format is surname, a comma and
		/// a space, then the forename.
		/// </summary>
		private static string GetAccountName(Contact contact) => string.IsNullOrEmpty(contact.Forename) ? contact.Surname : $"{contact.Surname}, {contact.Forename}";

		public IDatevAccountNumber AccountNumber => DatevAccount.AccountNumber;

		public Contact Contact { get; private set; }

		public bool CreateAdditionalServiceRecipientAccount { get; set; }

		/// <summary>
		/// Single throws unless exactly one account was added, and AccountNumber depends on this.
		/// </summary>
		public IDatevAccount DatevAccount => GetDatevAccounts().Single();

		public DirectDebitType DirectDebitType { get; set; }

		public override IImportInformation ImportInformation => _importInformation;

		public bool IsAdditionalAccountServiceRecipientRequested { get; set; }

		public bool IsOrganisation => IsContactAssigned && Contact.IsOrganisation;

		public bool IsCorrespondingPersonalAccountRequested { get; set; }

		public bool IsIndividual => IsContactAssigned && Contact.IsIndividual;

		/// <summary>
		/// Uses the surname for an individual and the Name property for any other contact.
		/// Whitespace-only values count as unassigned.
		/// </summary>
		public bool IsNameAssigned => !string.IsNullOrWhiteSpace(IsIndividual ? Contact.Surname : Contact.Name);

		/// <summary>
		/// Gibt <see langword = "true" /> zurück, wenn dem Beleg exakt ein Personenkonto zugeordnet ist, ansonsten <see langword = "false" />.
		/// </summary>
		public bool IsPersonalAccountAssigned => GetDatevAccounts().Count() == 1;

		public bool IsContactAssigned => Contact is not null;
	}
}
