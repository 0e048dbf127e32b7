/*
 * Lets a user edit a column schema's number, name and description through a control: the current
 * schema fills the control, is checked against it for changes, and receives the control's values
 * on save. The save goes to the model facade and runs through a clone of the transaction repeater.
 */
using BellaZo.Mapping.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Mapping.EditColumnSchema.Properties;

namespace BellaZo.Mapping.EditColumnSchema
{
    public sealed class PluginEditColumnSchema : TemplatePluginControlContext<IColumnSchema, ControlNumberNameDescription>, IPluginMappingControl
    {
        public PluginEditColumnSchema()
        {
            Caption = Resources.MenuCaption;
            HelpTopic = "308.html#c1088";
        }

        /// <summary>
        /// Save uses both of these properties without a null check, so they must be set before a
        /// save runs.
        /// </summary>
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void ClearControl()
        {
            BaseControl.Clear();
        }

        protected override void DefineAccess()
        {
            DefineAccess("report/Mapping/EditColumnSchema", Resources.AccessCaption, Resources.AccessDescription);
        }

        protected override void FillControl()
        {
            Current.WriteNumberNameDescriptionTo(BaseControl);
        }

        protected override bool IsModified()
        {
            return Current.IsNumberNameDescriptionModifiedIn(BaseControl);
        }

        protected override bool IsSavable()
        {
            // Whether the edit can be saved depends only on the control's own check, not on
            // whether anything changed.
            return BaseControl.IsSufficient();
        }

        protected override void Save()
        {
            string displayNumber = BaseControl.DisplayNumber;
            string displayName = BaseControl.DisplayName;
            string displayDescription = BaseControl.DisplayDescription;
            // The three displayed values are read before the transaction starts, so the lambda
            // saves this fixed copy rather than reading the control later.
            IColumnSchemaData data = new ColumnSchemaData(Current, displayNumber, displayName, displayDescription);
            // The single item is wrapped in an array because the facade's Save takes a collection.
            PluginTransactionRepeater.Clone(Resources.ActionNameEdit).Start(() => PluginModelFacade.Save(new[] { data }));
        }
    }
}
