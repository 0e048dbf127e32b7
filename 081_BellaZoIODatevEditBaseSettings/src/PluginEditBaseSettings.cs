/*
 * Provides a preferences page that edits the DATEV base settings of one mandatory client at a
 * time. Prepare loads the stored settings records whose client is not deleted, creates and stores
 * default records for clients that have none, and hands the list to a ViewModelEditBaseSettings
 * bound to the control. Changes in the view model mark the page as changed and, when the client
 * switches, raise MandatoryClientChanged. Saving builds a BaseSettingsData from the view model's
 * values, stores it in a repeated transaction and reloads the view model from the stored record.
 */
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.EditBaseSettings.Properties;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.ComponentModel;
using System.Linq;

using PlugIn = MelnoFen.Kernel.Attributes.RequirementAttribute;

namespace BellaZo.IO.Datev.EditBaseSettings
{
    public class PluginEditBaseSettings : TemplatePluginControlEditable<ControlBaseSettings>, IPluginExtensionPreferences
    {
        /// <summary>
        /// Created in Prepare; Set, Reset, Save and the event handlers all use it, so none of them
        /// may run before Prepare.
        /// </summary>
        private ViewModelEditBaseSettings _viewModel;

        public PluginEditBaseSettings()
        {
            Caption = Resources.Caption;
            HelpTopic = "243.html#c885";
        }

        /// <summary>
        /// Raised with the newly selected client whenever the view model's client changes after
        /// Prepare has attached its handler.
        /// </summary>
        public event EventHandler<TypedEventArgs<IMandatoryClient>> MandatoryClientChanged;

        /// <summary>
        /// Asks the model facade, not the view model's own list, whether a stored record exists for
        /// the selected client.
        /// </summary>
        private bool ExistSetting
        {
            get
            {
                return PluginModelFacade.Select<IBaseSettings>().Any(s => s.BellaZoMandatoryClient == _viewModel.BellaZoMandatoryClient);
            }
        }

        [PlugIn]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [PlugIn]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// The page shows only among the DATEV preferences, which hand it the client (Set), not in
        /// the windows that set their objects on every page.
        /// </summary>
        public override bool Handle(object context) => false;

        public override void Reset()
        {
            _viewModel.Reset();
        }

        /// <summary>
        /// Passing the client that is already selected does nothing, since the view model setter
        /// ignores an equal value.
        /// </summary>
        public void Set(IMandatoryClient mandatoryClient)
        {
            _viewModel.BellaZoMandatoryClient = mandatoryClient;
        }

        public void UpdateBaseSettings()
        {
        }

        protected override bool IsModified()
        {
            return BaseControl.ViewModel.IsModfied;
        }

        /// <summary>
        /// Savable only when some field differs from the selected record and every validation in
        /// the view model passes.
        /// </summary>
        protected override bool IsSavable()
        {
            return BaseControl.ViewModel.IsSavable;
        }

        protected override void Prepare()
        {
            var settings = GetSettings().ToArray();
            _viewModel = new ViewModelEditBaseSettings(settings);

            // The first client is selected before the handler is attached, so this first selection
            // does not raise OnChanged or MandatoryClientChanged; and before the control binds the
            // view model, so that its fields show the client's values, not zeros below their
            // minimums.
            if (settings.Any())
                _viewModel.BellaZoMandatoryClient = settings.First().BellaZoMandatoryClient;
            BaseControl.ViewModel = _viewModel;

            _viewModel.PropertyChanged += ViewModel_PropertyChanged;

            BaseControl.DemandSave += BaseControl_DemandSave;
            BaseControl.DemandReset += BaseControl_DemandReset;
        }

        protected override void Save()
        {
            // Reuses the stored record of the selected client, or creates a new one for it when
            // none is found.
            var setting = PluginModelFacade.Select<IBaseSettings>().FirstOrDefault(s => s.BellaZoMandatoryClient == _viewModel.BellaZoMandatoryClient) ?? new BaseSettings(_viewModel.BellaZoMandatoryClient);
            // The pair number goes out as text, the form in which the settings record keeps it.
            var settingData = new BaseSettingsData(setting, _viewModel.DatevMandatoryClientNumber, _viewModel.ConsultantNumber, _viewModel.FiscalYearBegin, _viewModel.LengthImpersonalAccounts,
                                                   _viewModel.ProcessBellaZoId, _viewModel.PairNumberBellaZoId.ToString(), _viewModel.ExportIgnorePairs);

            // The store calls run inside a transaction started through a clone of the repeater,
            // named by the save action.
            PluginTransactionRepeater.Clone(Resources.ActionNameSaveSettings).Start(() => Save(setting, settingData));
        }

        protected override void UnPrepare()
        {
            // Handlers are removed in the reverse order of Prepare; the view model itself stays in
            // place.
            BaseControl.DemandReset -= BaseControl_DemandReset;

            BaseControl.DemandSave -= BaseControl_DemandSave;

            _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        private void BaseControl_DemandReset(object sender, EventArgs e)
        {
            Reset();
        }

        private void BaseControl_DemandSave(object sender, EventArgs e)
        {
            // After saving, the view model is reloaded from the stored record so that IsModfied
            // compares against the saved values; if no record is found, the fields keep what was
            // entered.
            Save();
            if (ExistSetting)
                _viewModel.Update(PluginModelFacade.Select<IBaseSettings>().First(s => s.BellaZoMandatoryClient == _viewModel.BellaZoMandatoryClient));
        }

        private System.Collections.Generic.IEnumerable<IBaseSettings> GetSettings()
        {
            var returnValues = new System.Collections.Generic.List<IBaseSettings>();
            // Records whose client is marked deleted are left out.
            returnValues.AddRange(PluginModelFacade.GetAvailable<IBaseSettings>().Where(s => !s.BellaZoMandatoryClient.IsDeleted));

            var mandatories = PluginModelFacade.GetAvailable<IMandatoryClient>();
            var missingSettings = new System.Collections.Generic.List<IBaseSettings>();
            var missingSettingsData = new System.Collections.Generic.List<IBaseSettingsData>();
            foreach (var mandatoryClient in mandatories)
            {
                // Skips clients that already have a record; only the others get a default.
                if (!returnValues.None(s => s.BellaZoMandatoryClient == mandatoryClient))
                    continue;

                var setting = new BaseSettings(mandatoryClient);
                missingSettings.Add(setting);
                // Defaults for a new client, in the same argument order as Save: DATEV client
                // number 99999, consultant number 9999999, fiscal year from 1 January of the
                // current year, length 4, processing on, pair number "5", ignore pairs off.
                missingSettingsData.Add(new BaseSettingsData(setting, 99999, 9999999, new System.DateTime(System.DateTime.Today.Year, 1, 1), 4, true, "5", false));
            }

            if (missingSettings.Any())
            {
                // Defaults are stored first and then appended, so the page lists them together
                // with the existing records.
                InsertMissingsSettings(missingSettings, missingSettingsData);
                returnValues.AddRange(missingSettings);
            }

            return returnValues;
        }

        private void InsertMissingsSettings(System.Collections.Generic.IEnumerable<IBaseSettings> missingSettings, System.Collections.Generic.IEnumerable<IBaseSettingsData> missingSettingsData)
        {
            PluginTransactionRepeater.Clone(Resources.ActionNameSaveSettings).Start(() => Save(missingSettings, missingSettingsData));
        }

        private void OnMandatoryClientChanged()
        {
            MandatoryClientChanged?.Invoke(this, new TypedEventArgs<IMandatoryClient>(_viewModel.BellaZoMandatoryClient));
        }

        private void Save(System.Collections.Generic.IEnumerable<IBaseSettings> missingSettings, System.Collections.Generic.IEnumerable<IBaseSettingsData> missingSettingsData)
        {
            // All new records are stored in one call, then all their data objects in a second.
            PluginModelFacade.Save(missingSettings.ToArray());
            PluginModelFacade.Save(missingSettingsData.ToArray());
        }

        private void Save(IBaseSettings settings, IBaseSettingsData settingsData)
        {
            // The record is stored only when its Id is negative; the data object is stored in
            // every case.
            if (settings.Id < 0)
                PluginModelFacade.Save(settings);

            PluginModelFacade.Save(settingsData);
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every view model property change, including those made by Initialize and Reset,
            // marks the page as changed.
            base.OnChanged();

            if (e.PropertyName != ViewModelEditBaseSettings.PROPERTY_BELLAZO_MANDATORY_CLIENT)
                return;

            // When the client is cleared, the settings are rebuilt (with defaults for any client
            // lacking a record), new ones are merged into the view model and the first client is
            // selected again; that assignment re-enters this handler with a non-null client.
            if (_viewModel.BellaZoMandatoryClient == null)
            {
                var settings = GetSettings().ToList();
                if (settings.Any())
                {
                    _viewModel.Update(settings);
                    _viewModel.BellaZoMandatoryClient = settings.First().BellaZoMandatoryClient;
                }
            }

            // In the cleared case this runs after the nested handler has already raised the event,
            // so listeners get the reselected client twice; with no settings at all they get null.
            OnMandatoryClientChanged();
        }
    }
}
