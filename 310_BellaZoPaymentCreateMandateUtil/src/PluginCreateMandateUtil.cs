/*
 * Creates a mandate as an internal account under a main account that keeps open items, linked to
 * it by a branch rule. CreateMandateDynamic checks the inputs, finds or creates the account class
 * and returns an unsaved rule whose second account is the new mandate. CreateMandate calls it,
 * then saves the class, account, data and rule in one transaction.
 */
using System;
using System.Linq;
using System.Transactions;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.CreateMandateUtil
{
	public sealed class PluginCreateMandateUtil : Plugin, IPluginCreateMandateUtil
	{
		[Requirement] public IPluginModelFacade PluginModelFacade { get; set; }

		public IInternalAccount CreateMandate(IInternalAccountType accountTypeMandates, IMainAccount mainAccount, INumberNameDescriptionObject mandateNumberNameDescription, DateTime dateSignature)
		{
			var ruleMandate = CreateMandateDynamic(accountTypeMandates, mainAccount, mandateNumberNameDescription, dateSignature);
			Save(ruleMandate);
			// The mandate account is read back from the saved rule's second account.
			return (IInternalAccount)ruleMandate.Account2;
		}

		public Rule CreateMandateDynamic(IInternalAccountType accountTypeMandates, IMainAccount mainAccount, INumberNameDescriptionObject mandateNumberNameDescription, DateTime dateSignature)
		{
			Condition.ArgumentIsNotNull(accountTypeMandates, "accountTypesMandates");
			Condition.ArgumentIsNotNull(mainAccount, "mainAccount");
			Condition.ArgumentIs(mainAccount, (a) => a.UseOpenItems, "Das Hauptkonto führt keine offene Posten.");
			// The reference id becomes the account number, so a blank one is rejected.
			Condition.ArgumentIs(mandateNumberNameDescription.Number, (n) => !string.IsNullOrWhiteSpace(n), "Die Mandats-Referenz-Id (Konto-Nummer) ist null oder leer.");

			// When a class already exists, the new account shares it with earlier mandates of the
			// same main account.
			var accountClass = new InternalAccount(GetOrCreateAccountClass(mainAccount, accountTypeMandates));
			accountClass.Add(new AccountData(
				accountClass,
				mandateNumberNameDescription.Number,
				mandateNumberNameDescription.Name,
				mandateNumberNameDescription.Description,
				dateSignature,
				AccountCategory.Nominal,
				SubtotalCondition.Normal,
				false,
				true,
				true));

			return new Rule(RuleType.Branch, mainAccount, accountClass);
		}

		private static AccountClass GetOrCreateAccountClass(IMainAccount account, IInternalAccountType mandates)
		{
			// Lookup order: first the class used by an existing branch rule of the mandate type,
			// then a class of that type whose number and name equal the main account's. Only if
			// both yield nothing is a new class made, with the main account's number and name and
			// an empty description.
			var accountClass = account.GetAvailableBranchRules()
				.Where(r => r.Account2.Type == mandates)
				.Select(r => r.Account2.Class)
				.FirstOrDefault()
				?? mandates.GetAvailableAccountClasses().FirstOrDefault(c => c.Number == account.Number && c.Name == account.Name);
			if (accountClass is null)
			{
				accountClass = new AccountClass(mandates);
				var data = new AccountClassData(accountClass, account.Number, account.Name, string.Empty);
				accountClass.Add(data);
			}

			return accountClass;
		}

		private void Save(Rule ruleMandate)
		{
			var account = ruleMandate.Account2;
			using (var scope = new TransactionScope())
			{
				// Only a dynamic class is saved here, with its latest data, before the account
				// that refers to it. If any save throws, Complete is skipped and the scope rolls
				// back.
				if (account.Class.IsDynamic)
					PluginModelFacade.Save(account.Class, account.Class.GetLast());
				PluginModelFacade.Save(account);
				PluginModelFacade.Save(account.GetLast());
				PluginModelFacade.Save(ruleMandate);
				scope.Complete();
			}
		}
	}
}
