/*
 * Lets a user with the contact-management right connect an account or a mandatory client to one of
 * the existing contacts, offered as an edit context function. Execute looks up the contact
 * connected so far and shows the selection dialog with that contact preselected. When the dialog
 * is confirmed, the chosen contact is fetched again by its id and connected through the contact
 * facade. A cancelled dialog leaves the connection untouched.
 */
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.Connectors.ManageContactConnection.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using Constants = BellaZo.Connectors.Lib.Constants;

namespace BellaZo.Connectors.ManageContactConnection
{
    /// <summary>
    /// Connects an account or a client to an existing contact (context function): the dialog
    /// (FormSelectContact) lists the contacts, the one connected so far chosen; the contact chosen
    /// replaces it.
    /// </summary>
    [ContextFunction(typeof(IAccount), Resources = typeof(Resources), Category = ContextFunctionCategory.Edit)]
    [ContextFunction(typeof(IMandatoryClient), Resources = typeof(Resources), Category = ContextFunctionCategory.Edit)]
    public sealed class PluginManageContactConnection : Plugin
    {
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginContactFacade PluginContactFacade { get; set; }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        public override void Init()
        {
            // The right is defined once at start-up, and both CanExecute overloads test it.
            PluginAuth.Define(Constants.ACCESS_MANAGE_CONTACTS, Resources.AccessCaption, Resources.AccessDescription);
        }

        /// <summary>
        /// The account itself is not looked at; only the user's right decides.
        /// </summary>
        public bool CanExecute(IAccount account)
        {
            return PluginAuth.Access(Constants.ACCESS_MANAGE_CONTACTS);
        }

        public bool CanExecute(IMandatoryClient mandatoryClient)
        {
            return PluginAuth.Access(Constants.ACCESS_MANAGE_CONTACTS);
        }

        public void Execute(IAccount account)
        {
            // The contact connected so far goes to the dialog only to be preselected; it may be
            // null.
            var contact = SelectContact(PluginContactFacade.GetContact(account));
            // Null means the dialog was cancelled, so nothing is connected.
            if (contact != null)
            {
                PluginContactFacade.Connect(contact, account);
            }
        }

        public void Execute(IMandatoryClient mandatoryClient)
        {
            var contact = SelectContact(PluginContactFacade.GetContact(mandatoryClient));
            if (contact != null)
            {
                PluginContactFacade.Connect(contact, mandatoryClient);
            }
        }

        /// <summary>
        /// The contact chosen in the dialog; null when it is cancelled.
        /// </summary>
        private Contact SelectContact(Contact current)
        {
            using (var form = new FormSelectContact())
            {
                form.ViewModel.Add(PluginContactFacade.GetContacts());
                // When nothing is connected yet, null is passed and the dialog starts with no
                // preselection.
                form.ViewModel.Select(current?.Id);
                if (form.ShowDialog(PluginMdi.MdiParent) != DialogResult.OK)
                {
                    return null;
                }
                // The contact is fetched by the selected item's id, so the facade's object is
                // connected, not the view model's entry.
                return PluginContactFacade.GetContact(form.ViewModel.Selected.Id);
            }
        }
    }
}
