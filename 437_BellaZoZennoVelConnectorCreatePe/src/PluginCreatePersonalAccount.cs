/*
 * Adds a "create personal account" command for mandatory clients, main account types and account
 * classes. It opens a child form prefilled from the selected object and saves the new account.
 * Each Execute passes its single argument through Call into Prepare, which fills the form. Process
 * then builds the account, its data, its payment terms and a temporary open item, and saves them
 * together with a contact inside a repeatable transaction.
 */
using System.Collections;
using System.Collections.Generic;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System;
using System.Linq;

namespace BellaZo.ZennoVel.ConnectorCreatePersonalAccount
{
	[ContextFunction(typeof(IMandatoryClient), Category = ContextFunctionCategory.Create, Rank = "/create/personalaccount")]
	[ContextFunction(typeof(IMainAccountType), Category = ContextFunctionCategory.Create, Rank = "/create/personalaccount")]
	[ContextFunction(typeof(AccountClass), Category = ContextFunctionCategory.Create, Rank = "/create/personalaccount")]
	public sealed class PluginCreatePersonalAccount : PluginFunctionChildForm<IPluginManagement, FormCreatePersonalAccount>
	{
		public PluginCreatePersonalAccount()
		{
			Caption = Properties.Resources.MenuCaption;
			AccessPath = "accounting/management/create_personalaccount";
			AccessCaption = Properties.Resources.AccessCaption;
			AccessDescription = Properties.Resources.AccessDescription;
			MenuPathBase = "/create";
			MenuCaptionBase = Properties.Resources.MenuCaptionBase;
			MenuPath = "/create/personalaccount";
			ShortcutKeys = Properties.Resources.Shortcut.Parse<System.Windows.Forms.Keys>();
		}

		[Requirement]
		public IPluginContactFacade PluginContactFacade { get; set; }

		[Requirement]
		public IPluginContactSettings PluginContactSettings { get; set; }
		
		[Requirement]
		public IPluginServiceCreateOpenItem PluginServiceCreateOpenItem { get; set; }
		
		[Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }
		
		public bool CanExecute(IMandatoryClient mandatoryClient)
		{
			return !mandatoryClient.IsDeleted;
		}

		public bool CanExecute(AccountClass accountClass)
		{
			return !accountClass.IsDeleted;
		}

		/// <summary>
		/// Only account types flagged OpenItem qualify, which matches the OpenItem checks Prepare
		/// uses before prefilling the type.
		/// </summary>
		public bool CanExecute(IMainAccountType accountType)
		{
			return !accountType.IsDeleted && accountType.OpenItem;
		}

		/// <summary>
		/// Each Execute wraps its argument in a one-element ArrayList, so Prepare sees
		/// context.Count == 1. The returned account is always null.
		/// </summary>
		public IAccount Execute(IMandatoryClient mandatoryClient)
		{
			Call(new ArrayList { mandatoryClient });
			return null;
		}
		
		public IAccount Execute(AccountClass accountClass)
		{
			Call(new ArrayList { accountClass });
			return null;
		}
		
		public IAccount Execute(IMainAccountType accountType)
		{
			Call(new ArrayList { accountType });
			return null;
		}

		protected override void Prepare(FormCreatePersonalAccount form, ArrayList context)
		{
			// Settings are read first so the preferred contact type and name assignment passed to
			// the form are current.
			PluginContactSettings.ReadSettings();
			form.SetPreferences(PluginContactSettings.PreferredContactType, PluginContactSettings.PreferredIndividualNameAssignment);
			form.Add(PluginContactFacade.GetContacts());
			
			// Prefilling happens only for exactly one selected object. IAccount is tested first,
			// then IAccountType, AccountClass and IMandatoryClient, and only the first match
			// applies.
			if (context.Count == 1)
			{
				PluginModelFacade.Load<IAccount>();
				
				if (context[0] is IAccount prefilledAccount)
				{
					form.PersonalAccountMandatoryClient = prefilledAccount.MandatoryClient;
				
					// An account that does not use open items prefills only the mandatory client.
					if (prefilledAccount is IMainAccount prefilledMainAccount && prefilledMainAccount.UseOpenItems)
					{
						form.PersonalAccountAccountType = (IMainAccountType)prefilledMainAccount.Type;
						form.PersonalAccountAccountClass = prefilledMainAccount.Class;
					}
				}
				else if (context[0] is IAccountType prefilledAccountType)
				{
					form.PersonalAccountMandatoryClient = prefilledAccountType.MandatoryClient;
					
					if (prefilledAccountType is IMainAccountType prefilledMainAccountType && prefilledMainAccountType.OpenItem)
					{
						form.PersonalAccountAccountType = prefilledMainAccountType;
					}
				}
				else if (context[0] is AccountClass prefilledAccountClass)
				{
					form.PersonalAccountMandatoryClient = prefilledAccountClass.MandatoryClient;
					
					// A class whose type has OpenItem false fills only the client, leaving type
					// and class for the user to pick.
					if (prefilledAccountClass.Type is IMainAccountType prefilledMainAccountType && prefilledMainAccountType.OpenItem)
					{
						form.PersonalAccountAccountType = prefilledMainAccountType;
						form.PersonalAccountAccountClass = prefilledAccountClass;
					}
				}
				else if (context[0] is IMandatoryClient prefilledMandatoryClient)
				{
					form.PersonalAccountMandatoryClient = prefilledMandatoryClient;
				}
			}
		}

		protected override void Process(FormCreatePersonalAccount form)
		{
			// Rejects the operation unless a MainAccount built on the chosen class uses open
			// items. The account that is saved is a separate instance created on the next line.
			Condition.IsValidOperationIf(new MainAccount(form.PersonalAccountAccountClass).UseOpenItems);

			MainAccount account = new MainAccount(form.PersonalAccountAccountClass);
			// Every '#' is stripped from the name, so "Acme #12" becomes "Acme 12". The date,
			// Asset category, Normal subtotal and flags are fixed values.
			AccountData data = new AccountData(account, form.PersonalAccountNumber, form.PersonalAccountName.Replace("#", string.Empty), form.PersonalAccountDescription, DateTime.MinValue, AccountCategory.Asset, SubtotalCondition.Normal, false, true, true);
			// Terms are materialized before the transaction, so a retry saves the same array
			// rather than parsing the template again.
			TermOfPayment[] unsavedTerms = GetUnsavedTerms(form, account).ToArray();
			// A temporary open item with number "0" and name "tmp", which Save stores and then
			// deletes.
			IOpenItemAccount openItem = PluginServiceCreateOpenItem.CreateDynamicOpenItem(account, "0", "tmp", string.Empty, DateTime.Today);
			
			// Start runs the save and reports whether it succeeded. The cloned repeater carries
			// the retry question text, and OnDemand runs only after success.
			bool success = PluginTransactionRepeater.Clone(Properties.Resources.QuestionSaveErrorRetryText, string.Empty).Start(() =>
			{
				Save(account, data, unsavedTerms, openItem, form.ViewModelContact.GetContact());
			});
			
			if (success)
			{
				OnDemand(account);
			}
		}
		
		private static IEnumerable<TermOfPayment> GetUnsavedTerms(FormCreatePersonalAccount form, IAccount account)
		{
			if (account is ITermOfPaymentAccount termOfPaymentAccount)
			{
				// Any other account type yields no terms.
				return new TermOfPaymentParser(termOfPaymentAccount, form.PersonalAccountTermOfPaymentTemplate).GetUnsavedTerms();
			}
			
			return Array.Empty<TermOfPayment>();
		}
		
		/// <summary>
		/// The account is saved before its data and terms. The open item's class is saved before
		/// the open item, then its first branch rule (First throws if there is none), and then the
		/// open item is deleted. The contact is created before it is connected to the account.
		/// </summary>
		private void Save(IMainAccount account, AccountData data, TermOfPayment[] unsavedTerms, IOpenItemAccount openItem, Contact contact)
		{
			PluginModelFacade.Save(account);
			PluginModelFacade.Save(data);
			
			if (unsavedTerms.Any())
			{
				PluginModelFacade.Save(unsavedTerms.ToArray());
			}
			
			PluginModelFacade.Save(openItem.Class);
			PluginModelFacade.Save(openItem);
			PluginModelFacade.Save(openItem.GetAvailableBranchRules().First());
			PluginModelFacade.Delete(openItem);
			
			PluginContactFacade.Create(contact);
			PluginContactFacade.Connect(contact, account);
		}
	}
}
