/*
 * Shows and edits the contact linked to an account. An account is handled only when the facade
 * returns a contact for it. Tags from all contacts are gathered into a shared list, and each view
 * model gets its own copy of that list. Edits are reported through OnChanged, and saving writes
 * the contact back, regathers tags and rebuilds the view model.
 */
using System.Collections.ObjectModel;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.Connectors.ManageContactAccount.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.ManageContactAccount
{
    public sealed class PluginManageContactAccount : TemplatePluginControlContext<IAccount, ControlContact>, IPluginManagementControl
    {
        public PluginManageContactAccount()
        {
            _knownTags = new ObservableCollection<string>();

            Caption = Resources.Caption;
            HelpTopic = "401.html#c1973";
            Rank = 99;
        }

        private readonly ObservableCollection<string> _knownTags;

        [Requirement]
        public IPluginContactFacade PluginContactFacade { get; set; }

        protected override void FillControl()
        {
            BaseControl.ViewModel = CreateCurrentViewModel();
        }

        protected override bool Handle(IAccount account)
        {
            return PluginContactFacade.GetContact(account) != null;
        }

        protected override bool IsModified()
        {
            // False is the fallback when there is no view model, which is the case when the
            // account has no contact.
            return BaseControl.ViewModel.GetIfNotNull(vm => vm.IsModified, false);
        }

        protected override void PrepareControl()
        {
            SyncTags();
        }

        protected override void Save()
        {
            Contact contact = BaseControl.ViewModel.GetContact();

            PluginContactFacade.TryUpdate(contact);
            // Tags added in this edit appear here only after the update, and FillControl then
            // copies the refreshed list into a new view model.
            SyncTags();

            FillControl();
        }

        private void vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnChanged();
        }

        private ViewModelContact CreateCurrentViewModel()
        {
            ViewModelContact vm = null;
            Contact c = PluginContactFacade.GetContact(Current);

            if (c != null)
            {
                // The copy keeps later syncs of _knownTags from changing a view model that is
                // already shown.
                vm = new ViewModelContact(c, new ObservableCollection<string>(_knownTags));
                vm.PropertyChanged += vm_PropertyChanged;
            }

            return vm;
        }

        private void SyncTags()
        {
            // Flattens the tags of every contact and drops duplicates before passing them to Sync
            // with _knownTags.
            PluginContactFacade.GetContacts().SelectMany(c => c.Tags).Distinct().ToList().Sync(_knownTags);
        }
    }
}
