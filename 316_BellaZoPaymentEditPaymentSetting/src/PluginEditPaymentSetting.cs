/*
 * Edits the payment setting record of the current mandatory client. FillControl loads the record
 * that GetSettings finds into the control. IsModified compares the control with that record field
 * by field. Save builds a replacement and, inside a transaction repeater, deletes the old record
 * and stores the new one. PrepareControl wires the three account-selection events and fills both
 * receipt-template lists from every IPaymentReceiptSupporter plugin. Each account picker hides the
 * accounts already chosen for the other two roles.
 */
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.Lib.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using rb = BellaZo.Payment.EditPaymentSetting.Properties.Resources;

namespace BellaZo.Payment.EditPaymentSetting
{
	public sealed class PluginEditPaymentSetting : TemplatePluginControlContext<IMandatoryClient, ControlEditPaymentSetting> , IPluginManagementControl
	{
		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginModelFacade PluginModelFacade
		{
			get;
			set;
		}

		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginPayment PluginPayment
		{
			get;
			set;
		}

		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater
		{
			get;
			set;
		}

		public PluginEditPaymentSetting()
		{
			Caption = rb.Caption;
			HelpTopic = "429.html#c1747";
			Rank = 9;
		}

		/// <summary>
		/// The control is cleared only while it is enabled; a disabled control keeps what it shows.
		/// </summary>
		protected override void ClearControl()
		{
			if (BaseControl.Enabled)
			{
				BaseControl.Clear();
			}
		}

		protected override void DefineAccess()
		{
			DefineAccess("payment/0_manage_settings", Resources.AccessCaptionManagePaymentSettings, Resources.AccessDescriptionManagePaymentSettings);
		}

		protected override void FillControl()
		{
			PaymentSetting settings = GetSettings();
			if (settings != null)
			{
				BaseControl.Payment = settings.Payment;
				BaseControl.Difference = settings.Difference;
				BaseControl.TaxOffice = settings.TaxOffice;
				BaseControl.CreditorId = settings.CreditorId;
				BaseControl.Mandates = settings.Mandates;
				BaseControl.FourEyesPrinciple = settings.FourEyesPrinciple;
				BaseControl.DialogInstructionAfterBooking = settings.DialogInstructionAfterBooking;
				// The stored template name is kept only if an available template has exactly that
				// name; otherwise the selection becomes null. Example: stored "A" while plugins
				// offer only "B" gives null, and IsModified then reports a change because "A"
				// differs from the empty string.
				BaseControl.TemplatePayoutReceipt = GetTemplatesPayoutReceipts().FirstOrDefault((string t) => t == settings.TemplatePayoutReceipt);
				BaseControl.DialogPayoutAfterBooking = settings.DialogPayoutAfterBooking;
				BaseControl.TemplateAcceptanceReceipt = GetTemplatesAcceptanceReceipts().FirstOrDefault((string t) => t == settings.TemplateAcceptanceReceipt);
				BaseControl.DialogAcceptanceAfterBooking = settings.DialogAcceptanceAfterBooking;
			}
			else
			{
				BaseControl.Clear();
			}
		}

		protected override bool IsModified()
		{
			bool res = false;
			PaymentSetting old = GetSettings();
			// With no stored record, any value that differs from an empty control counts as a
			// change. CreditorId is compared with the empty string rather than checked for null.
			if (old == null)
			{
				res |= BaseControl.Payment.IsNotNull();
				res |= BaseControl.Difference.IsNotNull();
				res |= BaseControl.TaxOffice.IsNotNull();
				res |= string.Empty != BaseControl.CreditorId;
				res |= BaseControl.Mandates.IsNotNull();
				res |= BaseControl.FourEyesPrinciple;
				res |= BaseControl.DialogInstructionAfterBooking;
				res |= BaseControl.TemplatePayoutReceipt.IsNotNull();
				res |= BaseControl.DialogPayoutAfterBooking;
				res |= BaseControl.DialogAcceptanceAfterBooking;
				res |= BaseControl.TemplateAcceptanceReceipt.IsNotNull();
			}
			else
			{
				// These operands are typed as interfaces, so != compares references. The same
				// account loaded as a different instance would count as modified.
				res |= old.Payment != BaseControl.Payment;
				res |= old.Difference != BaseControl.Difference;
				res |= old.TaxOffice != BaseControl.TaxOffice;
				res |= old.CreditorId != BaseControl.CreditorId;
				res |= old.Mandates != BaseControl.Mandates;
				res |= old.FourEyesPrinciple != BaseControl.FourEyesPrinciple;
				res |= old.DialogInstructionAfterBooking != BaseControl.DialogInstructionAfterBooking;
				// A missing template selection maps to the empty string, the same mapping Save
				// uses, so a stored "" and no selection compare as equal.
				res |= old.TemplatePayoutReceipt != BaseControl.TemplatePayoutReceipt.GetIfNotNull((string t) => t, string.Empty);
				res |= old.DialogPayoutAfterBooking != BaseControl.DialogPayoutAfterBooking;
				res |= old.TemplateAcceptanceReceipt != BaseControl.TemplateAcceptanceReceipt.GetIfNotNull((string t) => t, string.Empty);
				res |= old.DialogAcceptanceAfterBooking != BaseControl.DialogAcceptanceAfterBooking;
			}
			return res;
		}

		protected override void PrepareControl()
		{
			BaseControl.DemandSelectDifference += BaseControl_DemandSelectDifference;
			BaseControl.DemandSelectTaxOffice += BaseControl_DemandSelectTaxOffice;
			BaseControl.DemandSelectTransit += BaseControl_DemandSelectPayment;
			// Permission to launch instructions after booking comes from its own access key and is
			// evaluated once, while the control is prepared.
			BaseControl.SetRightToCreateInstructionAfterBooking(PluginAuth.Access("payment/2_allocate/launch_after_booking"));
			BaseControl.AddTemplatesPayoutReceipts(GetTemplatesPayoutReceipts());
			BaseControl.AddTemplatesAcceptanceReceipts(GetTemplatesAcceptanceReceipts());
		}

		protected override void Save()
		{
			PaymentSetting old = GetSettings();
			PaymentSetting @new = null;

			IMainAccount difference = BaseControl.Difference;
			IMainAccount payment = BaseControl.Payment;
			IMainAccount taxOffice = BaseControl.TaxOffice;
			string creditorId = BaseControl.CreditorId;
			IInternalAccountType mandates = BaseControl.Mandates;
			bool fourEyesPrinciple = BaseControl.FourEyesPrinciple;
			bool dialogInstructionAfterBooking = BaseControl.DialogInstructionAfterBooking;
			bool dialogPayoutAfterBooking = BaseControl.DialogPayoutAfterBooking;
			string templatePayoutReceipt = BaseControl.TemplatePayoutReceipt.GetIfNotNull((string t) => t, string.Empty);
			bool dialogAcceptanceAfterBooking = BaseControl.DialogAcceptanceAfterBooking;
			string templateAcceptanceReceipt = BaseControl.TemplateAcceptanceReceipt.GetIfNotNull((string t) => t, string.Empty);

			// A new record is built when none exists yet, or when any of the three accounts or a
			// non-blank creditor id is set. Otherwise @new stays null and saving only deletes the
			// old record. Example: clearing Difference, Payment, TaxOffice and CreditorId on an
			// existing setting removes it entirely.
			if (old == null || difference != null || payment != null || taxOffice != null || !string.IsNullOrWhiteSpace(creditorId))
			{
				@new = new PaymentSetting(Current, difference, payment, taxOffice, creditorId, mandates, fourEyesPrinciple, dialogInstructionAfterBooking, dialogPayoutAfterBooking, templatePayoutReceipt, dialogAcceptanceAfterBooking, templateAcceptanceReceipt);
			}

			// The lambda captures old and @new computed above, so the work done by the repeater
			// acts on that exact pair.
			PluginTransactionRepeater.Clone(rb.ActionNameSave).
				Start(() => Save(old, @new));
		}

		protected override void UpdateAccess()
		{
			// Without the access key defined in DefineAccess, the whole control is read-only.
			BaseControl.ReadOnly = !Access("payment/0_manage_settings");
		}

		private void BaseControl_DemandSelectDifference(object sender, EventArgs e)
		{
			FormComboNavigator form = CreateAccountForm();
			// Accounts already used as Payment or TaxOffice are excluded, so one account cannot
			// fill two roles. An empty slot excludes nothing.
			form.PredicateAccount = a => (BaseControl.Payment == null || a != BaseControl.Payment) && (BaseControl.TaxOffice == null || a != BaseControl.TaxOffice);
			form.Account = BaseControl.Difference;
			// Difference changes only when the dialog returns OK; cancelling keeps the previous
			// account.
			if (form.ShowDialog() == DialogResult.OK)
			{
				BaseControl.Difference = (IMainAccount)form.Account;
			}
		}

		private void BaseControl_DemandSelectPayment(object sender, EventArgs e)
		{
			FormComboNavigator form = CreateAccountForm();
			form.PredicateAccount = a => (BaseControl.Difference == null || a != BaseControl.Difference) && (BaseControl.TaxOffice == null || a != BaseControl.TaxOffice);
			form.Account = BaseControl.Payment;
			if (form.ShowDialog() == DialogResult.OK)
			{
				BaseControl.Payment = (IMainAccount)form.Account;
			}
		}

		private void BaseControl_DemandSelectTaxOffice(object sender, EventArgs e)
		{
			FormComboNavigator form = CreateAccountForm();
			form.PredicateAccount = a => (BaseControl.Payment == null || a != BaseControl.Payment) && (BaseControl.Difference == null || a != BaseControl.Difference);
			form.Account = BaseControl.TaxOffice;
			if (form.ShowDialog() == DialogResult.OK)
			{
				BaseControl.TaxOffice = (IMainAccount)form.Account;
			}
		}

		/// <summary>
		/// Builds the picker shared by the three handlers. It is fixed to the current client and to
		/// double account degree, both selectors are hidden, and only account types whose OpenItem
		/// flag is set are offered. Each type is cast to IMainAccountType for that check.
		/// </summary>
		private FormComboNavigator CreateAccountForm()
		{
			FormComboNavigator res = new FormComboNavigator();
			res.Add(PluginModelFacade.GetAvailable<IMandatoryClient>());
			res.MandatoryClient = Current;
			res.ShowMandatoryClient = false;
			res.AccountDegree = AccountDegree.Double;
			res.ShowAccountDegree = false;
			res.PredicateAccountType = t => ((IMainAccountType)t).OpenItem;
			return res;
		}

		private PaymentSetting GetSettings()
		{
			// Narrows all available settings to the current client and reduces them with Recent to
			// the single record this plugin edits. FillControl, IsModified and Save each treat a
			// null result as no record.
			return PluginModelFacade.GetAvailable<PaymentSetting>().Where((PaymentSetting s) => s.MandatoryClient == Current).Recent();
		}

		private IEnumerable<string> GetTemplateNamesPaymentReceipts(Func<IPaymentReceiptSupporter, IEnumerable<string>> getTemplateNames)
		{
			// Names from all supporter plugins are concatenated in plugin order; duplicates are
			// not removed.
			return Kernel.GetPlugins<IPaymentReceiptSupporter>().SelectMany(getTemplateNames);
		}

		private string[] GetTemplatesAcceptanceReceipts()
		{
			return GetTemplateNamesPaymentReceipts(p => p.GetNamesTemplatesAcceptanceReceipts()).ToArray();
		}

		private string[] GetTemplatesPayoutReceipts()
		{
			return GetTemplateNamesPaymentReceipts(p => p.GetNamesTemplatesPayoutReceipts()).ToArray();
		}

		/// <summary>
		/// The old record is deleted before the new one is saved, so an edit replaces the record
		/// rather than updating it. When both are null, nothing happens.
		/// </summary>
		private void Save(PaymentSetting old, PaymentSetting @new)
		{
			if (old != null)
			{
				PluginModelFacade.Delete(old);
			}
			if (@new != null)
			{
				PluginModelFacade.Save(@new);
			}
		}
	}
}
