using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace BellaZo.Payment.ManageBankingAccounts
{
    /// <summary>
    /// Makes the WPF view of the banking account and its ElementHost through their own assemblies
    /// (bin/wpf, WindowsFormsIntegration), so that the controls holding them load where WPF is
    /// missing (Mono); there nothing is made and nothing shown.
    /// </summary>
    internal static class WpfHost
    {
        public static object Create(string typeName)
        {
            try
            {
                return Activator.CreateInstance(Type.GetType(typeName, true));
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Keine WPF-Ansicht der Bankverbindung: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Shows the view with the view model as its data in the parent, filling it.
        /// </summary>
        public static void Host(Control parent, dynamic view, object viewModel)
        {
            if (view == null)
            {
                return;
            }
            view.DataContext = viewModel;
            var elementHost = (Control)Create("System.Windows.Forms.Integration.ElementHost, WindowsFormsIntegration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            if (elementHost != null)
            {
                elementHost.Dock = DockStyle.Fill;
                ((dynamic)elementHost).Child = view;
                parent.Controls.Add(elementHost);
            }
        }
    }
}
