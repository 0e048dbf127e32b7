/*
 * Lets the user edit a function configuration through a ControlFunctionConfiguration bound to
 * Current, under the access path defined below. Filling the control first adds the matching
 * working-function plugins and then assigns the configuration. Saving takes the control's edited
 * data and hands it to the injected model facade, wrapped by the injected transaction repeater.
 */
#region

using System.Linq;
using BellaZo.GARVALIA.EditFunctionConfiguration.Properties;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

#endregion

namespace BellaZo.GARVALIA.EditFunctionConfiguration
{
    public sealed class PluginEditFunctionConfiguration : TemplatePluginControlContext<IFunctionConfiguration, ControlFunctionConfiguration>, IPluginExtensionPreferences
    {
        #region Constructors

        public PluginEditFunctionConfiguration() => Caption = Resources.Caption;

        #endregion

        #region Methods

        protected override void ClearControl() => BaseControl.Clear();

        protected override void DefineAccess() => base.DefineAccess("preferences/garvalia/c-function_configuration", Lib.Properties.Resources.AccessCaptionConfigurationFunctionConfiguration, Lib.Properties.Resources.AccessDescriptionConfigurationFunctionConfiguration);

        protected override void FillControl()
        {
            // Candidates are added before the configuration is assigned, so the control already
            // holds the selectable functions when it receives Current.
            AddProvidedPluginsWorkingFunctions();
            BaseControl.FunctionConfiguration = Current;
        }

        protected override bool IsModified() => BaseControl.Modified;

        /// <summary>
        /// Both a detected change and the control's own savable check must hold.
        /// </summary>
        protected override bool IsSavable() => Modified && BaseControl.Savable;

        protected override void Save() => TrySave(BaseControl.ValueFunctionConfigurationData);

        /// <summary>
        /// Only plugins whose IsPeriodicalWorking equals that of Current are offered; for example,
        /// a periodical configuration lists only periodical functions.
        /// </summary>
        private void AddProvidedPluginsWorkingFunctions() => BaseControl.Add(Kernel.GetPlugins<PluginWorkingFunction>().Cast<IPluginWorkingFunction>().Where(fc => fc.IsPeriodicalWorking == Current.IsPeriodicalWorking));

        /// <summary>
        /// Runs the save through a clone of the injected repeater set up with the retry question
        /// text, casting the facade to its base interface to call Save.
        /// </summary>
        private void TrySave(FunctionConfigurationData data) => PluginTransactionRepeater.Clone(Resources.QuestionTextSaveErrorRetry, string.Empty).Start(() => ((IPluginModelFacadeBase)PluginModelFacade).Save(data));

        #endregion

        #region Properties

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        #endregion
    }
}
