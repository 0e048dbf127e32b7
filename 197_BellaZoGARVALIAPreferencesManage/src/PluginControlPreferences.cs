/*
 * Runs a preferences page. Prepare fills the hosted control with preference extensions from every
 * plugin, with proceedings sorted by number (or a placeholder proceeding when none exist), and
 * with account and function configurations not marked deleted. It then subscribes to creation
 * notifications from the model facade, so items created later are added to the open page. The
 * control's modified and savable state, saving and reset are passed straight through to it.
 * UnPrepare removes the subscriptions and the Changed handler that Prepare adds, so the two calls
 * must be paired.
 */
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using System.Linq;

namespace BellaZo.GARVALIA.PreferencesManagement
{
    public sealed class PluginControlPreferences : TemplatePluginControlEditable<ControlPreferencesBase>, IPluginControlExtensionPreference
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PluginControlPreferences()
            : base()
        {
            Caption = Properties.Resources.Caption;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Prepare and RegisterEvents use this without a null check, so it must be set before
        /// Prepare runs.
        /// </summary>
        [global::MelnoFen.Kernel.Attributes.Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        #endregion

        #region Methods

        protected override void DefineAccess()
            => DefineAccess("preferences/garvalia", Properties.Resources.AccessCaptionRoot, Properties.Resources.AccessDescriptionRoot);

        protected override bool IsModified()
            => BaseControl.Modified;

        protected override bool IsSavable()
            => BaseControl.Savable;

        protected override void Prepare()
        {
            // Merges the extensions of all preference plugins into one flat list before handing
            // them over.
            BaseControl.Add(Kernel.GetPlugins<IPluginExtensionPreferences>().SelectMany(p => p.GetExtensions()).ToList());
            // proceedings
            var proceedings = PluginModelFacade.GetAvailable<IProceeding>().OrderBy(p => p.Number);
            if (proceedings.Any())
            {
                BaseControl.Add(proceedings);
            }
            else
            {
                // add dummy proceeding
                var dummyProceeding = new Proceeding();
                // The placeholder proceeding is built with every boolean flag false and the
                // remaining text fields empty.
                var dummyProceedingData = new ProceedingData(dummyProceeding, "000-00", "Kein Verfahren konfiguriert", string.Empty, false, string.Empty, false, string.Empty, false, string.Empty);
                dummyProceeding.Add(dummyProceedingData);
                BaseControl.AddDummyProceeding(dummyProceeding);
            }
            // account configurations
            BaseControl.Add(PluginModelFacade.Select<IAccountConfiguration>(ac => !ac.IsDeleted));
            BaseControl.Add(PluginModelFacade.Select<IFunctionConfiguration>(fc => !fc.IsDeleted));
            // This handler is detached again in UnPrepare.
            BaseControl.Changed += BaseControl_Changed;
            RegisterEvents(true);
            BaseControl.ExpandAll();
        }

        public override void Reset()
            => BaseControl.Reset();

        protected override void Save()
            => BaseControl.Save();

        protected override void UnPrepare()
        {
            RegisterEvents(false);
            BaseControl.Changed -= BaseControl_Changed;
        }

        private void BaseControl_Changed(object sender, System.EventArgs e)
            => OnChanged();

        private void NewAccountConfiguration_Created(object sender, TypedEnumerableEventArgs<IAccountConfiguration> arg)
            => BaseControl.Add(arg.Enumerable);

        private void NewFunctionConfiguration_Created(object sender, TypedEnumerableEventArgs<IFunctionConfiguration> arg)
            => BaseControl.Add(arg.Enumerable);

        private void NewProceeding_Created(object sender, TypedEnumerableEventArgs<IProceeding> arg)
        {
            // The first real proceeding replaces the placeholder. This runs on every creation
            // event, including when proceedings existed from the start and no placeholder was
            // added.
            BaseControl.RemoveDummyProceeding();
            BaseControl.Add(arg.Enumerable);
        }

        /// <summary>
        /// Passing true subscribes the three creation handlers and false removes them. The same
        /// method groups are used in both branches, so the delegates removed match the ones added.
        /// </summary>
        private void RegisterEvents(bool register)
        {
            if (register)
            {
                PluginModelFacade.ObserveCreated<IProceeding>(NewProceeding_Created);
                PluginModelFacade.ObserveCreated<IAccountConfiguration>(NewAccountConfiguration_Created);
                PluginModelFacade.ObserveCreated<IFunctionConfiguration>(NewFunctionConfiguration_Created);
            }
            else
            {
                PluginModelFacade.RemoveObserver<IProceeding>(NewProceeding_Created);
                PluginModelFacade.RemoveObserver<IAccountConfiguration>(NewAccountConfiguration_Created);
                PluginModelFacade.RemoveObserver<IFunctionConfiguration>(NewFunctionConfiguration_Created);
            }
        }

        #endregion
    }
}
