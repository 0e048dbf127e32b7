using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;
using BellaZo.Base.Lib;

namespace BellaZo.Base.EditContraRulesExtended
{
    /// <summary>
    /// A plugin to edit credit to debit connections
    /// </summary>
    public sealed class PluginEditContraRulesExtended : TemplatePluginControlContext<IMainAccountType, ControlRulesExtended>, IPluginManagementControl
    {
        /// <summary>
        /// Initializes a new instance of the PluginEditContraRulesExtended class
        /// </summary>
        public PluginEditContraRulesExtended()
        {
            // Rank orders this plugin among the other management controls of the main account
            // type.
            Caption = Properties.Resources.Caption;
            Rank = 2;
        }

        /// <summary>
        /// Gets or sets the interface to access the persistence
        /// </summary>
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        /// <summary>
        /// Gets or sets the object to repeat a db transaction
        /// </summary>
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Clears the control
        /// </summary>
        protected override void ClearControl()
            => BaseControl.Clear();

        /// <summary>
        /// Defines the access properties
        /// </summary>
        protected override void DefineAccess()
            => DefineAccess("accounting/management/edit_rules_contra",
              Properties.Resources.AccessCaption,
              Properties.Resources.AccessDescription
              );

        /// <summary>
        /// Fills the control with the current data
        /// </summary>
        protected override void FillControl()
        {
            // Users without the access right still see the rules, but the control is read only.
            BaseControl.AllowEdit = Access("accounting/management/edit_rules_contra");
            SetOnBaseControl();
        }

        /// <summary>
        /// Returns true if data has been modified
        /// </summary>
        protected override bool IsModified()
            => BaseControl.RulesToAdd.Any() || BaseControl.RulesToDelete.Any();

        /// <summary>
        /// Prepares the control. Called at initialize
        /// </summary>
        protected override void PrepareControl()
            => BaseControl.Dock = System.Windows.Forms.DockStyle.Fill;

        /// <summary>
        /// Saves the data
        /// </summary>
        protected override void Save()
        {
            // Add and delete are written in one transaction, and the repeater can run SaveAll more
            // than once if the transaction is retried, so it reads the pending lists from the
            // control each time and keeps no state of its own.
            PluginTransactionRepeater.Clone(
                Properties.Resources.ActionSaveName)
                .Start(() => SaveAll());

            // Empties the pending add and delete lists, which IsModified checks (Set keeps them),
            // and reloads the rules from persistence so the control shows the saved state.
            BaseControl.Clear();
            SetOnBaseControl();
        }

        /// <summary>
        /// Sets the data on the base control
        /// </summary>
        private void SetOnBaseControl()
            => BaseControl.Set(Current, PluginModelFacade.GetAvailable<Rule>().
                Where(r => r.Type == RuleType.Contra && r.IsRuleTo(Current)).ToArray(), RuleType.Contra);

        /// <summary>
        /// Save the data
        /// </summary>
        private void SaveAll()
            => PluginModelFacade.SaveAndDelete(BaseControl.RulesToAdd, BaseControl.RulesToDelete);
    }
}
