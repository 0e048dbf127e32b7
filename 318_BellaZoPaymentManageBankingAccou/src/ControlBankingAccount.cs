using System;
using System.Diagnostics;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.ManageBankingAccounts
{
    /// <summary>
    /// The banking account page of a main account: shows and edits its <see cref="ViewModel"/>
    /// in the WPF view <see cref="WpfControlBankingAccount"/>, hosted in an ElementHost. Both are
    /// made through their own assemblies, so that this control loads where WPF is missing (Mono);
    /// there the page holds the view model without showing it.
    /// </summary>
    public class ControlBankingAccount : ControlStandard
    {
        private readonly dynamic _wpfControlBankingAccount = WpfHost.Create("BellaZo.Payment.ManageBankingAccounts.WpfControlBankingAccount, BellaZo.Payment.ManageBankingAccounts.Wpf");

        public ControlBankingAccount()
        {
            ViewModel = new ViewModelManageBankingAccount();
            WpfHost.Host(this, _wpfControlBankingAccount, ViewModel);
        }

        public ViewModelManageBankingAccount ViewModel { get; }
    }
}
