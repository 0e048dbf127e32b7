/*
 * Lets the user map an account to a DATEV account through a dialog, then saves the mapping. The
 * entry point looks up the base settings whose mandatory client matches the account's and does
 * nothing if none match. The view model is filled with the DATEV accounts of that client and all
 * existing mappings. While the dialog is open it can ask this class to create a new DATEV account.
 * Only after the user confirms with OK is the mapping saved, retried on failure, and passed on
 * through OnDemand.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.IO.Datev.Lib;
using MelnoFen.Kernel.Attributes;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.CreateDatevAccountMapping {
  public class PluginCreateDatevAccountMapping : TemplatePluginContextFunctionAccess<IAccount> {
    public PluginCreateDatevAccountMapping() {
      CaptionSingular = Properties.Resources.Caption;
    }
    #region Requirements
    [Requirement]
    public IPluginCreateDatevAccount PluginCreateDatevAccount { get; set; }
    [Requirement]
    public IPluginModelFacade PluginModelFacade { get; set; }
    [Requirement]
    public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }
    #endregion

    protected override void Call(IAccount account) {
      var baseSettings = PluginModelFacade.GetAvailable<IBaseSettings>().FirstOrDefault(bs => bs.BellaZoMandatoryClient == account.MandatoryClient);
      if (null != baseSettings) Call(account, baseSettings);      
    }
    /// <summary>
    /// True only when the context holds base settings, the account is not null, and both belong to
    /// the same mandatory client.
    /// </summary>
    protected override bool Handle(IAccount account) {
      return
        Context.Contains<IBaseSettings>() &&
        null != account &&
        Context.Get<IBaseSettings>().BellaZoMandatoryClient == account.MandatoryClient;
    }

    /// <summary>
    /// Runs when the dialog asks for a new DATEV account. A null result, such as from a cancelled
    /// create dialog, leaves the current selection unchanged.
    /// </summary>
    void Form_DemandCreateDatevAccount(object sender, TypedEventArgs<ViewModelCreateDatevAccountMapping> eventArgs) {
      var vm = eventArgs.Argument;
      // First throws if no base settings match the account's client, so this relies on Call having
      // found such settings.
      var datevAccount = PluginCreateDatevAccount.Show(PluginModelFacade.GetAvailable<IBaseSettings>().First(settings => settings.BellaZoMandatoryClient == vm.BellaZoAccount.MandatoryClient), vm.DatevAccountType, vm.BellaZoAccount);
      if (null != datevAccount)
        vm.DatevAccount = datevAccount;
    }
    void Call(IAccount account, IBaseSettings baseSettings) {
      var vm = new ViewModelCreateDatevAccountMapping(account, GetDatevAccounts(baseSettings.BellaZoMandatoryClient).ToArray(), PluginModelFacade.GetAvailable<IDatevAccountMapping>().ToArray());

      // Internal accounts can map only to cost accounts. Cost1 wins whenever it is allowed; Cost2
      // is used only when it is the sole option. With neither allowed, a message is shown and
      // nothing is saved.
      if (account.Type.IsInternalType()) {
        if (!vm.IsCost1Allowed && !vm.IsCost2Allowed) {
          MessageBox.Show(string.Format(Properties.Resources.MessageTextMappingAssignmentForInternalAccountNotPosible, account.ToStringRpic()), Properties.Resources.Caption, MessageBoxButtons.OK);
          return;
        }
        if (vm.IsCost1Allowed && vm.IsCost2Allowed || vm.IsCost1Allowed) {
          vm.DatevAccountType = DatevAccountType.Cost1Account;
        } else if (vm.IsCost2Allowed) {
          vm.DatevAccountType = DatevAccountType.Cost2Account;
        }
      }

      var form = new FormCreateDatevAccountMapping {
        ViewModel = vm
      };

      // Hooked up before ShowDialog so that requests raised while the modal dialog is open reach
      // the handler.
      form.DemandCreateDatevAccount += Form_DemandCreateDatevAccount;

      if (DialogResult.OK == form.ShowDialog()) {
        var transactionRepeater = PluginTransactionRepeater.Clone(Properties.Resources.Caption);
        transactionRepeater.QuestionRetryCaption = Properties.Resources.QuestionRetryCaption;
        transactionRepeater.QuestionRetryText = Properties.Resources.QuestionRetryText;
        var mapping = new DatevAccountMapping(vm.BellaZoAccount, vm.DatevAccount, vm.MappingDirection);
        // The save runs through a cloned repeater that asks the user whether to retry on failure.
        // OnDemand fires only if the save finally succeeds.
        if (transactionRepeater.Start(()=> PluginModelFacade.Save<IDatevAccountMapping>(mapping))) {
          OnDemand(mapping);
        }
      }
    }

    IEnumerable<IDatevAccount> GetDatevAccounts(IMandatoryClient mandatoryClient) {
      return PluginModelFacade.GetAvailable<IDatevAccount>().Where(a => a.MandatoryClient == mandatoryClient);
    }
  }
}
