using System;
using System.Collections;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.Management
{
    /// <summary>
    /// Opens the account management window (Stammdaten > Kontenverwaltung): the clients with their
    /// account types, classes and accounts, and the pages of every management control plugin for
    /// the object selected. The functions that create master data hang themselves into its menu.
    /// The context command shows a client, type, class or account in the window.
    /// </summary>
    [ContextFunction(typeof(IMandatoryClient), Resources = typeof(Properties.Resources), Caption = "CaptionShowInManagementForm", Category = ContextFunctionCategory.Relation, Rank = Constants.RANK_MANAGE_ACCOUNTS)]
    [ContextFunction(typeof(IAccountType), Resources = typeof(Properties.Resources), Caption = "CaptionShowInManagementForm", Category = ContextFunctionCategory.Relation, Rank = Constants.RANK_MANAGE_ACCOUNTS)]
    [ContextFunction(typeof(AccountClass), Resources = typeof(Properties.Resources), Caption = "CaptionShowInManagementForm", Category = ContextFunctionCategory.Relation, Rank = Constants.RANK_MANAGE_ACCOUNTS)]
    [ContextFunction(typeof(IAccount), Resources = typeof(Properties.Resources), Caption = "CaptionShowInManagementForm", Category = ContextFunctionCategory.Relation, Rank = Constants.RANK_MANAGE_ACCOUNTS)]
    public sealed class PluginManagement : PluginFunctionForm<FormManagement>, IPluginManagement
    {
        public PluginManagement()
        {
            // One window only: the commands select in the open one.
            MultipleForms = false;
            Caption = Properties.Resources.MenuCaption;
            AccessPath = Constants.ACCESS_MANAGEMENT;
            AccessCaption = Properties.Resources.AccessCaption;
            AccessDescription = Properties.Resources.AccessDescription;
            MenuPathBase = Constants.MENU_MASTERDATA;
            MenuCaptionBase = Properties.Resources.MenuCaptionBase;
            MenuPath = Constants.MENU_ACCOUNT_MANAGEMENT;
        }

        public bool CanExecute(IMandatoryClient mandatoryClient) => Enabled;

        public bool CanExecute(IAccountType accountType) => Enabled;

        public bool CanExecute(AccountClass accountClass) => Enabled;

        public bool CanExecute(IAccount account) => Enabled;

        public void Execute(IMandatoryClient mandatoryClient) => Call(new ArrayList { mandatoryClient });

        public void Execute(IAccountType accountType) => Call(new ArrayList { accountType });

        public void Execute(AccountClass accountClass) => Call(new ArrayList { accountClass });

        public void Execute(IAccount account) => Call(new ArrayList { account });

        /// <summary>
        /// Hands the window the pages of every management control plugin.
        /// </summary>
        protected override void AddExtensions(FormManagement form)
        {
            foreach (var extension in Kernel.GetPlugins<IPluginManagementControl>().OfType<IPluginControl>().SelectMany(p => p.GetExtensions()))
            {
                form.Add(extension);
            }
        }

        protected override void Prepare(FormManagement form)
        {
            form.Add(PluginModelFacade.GetAvailable<IMandatoryClient>());
            form.AccountDegreeChanged += Form_AccountDegreeChanged;
            SetAccountDegree(form);
        }

        protected override void UnPrepare(FormManagement form)
        {
            form.AccountDegreeChanged -= Form_AccountDegreeChanged;
        }

        private void Form_AccountDegreeChanged(object sender, EventArgs e)
        {
            SetAccountDegree((FormManagement)sender);
        }

        /// <summary>
        /// The client pages follow the account degree that the window shows.
        /// </summary>
        private static void SetAccountDegree(FormManagement form)
        {
            foreach (var extension in form.GetExtensionManagementControlMandatoryClients())
            {
                extension.AccountDegree = form.AccountDegree;
            }
        }
    }
}
