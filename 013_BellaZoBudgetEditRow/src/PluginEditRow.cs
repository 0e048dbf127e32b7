/*
 * Edits the number, name and description of a budget row by overriding the hooks of a generic
 * plugin control template. The control is prepared with a larger description box, then filled from
 * Current. Edits count as modified when they differ from Current, and can be saved when the
 * control reports them sufficient. Saving wraps the edited values with the unchanged parent row
 * and runs the save through the transaction repeater.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.EditRow
{
    public sealed class PluginEditRow : TemplatePluginControlContext<IRow, BellaZo.Base.Lib.ControlNumberNameDescription>, BellaZo.Budget.Lib.IPluginControl
    {
        public PluginEditRow()
            : base()
        {
            Caption = Properties.Resources.Caption;
            Rank = 1;
            HelpTopic = "331.html#c1273";
            return;
        }

        /// <summary>
        /// Save calls through both required properties, so a null value throws there.
        /// </summary>
        [Requirement]
        public IPluginModelFacade PluginModelFacade
        {
            get;
            set;
        }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater
        {
            get;
            set;
        }

        protected override void ClearControl()
        {
            this.BaseControl.Clear();
            return;
        }

        protected override void DefineAccess()
        {
            DefineAccess("accounting/budget/edit_row", Properties.Resources.AccessCaption, Properties.Resources.AccessDescription);
            return;
        }

        protected override void FillControl()
        {
            BaseControl.Set(this.Current);
            return;
        }

        protected override bool IsModified()
        {
            // Only the three displayed fields are compared; the parent row is never checked.
            return this.BaseControl.DisplayNumber != this.Current.Number || this.BaseControl.DisplayName != this.Current.Name || this.BaseControl.DisplayDescription != this.Current.Description;
        }

        protected override void PrepareControl()
        {
            this.BaseControl.DescriptionMaxLength = 1024;
            this.BaseControl.SetNumberOfLinesTextboxDescription(5);
            // Each call adds 120 to the current height rather than setting a fixed value.
            this.BaseControl.Height += 120;
            return;
        }

        protected override bool IsSavable()
        {
            return BaseControl.IsSufficient();
        }

        protected override void Save()
        {
            // Current and its ParentRow are kept as they are, and only the three displayed values
            // come from the control.
            var data = new RowData(this.Current, this.Current.ParentRow, this.BaseControl.DisplayNumber, this.BaseControl.DisplayName, this.BaseControl.DisplayDescription);
            // The one-element array is saved inside a clone of the repeater, labelled with the
            // save action name, instead of the shared instance.
            PluginTransactionRepeater.Clone(Properties.Resources.SaveActionName).Start(delegate { PluginModelFacade.Save<IRowData>(new IRowData[] { data }); });
            return;
        }
    }
}
