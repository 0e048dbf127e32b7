/*
 * Adds two context actions on main account types that create or remove a mandate ledger (an
 * internal account type) for the account type's client. Each action looks up the client's payment
 * setting, asks the user to confirm, and then, inside one repeater-started transaction, saves or
 * deletes the ledger and its related records. It also swaps the setting for a copy whose mandate
 * reference is set or cleared. Whether an action is offered depends on the current setting and on
 * the "payment/0_manage_settings" right that Init defines.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ManageMandateAccountType.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

using System;
using System.Diagnostics;
using System.Linq;

using System.Windows.Forms;

namespace BellaZo.Payment.ManageMandateAccountType
{
  /// <summary>
  /// Both attributes bind to IMainAccountType and name their CanExecute, Execute and Caption
  /// members with nameof, so renaming a member keeps the binding valid.
  /// </summary>
  [ContextFunction(typeof(IMainAccountType), CanExecute = nameof(CanCreateMandateAccountType), Execute = nameof(CreateMandateAccountType), Caption = nameof(CaptionCreateMandateAccountType), Rank = "payment-create_mandate_account_type")]
  [ContextFunction(typeof(IMainAccountType), CanExecute = nameof(CanDeleteMandateAccountType), Execute = nameof(DeleteMandateAccountType), Caption = nameof(CaptionDeleteMandateAccountType), Rank = "payment-delete_mandate_account_type")]
  public sealed class PluginManageMandateAccountType : Plugin
  {
    #region public properties

    public string CaptionCreateMandateAccountType => Resources.CaptionCreateMandateAccountType;

    public string CaptionDeleteMandateAccountType => Resources.CaptionDeleteMandateAccountType;

    #endregion

    #region public context functions

    /// <summary>
    /// Creation is offered only when there is no setting or its Mandates is null (the
    /// null-conditional treats a missing setting as having none), OpenItem is true and the user has
    /// the right.
    /// </summary>
    public bool CanCreateMandateAccountType(IMainAccountType accountType) => GetPaymentSetting(accountType)?.Mandates is null && accountType.OpenItem && PluginAuth.Access("payment/0_manage_settings");

    public bool CanDeleteMandateAccountType(IMainAccountType accountType) 
    {
      var setting = GetPaymentSetting(accountType);
      // Deletion is offered only on the main account type the ledger was created for. Another
      // account type of the same client gets neither action once a ledger exists.
      return setting?.Mandates is not null && setting.Mandates.Main == accountType && PluginAuth.Access("payment/0_manage_settings");
    }

    public void CreateMandateAccountType(IMainAccountType accountType)
    {
      if (AskCreate(accountType))
      {
        var setting = GetPaymentSetting(accountType);

        var mandates = accountType.MandatoryClient.CreateInternalAccountType(accountType, true);
        var mandatesData = new InternalAccountTypeData(mandates, Resources.MandateAccountTypeNumber, Resources.MandateAccountTypeName, string.Empty, accountType, true);
        var rule = new AccountTypeRule(accountType, mandates);

        // The setting is replaced rather than changed. Without an existing setting, a new one gets
        // empty or false defaults and only the ledger. Otherwise every field is copied and only
        // Mandates changes.
        var new_setting = setting is null
          ? new PaymentSetting(accountType.MandatoryClient, difference: null, payment: null, taxOffice: null, string.Empty, mandates, isFourEyesPrinciple: false, isDialogInstructionAfterBooking: false, isDialogPayoutAfterBooking: false, dialogPayoutAfterBookingTemplateNumber: string.Empty, isDialogAcceptanceAfterBooking: false, dialogAcceptanceAfterBookingTemplateNumber: string.Empty)
          : new PaymentSetting(setting.MandatoryClient, setting.Difference, setting.Payment, setting.TaxOffice, setting.CreditorId, mandates, setting.FourEyesPrinciple, setting.DialogInstructionAfterBooking, setting.DialogPayoutAfterBooking, setting.TemplatePayoutReceipt, setting.DialogAcceptanceAfterBooking, setting.TemplateAcceptanceReceipt);

        PluginTransactionRepeater.Clone(Resources.ActionNameCreateMandateAccountType).Start(() =>
        {
          // The ledger is saved before its data, its rule and the setting that reference it. The
          // old setting is deleted before its replacement is saved.
          PluginModelFacade.Save(mandates);
          PluginModelFacade.Save<AccountTypeData>(mandatesData);
          PluginModelFacade.Save(rule);
          if (setting is not null) PluginModelFacade.Delete(setting);
          PluginModelFacade.Save(new_setting);
        });
        // This only runs after Start returns. Unlike deletion, an exception from creation is not
        // caught here.
        MessageBoxEx.Show(Resources.MessageTextMandateAccountTypeCreated, Resources.ActionNameCreateMandateAccountType, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }

    public void DeleteMandateAccountType(IMainAccountType accountType)
    {
      var setting = GetPaymentSetting(accountType);
      // Neither setting nor setting.Mandates is null-checked, so this relies on the conditions
      // tested in CanDeleteMandateAccountType.
      if (AskDelete(setting.Mandates))
      {
        // The rules are collected into an array before the transaction, so the list is fixed
        // before the ledger itself is deleted.
        var rules = setting.Mandates.GetAvailabeRules().ToArray();
        var new_setting = new PaymentSetting(setting.MandatoryClient, setting.Difference, setting.Payment, setting.TaxOffice, setting.CreditorId, mandates: null, setting.FourEyesPrinciple, setting.DialogInstructionAfterBooking, setting.DialogPayoutAfterBooking, setting.TemplatePayoutReceipt, setting.DialogAcceptanceAfterBooking, setting.TemplateAcceptanceReceipt);

        // The mandate ledger, its rules and the setting's reference to it go together: the setting
        // is replaced by one without a mandate ledger, as creating it replaced it. A failed delete
        // is shown to the user and traced instead of thrown.
        try
        {
          PluginTransactionRepeater.Clone(Resources.CaptionDeleteMandateAccountType).Start(() =>
          {
            PluginModelFacade.Delete(setting.Mandates);
            PluginModelFacade.Delete(rules);
            PluginModelFacade.Delete(setting);
            PluginModelFacade.Save(new_setting);
          });
        }
        catch (Exception exception)
        {
          MessageBoxEx.Show(Resources.ErrorTextDeletionImpossible, Resources.ErrorCaptionDeletionImpossible, MessageBoxButtons.OK, MessageBoxIcon.Hand);
          Trace.WriteLine(exception);
        }
      }
    }

    #endregion

    #region public requirements

    [Requirement]
    public IPluginAuth PluginAuth { get; set; }

    [Requirement]
    public IPluginModelFacade PluginModelFacade { get; set; }

    [Requirement]
    public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

    #endregion

    #region public override methods

    /// <summary>
    /// Defines the right that both CanExecute methods check, with caption and description taken
    /// from the shared library's resources. PluginAuth must be assigned before this runs.
    /// </summary>
    public override void Init() => PluginAuth.Define("payment/0_manage_settings", Lib.Properties.Resources.AccessCaptionManagePaymentSettings, Lib.Properties.Resources.AccessDescriptionManagePaymentSettings);

    #endregion

    #region private methods

    /// <summary>
    /// Both questions default to the second button (No), so confirming with Enter cancels the
    /// action.
    /// </summary>
    private bool AskCreate(IMainAccountType accountType) => MessageBoxEx.Show(string.Format(Resources.QuestionTextCreateMandateAccountType, accountType), Resources.QuestionCaptionCreateMandateAccountType, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;

    private static bool AskDelete(IInternalAccountType mandates) => MessageBoxEx.Show(string.Format(Resources.QuestionTextDeleteMandateAccountType, mandates), Resources.QuestionCaptionDeleteMandateAccountType, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;

    /// <summary>
    /// Filters the available payment settings to the account type's client and returns Recent() of
    /// them. Callers treat a null result as having no setting.
    /// </summary>
    private PaymentSetting GetPaymentSetting(IMainAccountType accountType) => PluginModelFacade.GetAvailable<PaymentSetting>().Where(s => s.MandatoryClient == accountType.MandatoryClient).Recent();

    #endregion
  }
}
