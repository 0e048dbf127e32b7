/*
 * Adds a context command that opens a child form for creating a new column. It is offered on a
 * column or a column schema whenever the schema is not deleted. Prepare fills the form from the
 * context list, which has the same shape the Execute methods build. Process reads the form back,
 * builds a new Column with one ColumnData, and saves both inside a transaction started from a
 * clone of the repeater. OnDemand runs with the new column only when that transaction reports
 * success.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Mapping.CreateColumn.Properties;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Mapping.CreateColumn
{
    /// <summary>
    /// These attributes bind to the CanExecute and Execute methods by name string, so renaming any
    /// of those methods means changing these strings too.
    /// </summary>
    [ContextFunctionAttribute(
        typeof(IColumn),
        Category = ContextFunctionCategory.Report,
        CanExecute = "CanExecuteOnColumn",
        Execute = "ExecuteOnColumn")
        ]
    [ContextFunctionAttribute(
        typeof(IColumnSchema),
        Category = ContextFunctionCategory.Report,
        CanExecute = "CanExecuteOnColumnSchema",
        Execute = "ExecuteOnColumnSchema")
        ]

    public sealed class PluginCreateColumn : PluginFunctionChildForm<IPluginMappingManagement, FormCreateColumn>
    {
        public PluginCreateColumn()
        {
            Caption = Resources.MenuCaption;
            AccessPath = "report/Mapping/CreateColumn";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;

            MenuPathBase = "/create";
            MenuCaptionBase = Resources.MenuCaptionBase;
            MenuPath = "/create/6column";
            // The shortcut comes from a resource string parsed into a Keys value, so the key
            // binding can change without touching this code.
            ShortcutKeys = Resources.ShrtcutKeys.Parse<Keys>();

            HelpTopic = "309.html#c1091";
        }

        [RequirementAttribute]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        [RequirementAttribute]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        public bool CanExecuteOnColumn(IColumn column)
        {
            // A column qualifies exactly when its schema does; nothing about the column itself is
            // checked.
            return CanExecuteOnColumnSchema(column.Schema);
        }

        public bool CanExecuteOnColumnSchema(IColumnSchema columnSchema)
        {
            return !columnSchema.IsDeleted;
        }

        public void ExecuteOnColumn(IColumn column)
        {
            // The single item is wrapped in an ArrayList so both entry points pass the same kind
            // of context that Prepare later inspects.
            Call(new ArrayList() { column });
        }

        public void ExecuteOnColumnSchema(IColumnSchema columnSchema)
        {
            Call(new ArrayList() { columnSchema });
        }

        protected override void Prepare(FormCreateColumn form, ArrayList context)
        {
            // A column takes precedence over a schema, and only the first item that passes
            // Available is used, even if the context holds several.
            if (context.OfType<IColumn>().Available().Any())
            {
                var column = context.OfType<IColumn>().Available().First();

                // Every value is copied from the selected column, including its number and name,
                // so the form opens as a prefilled copy of that column.
                form.ColumnSchema = column.Schema;
                form.ColumnNumber = column.Number;
                form.ColumnName = column.Name;
                form.ColumnDescription = column.Description;

                form.ColumnType = column.Type;
                form.ColumnTransactionData = column.TransactionData;

                form.ColumnAssessment = column.Assessment;
                form.ColumnBeginValue = column.Begin;
                form.ColumnEndValue = column.End;
                form.ColumnAccount = column.Account;
                form.ColumnFormula = column.Formula;
            }
            else if (context.OfType<IColumnSchema>().Available().Any())
            {
                // With only a schema, the other fields keep whatever the form holds by default;
                // transaction data is set explicitly.
                form.ColumnSchema = context.OfType<IColumnSchema>().Available().First();

                form.ColumnTransactionData = TransactionDataEnum.RealData;
            }
            else
            {
                // For a context with no usable item, no schema is set; transaction data still
                // defaults to real data.
                form.ColumnTransactionData = TransactionDataEnum.RealData;
            }
        }

        protected override void Process(FormCreateColumn form)
        {
            IColumnSchema columnSchema = form.ColumnSchema;

            String columnNumber = form.ColumnNumber;
            String columnName = form.ColumnName;
            String columnDescription = form.ColumnDescription;

            // If no type was chosen, the default value of ColumnType is used.
            ColumnType columnType = form.ColumnType.GetValueOrDefault();
            Assessment columnAssessment = form.ColumnAssessment;
            DateTime? columnBeginValue = form.ColumnBeginValue;
            DateTime? columnEndValue = form.ColumnEndValue;
            TransactionDataEnum columnTransactionData = form.ColumnTransactionData;
            IAccount columnAccount = form.ColumnAccount;
            String columnFormula = form.ColumnFormula;

            Column column = new Column(columnSchema);
            ColumnData data = new ColumnData(
                column, 
                columnNumber, 
                columnName, 
                columnDescription, 
                columnType, 
                columnAssessment, 
                columnBeginValue, 
                columnEndValue, 
                columnTransactionData, 
                columnAccount, 
                columnFormula);
            // The data is attached to the column before saving, so Save receives both already
            // linked.
            column.Add(data);

            if (PluginTransactionRepeater.Clone(Resources.ActionNameCreate).Start(() => { Save(column, data); }))
            {
                OnDemand(column);
            }
        }

        private void Save(IColumn column, IColumnData data)
        {
            // The column is saved before its data.
            PluginModelFacade.Save(column);            
            PluginModelFacade.Save(data);
        }
    }
}
