/*
 * Edits the number, name and description of the current row schema through a plugin control. The
 * inherited template calls these overrides: FillControl copies Current into BaseControl,
 * IsModified compares them, IsSavable checks that the control's input is sufficient, and Save
 * persists the displayed values. Save dereferences both injected properties, so they need to be
 * set before it runs.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Mapping.Lib;

namespace BellaZo.Mapping.EditRowSchema
{
    public sealed class PluginEditRowSchema
        : TemplatePluginControlContext<IRowSchema, ControlNumberNameDescription>
        , IPluginMappingControl
    {
        public PluginEditRowSchema()
        {
            Caption = global::BellaZo.Mapping.EditRowSchema.Properties.Resources.MenuCaption;
            HelpTopic = "304.html#c1072";
        }

        [RequirementAttribute]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [RequirementAttribute]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void ClearControl()
        {
            BaseControl.Clear();
        }

        protected override void DefineAccess()
        {
            PluginAuth.Define
            (
                "report/Mapping/EditRowSchema",
                global::BellaZo.Mapping.EditRowSchema.Properties.Resources.AccessCaption,
                global::BellaZo.Mapping.EditRowSchema.Properties.Resources.AccessDescription
            );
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
            return BaseControl.IsSufficient();
        }

        protected override void Save()
        {
            // The values are read from the control rather than from Current, so the edited text is
            // what gets stored, while Current is passed along as the existing schema.
            var number = BaseControl.DisplayNumber;
            var name = BaseControl.DisplayName;
            var description = BaseControl.DisplayDescription;

            IRowSchemaData data = new RowSchemaData
            (
                Current,
                number,
                name,
                description
            );

            // Clone yields a repeater labelled with the edit action name, and Start runs the
            // facade save for a one-element array holding the new data.
            PluginTransactionRepeater.Clone
            (
                Properties.Resources.ActionNameEdit
            ).Start
            (
                () => PluginModelFacade.Save<IRowSchemaData>(new IRowSchemaData[] { data })
            );
        }
    }
}
