/*
 * Turns the control's add, delete, edit, sync, import and export button clicks into calls on the
 * view model set as its DataContext. The control holds no state of its own, so all work happens in
 * that view model.
 */
namespace BellaZo.Payment.ManageBankingAccounts
{
    public partial class WpfControlBankingAccount : System.Windows.Controls.UserControl
    {
        public WpfControlBankingAccount()
        {
            // Loads the XAML markup, which is where the Click handlers below get attached.
            this.InitializeComponent();
        }
        private void ButtonAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The DataContext must already hold a ViewModelManageBankingAccount: if it is another
            // type the cast throws InvalidCastException, and if it is null the next call throws
            // NullReferenceException.
            var viewModel = (ViewModelManageBankingAccount) this.DataContext;
            viewModel.AddFinContact();
        }
        private void ButtonDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = (ViewModelManageBankingAccount) this.DataContext;
            viewModel.DeleteFinContact();
        }
        private void ButtonEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = (ViewModelManageBankingAccount) this.DataContext;
            viewModel.EditFinContact();
        }
        private void ButtonSync_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = (ViewModelManageBankingAccount) this.DataContext;
            // Every handler reads DataContext again on each click, so a view model swapped in
            // later is the one called.
            viewModel.SyncFinContact();
        }
        private void ButtonImport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = (ViewModelManageBankingAccount) this.DataContext;
            viewModel.ImportFinContact();
        }
        private void ButtonExport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = (ViewModelManageBankingAccount) this.DataContext;
            viewModel.ExportFinContact();
        }
    }
}
