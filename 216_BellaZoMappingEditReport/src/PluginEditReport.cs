/*
 * Edits one report through a plugin control, using the Current report and BaseControl that the
 * base template provides. FillControl loads every available column and row schema into the control
 * and copies the report's five fields into it. IsModified compares those control fields with the
 * report. Save bundles the edited values into a ReportData and saves it through the model facade
 * inside a transaction.
 */
#region

using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using Resources = BellaZo.Mapping.EditReport.Properties.Resources;

#endregion

namespace BellaZo.Mapping.EditReport
{
    public sealed class PluginEditReport : TemplatePluginControlContext<IReport, ControlReport>, IPluginMappingControl
    {
        public PluginEditReport()
        {
            Caption = Resources.MenuCaption;
            HelpTopic = @"305.html#c1066";
        }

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
            DefineAccess(@"report/Mapping/EditReport", Resources.AccessCaption, Resources.AccessDescription);
        }
        protected override void FillControl()
        {
            // Clearing first keeps a refill from adding the schema lists a second time on top of
            // earlier entries.
            BaseControl.Clear();
            BaseControl.AddRange(PluginModelFacade.Select<IColumnSchema>().Available());
            BaseControl.AddRange(PluginModelFacade.Select<IRowSchema>().Available());
            BaseControl.ReportNumber = Current.Number;
            BaseControl.ReportName = Current.Name;
            BaseControl.ReportDescription = Current.Description;
            BaseControl.ReportRowSchema = Current.RowSchema;
            BaseControl.ReportColumnSchema = Current.ColumnSchema;
        }
        protected override bool IsModified()
        {
            // Every field is ORed in, so the result is true if any of the five differs from the
            // report.
            var isModified = false;

            isModified |= BaseControl.ReportNumber != Current.Number;
            isModified |= BaseControl.ReportName != Current.Name;
            isModified |= BaseControl.ReportDescription != Current.Description;
            isModified |= BaseControl.ReportRowSchema != Current.RowSchema;
            isModified |= BaseControl.ReportColumnSchema != Current.ColumnSchema;

            return isModified;
        }
        protected override void Save()
        {
            var report = Current;

            // All values are read from the control before the transaction starts, so the saved
            // data reflects the control as it was when Save was called.
            var number = BaseControl.ReportNumber;
            var name = BaseControl.ReportName;
            var description = BaseControl.ReportDescription;
            var rowSchema = BaseControl.ReportRowSchema;
            var columnSchema = BaseControl.ReportColumnSchema;

            var data = new ReportData(report, number, name, description, rowSchema, columnSchema);

            // The repeater is cloned under the edit action's name. If it runs the lambda more than
            // once, each run saves the same prepared data object.
            PluginTransactionRepeater.Clone(Resources.ActionNameEdit).Start(() =>
            {
                PluginModelFacade.Save(new IReportData[] { data });
            });
        }
    }
}
