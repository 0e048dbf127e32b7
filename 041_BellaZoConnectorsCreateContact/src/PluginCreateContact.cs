using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Connectors.CreateContact.Properties;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using Constants = BellaZo.Connectors.Lib.Constants;

namespace BellaZo.Connectors.CreateContact
{
    /// <summary>
    /// Creates a contact for an account or a client that has none (context function): the
    /// dialog (FormCreateContact) edits a new contact of the user's preferred type named after the
    /// object; once confirmed, the contact is created through the facade and connected to it.
    /// </summary>
    [ContextFunction(typeof(IAccount), Resources = typeof(Resources), Category = ContextFunctionCategory.Create, Rank = Constants.RANK_CREATE_CONTACT)]
    [ContextFunction(typeof(IMandatoryClient), Resources = typeof(Resources), Category = ContextFunctionCategory.Create, Rank = Constants.RANK_CREATE_CONTACT)]
    public sealed class PluginCreateContact : Plugin
    {
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginContactFacade PluginContactFacade { get; set; }

        [Requirement]
        public IPluginContactSettings PluginContactSettings { get; set; }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        public override void Init()
        {
            PluginAuth.Define(Constants.ACCESS_CREATE_CONTACT, Resources.AccessCaption, Resources.AccessDescription);
        }

        public bool CanExecute(IAccount account)
        {
            return PluginAuth.Access(Constants.ACCESS_CREATE_CONTACT) && PluginContactFacade.GetContact(account) == null;
        }

        public bool CanExecute(IMandatoryClient mandatoryClient)
        {
            return PluginAuth.Access(Constants.ACCESS_CREATE_CONTACT) && PluginContactFacade.GetContact(mandatoryClient) == null;
        }

        public void Execute(IAccount account)
        {
            var contact = CreateContact(account.Name);
            if (contact != null)
            {
                PluginContactFacade.Connect(contact, account);
            }
        }

        public void Execute(IMandatoryClient mandatoryClient)
        {
            var contact = CreateContact(mandatoryClient.Name);
            if (contact != null)
            {
                PluginContactFacade.Connect(contact, mandatoryClient);
            }
        }

        /// <summary>
        /// The contact created in the dialog, with the id the facade gave it; null when the dialog
        /// is cancelled.
        /// </summary>
        private Contact CreateContact(string name)
        {
            PluginContactSettings.ReadSettings();
            var contact = new Contact { Type = PluginContactSettings.PreferredContactType };
            if (contact.IsOrganisation)
            {
                contact.Name = name;
            }
            else
            {
                contact.Surname = name;
            }
            var viewModel = new ViewModelContact(contact) { IsEditable = true, CanSwitchIsEditable = false, CanChangeType = PluginContactFacade.CanChangeType };
            using (var form = new FormCreateContact { ViewModel = viewModel })
            {
                if (form.ShowDialog(PluginMdi.MdiParent) != DialogResult.OK)
                {
                    return null;
                }
            }
            var created = viewModel.GetContact();
            created.Id = PluginContactFacade.Create(created);
            return created;
        }
    }
}
