using System;
using System.Diagnostics;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// The page of a contact (044, 046): shows and edits its <see cref="ViewModel"/> in the WPF
    /// editor <see cref="WpfControlContact"/>, hosted in an ElementHost. Both are made through
    /// their own assemblies, so that this control loads where WPF is missing (Mono); there the
    /// page holds the view model without showing it.
    /// </summary>
    public class ControlContact : ControlStandard
    {
        private readonly dynamic _wpfControlContact = Create("BellaZo.Connectors.Lib.WpfControlContact, BellaZo.Connectors.Lib.Wpf");

        private ViewModelContact _viewModel;

        public ControlContact()
        {
            if (_wpfControlContact == null)
            {
                return;
            }
            var elementHost = (Control)Create("System.Windows.Forms.Integration.ElementHost, WindowsFormsIntegration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            if (elementHost != null)
            {
                elementHost.Dock = DockStyle.Fill;
                ((dynamic)elementHost).Child = _wpfControlContact;
                Controls.Add(elementHost);
            }
        }

        /// <summary>
        /// The contact shown; null shows none.
        /// </summary>
        public ViewModelContact ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                if (_wpfControlContact != null)
                {
                    _wpfControlContact.DataContext = value;
                }
            }
        }

        private static object Create(string typeName)
        {
            try
            {
                return Activator.CreateInstance(Type.GetType(typeName, true));
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Kein WPF-Editor für Kontakte: " + ex.Message);
                return null;
            }
        }
    }
}
