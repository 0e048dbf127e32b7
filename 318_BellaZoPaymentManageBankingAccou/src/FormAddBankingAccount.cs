using System;
using System.ComponentModel;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.ManageBankingAccounts
{
    /// <summary>
    /// The dialog that adds banking information to a main account: its <see cref="ViewModel"/>
    /// in the WPF view <see cref="WpfControlBankingAccount"/> (made as in ControlBankingAccount);
    /// OK is enabled once the view model's data is complete.
    /// </summary>
    public class FormAddBankingAccount : FormDialog
    {
        private readonly dynamic _wpfControlBankingAccount = WpfHost.Create("BellaZo.Payment.ManageBankingAccounts.WpfControlBankingAccount, BellaZo.Payment.ManageBankingAccounts.Wpf");

        public FormAddBankingAccount()
        {
            ViewModel = new ViewModelManageBankingAccount();
            Text = Properties.Resources.CaptionAddBanking;
            ClientSize = new System.Drawing.Size(560, 420);
            WpfHost.Host(_panelContent, _wpfControlBankingAccount, ViewModel);
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        public ViewModelManageBankingAccount ViewModel { get; }

        protected override void UpdateCanAccept()
        {
            if (ViewModel.IsComplete)
            {
                CanAccept(string.Empty);
            }
            else
            {
                CanNotAccept(string.Empty);
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModelManageBankingAccount.IsComplete))
            {
                UpdateCanAccept();
            }
        }
    }
}
