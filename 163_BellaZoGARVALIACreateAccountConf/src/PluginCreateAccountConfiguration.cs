using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.CreateAccountConfiguration
{
    /// <summary>
    /// Creates an account configuration of a proceeding (context function of the proceedings in
    /// the preferences): the dialog asks for its name, contra accounts and side; its internal
    /// account is created, and both the configuration and its data are stored.
    /// </summary>
    public sealed class PluginCreateAccountConfiguration : TemplatePluginContextFunctionAccess<IProceeding>
    {
        public PluginCreateAccountConfiguration()
        {
            CaptionSingular = Properties.Resources.Caption;
            CaptionPlural = CaptionSingular;
            Category = ContextFunctionCategory.BasicData;
            AccessPath = Lib.Constants.ACCESS_CONFIGURATION_ACCOUNT_CONFIGURATION;
            AccessCaption = Lib.Properties.Resources.AccessCaptionConfigurationAccountConfiguration;
            AccessDescription = Lib.Properties.Resources.AccessDescriptionConfigurationAccountConfiguration;
            Rank = "garvalia-b";
            RestrictToSingleObject = true;
        }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        protected override void Call(IProceeding proceeding)
        {
            using (var form = new FormCreateAccountConfiguration())
            {
                form.Set(proceeding);
                if (form.ShowDialog(PluginMdi.MdiParent) == DialogResult.OK)
                {
                    // The dialog offers no internal account (nor, with monitoring, a contra
                    // account) for a new configuration: both are created under its name and the
                    // next number of the proceeding's internal accounts.
                    var number = Lib.Util.AssignNextNumber(proceeding.AccountTypeDegreeInternal.GetAvailableAccounts().OrderBy(a => a.Number), true, false);
                    var internalAccount = (IInternalAccount)CreateAccount(new InternalAccount(proceeding.AccountTypeDegreeInternal.GetAvailableAccountClasses().First()), number, form.ConfigurationName);
                    var accountContra = form.IsAccountMonitoringSelected
                        ? (IMainAccount)CreateAccount(new MainAccount(proceeding.AccountTypeAccountsMonitoring.GetAvailableAccountClasses().First()), number, form.ConfigurationName)
                        : form.AccountContra;
                    var configuration = new AccountConfiguration(proceeding, internalAccount, form.ContainerClass, form.IsPeriodicalCommitment, AccountConfigurationType.UnSpecific);
                    PluginModelFacade.Save(configuration);
                    PluginModelFacade.Save(new AccountConfigurationData(configuration, accountContra, form.AccountContraDifference, form.IsAccountMonitoringSelected, form.ConfigurationName, form.AccountingSide));
                }
            }
        }

        /// <summary>
        /// Saves the account with its data and adds it to its class (as the proceeding creator
        /// makes its accounts).
        /// </summary>
        private Account CreateAccount(Account account, string number, string name)
        {
            PluginModelFacade.Save(account);
            var accountData = new AccountData(account, number, name, string.Empty, DateTime.Today, AccountCategory.Asset, SubtotalCondition.Normal, false, true, true);
            PluginModelFacade.Save(accountData);
            account.Add(accountData);
            account.Class.Add(account);
            return account;
        }

        /// <summary>
        /// Stored proceedings only (not the placeholder the preferences show when there is none).
        /// </summary>
        protected override bool Handle(IProceeding proceeding) => proceeding != null && !proceeding.IsDeleted && proceeding is IIdObject stored && stored.IsPersisted;
    }
}
