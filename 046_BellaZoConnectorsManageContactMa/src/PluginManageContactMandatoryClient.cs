/*
 * Shows an editable contact view model for the currently selected mandatory client and writes
 * edits back through the injected contact facade. Init hooks the facade's connect and release
 * events, which with view-model property changes raise OnChanged. FillControl builds the view
 * model from the current client's contact plus the distinct tags of all contacts. Save pushes the
 * edited contact to the facade, then refreshes the tags and rebuilds the view model.
 */
using System.Collections.ObjectModel;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.ManageContactMandatoryClient
{
    public sealed class PluginManageContactMandatoryClient :
        TemplatePluginControlContext<IMandatoryClient, ControlContact>, IPluginManagementControl
    {
        public PluginManageContactMandatoryClient()
        {
            _knownTags = new ObservableCollection<string>();
            Caption = Properties.Resources.Caption;
            HelpTopic = "401.html#c1973";
            Rank = 99;
        }

        private readonly ObservableCollection<string> _knownTags;
        [Requirement] public IPluginContactFacade PluginContactFacade { get; set; }

        public override void Init()
        {
            PluginContactFacade.ConnectedMandatoryClient += PluginContactFacade_ConnectedMandatoryClient;
            PluginContactFacade.ReleasedMandatoryClient += PluginContactFacade_ReleasedMandatoryClient;
        }

        protected override void FillControl()
        {
            BaseControl.ViewModel = CreateCurrentViewModel();
        }

        /// <summary>
        /// The control only applies to clients that already have a contact in the facade.
        /// </summary>
        protected override bool Handle(IMandatoryClient mandatoryClient)
        {
            return PluginContactFacade.GetContact(mandatoryClient) != null;
        }

        protected override bool IsModified()
        {
            // Falls back to false when no view model exists, e.g. when the current client has no
            // contact.
            return BaseControl.ViewModel.GetIfNotNull(vm => vm.IsModified, false);
        }

        protected override void PrepareControl()
        {
            SyncTags();
        }

        protected override void Save()
        {
            var contact = BaseControl.ViewModel.GetContact();
            PluginContactFacade.TryUpdate(contact);
            // The save may add or remove tags, so the tag list is refreshed before the view model
            // is rebuilt from the updated contact.
            SyncTags();
            FillControl();
        }

        private void PluginContactFacade_ConnectedMandatoryClient(object sender, TypedEventArgs<IMandatoryClient> args)
        {
            // A null Current means nothing is selected, so every connect event raises OnChanged.
            if (args.Argument == Current || Current == null)
                OnChanged();
        }

        private void PluginContactFacade_ReleasedMandatoryClient(object sender, TypedEventArgs<IMandatoryClient> args)
        {
            if (args.Argument == Current || Current == null)
                OnChanged();
        }

        private void vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnChanged();
        }

        private ViewModelContact CreateCurrentViewModel()
        {
            ViewModelContact result = null;
            var contact = PluginContactFacade.GetContact(Current);
            // Example: contacts tagged {a, b} and {b, c} give a, b, c.
            var tags = PluginContactFacade.GetContacts().SelectMany(c => c.Tags).Distinct().ToList();
            if (contact != null)
            {
                result = new ViewModelContact(contact, new ObservableCollection<string>(tags));
                // Any property edit in the view model now raises OnChanged.
                result.PropertyChanged += vm_PropertyChanged;
            }
            return result;
        }

        private void SyncTags()
        {
            PluginContactFacade.GetContacts().SelectMany(c => c.Tags).Distinct().ToList().Sync(_knownTags);
        }
    }
}
