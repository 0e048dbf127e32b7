/*
 * Shows a WPF contact list inside a dialog and binds it to a view model. Changes to the view
 * model's CanAccept property switch the dialog's accept state.
 */
using System.ComponentModel;
using System.Windows;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.ManageContactConnection
{
    public partial class FormSelectContact : FormDialog
    {
        public FormSelectContact()
        {
            InitializeComponent();

            // The control exists only after InitializeComponent, so binding must follow that call.
            _wpfControlContactList.DataContext = _vm;
            _vm.PropertyChanged += _vm_PropertyChanged;
        }

        public ViewModel ViewModel
        { get { return _vm; } }

        private readonly ViewModel _vm = new ViewModel();

        protected override void UpdateCanAccept()
        {
            // Passes an empty message in both cases; only the flag matters here.
            if (_vm.CanAccept)
                CanAccept(string.Empty);
            else
                CanNotAccept(string.Empty);
        }

        #region PropertiesChanged

        private void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.CanAccept))
                UpdateCanAccept();
        }

        #endregion
    }
}
