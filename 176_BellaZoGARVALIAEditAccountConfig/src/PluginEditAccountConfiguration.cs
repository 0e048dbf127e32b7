/*
 * Edits an account configuration in preferences: FillControl hands Current to the control,
 * IsModified and IsSavable read the control's state, and Save persists the control's data. Save
 * stores the configuration and also a rebuilt record of its internal degree account, running both
 * inside the transaction repeater.
 */
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.GARVALIA.EditAccountConfiguration.Properties;

namespace BellaZo.GARVALIA.EditAccountConfiguration
{
    public class PluginEditAccountConfiguration : TemplatePluginControlContext<IAccountConfiguration, ControlAccountConfiguration>, IPluginExtensionPreferences
    {
        public PluginEditAccountConfiguration()
        {
            Caption = Resources.Caption;
        }

        protected override void ClearControl()
        {
            BaseControl.Clear();
        }

        protected override void DefineAccess()
        {
            DefineAccess
            (
                "preferences/garvalia/b-account_configuration",
                GARVALIA.Lib.Properties.Resources.AccessCaptionConfigurationAccountConfiguration,
                GARVALIA.Lib.Properties.Resources.AccessDescriptionConfigurationAccountConfiguration
            );
        }

        protected override void FillControl()
        {
            BaseControl.AccountConfiguration = Current;
        }

        protected override bool IsModified()
        {
            return BaseControl.Modified;
        }

        protected override bool IsSavable()
        {
            // Saving needs both an actual change and the control's own check that its values can
            // be saved.
            return Modified && BaseControl.Savable;
        }

        protected override void Save()
        {
            TrySave(BaseControl.ValueAccountConfigurationData);
        }

        private void TrySave(AccountConfigurationData data)
        {
            var target = data.AccountConfiguration.AccountDegreeInternal;
            // The internal account keeps its number, description, category and lock flag, and the
            // term start and split side from GetLast(). Only the name is taken from the edited
            // data.
            var internalAccountData = new AccountData(target, target.Number, data.Name, target.Description, target.GetLast().TermStart, target.Category, target.GetLast().SplitSide, target.IsLocked);

            // Both saves sit in one action, so a repeated run performs them together.
            PluginTransactionRepeater.Clone(Resources.QuestionTextSaveErrorRetry).Start(() =>
            {
                PluginModelFacade.Save(data);
                PluginModelFacade.Save(internalAccountData);
            });
        }

        /// <summary>
        /// Injected through the Requirement attribute and used by TrySave, so it must be set before
        /// Save runs.
        /// </summary>
        [Requirement] public IPluginModelFacade PluginModelFacade { set; get; }
        [Requirement] public IPluginTransactionRepeater PluginTransactionRepeater { set; get; }
    }
}
