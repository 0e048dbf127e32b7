/*
 * Plugin command that creates a new column schema from a form and an optional XML template, then
 * stores it. Prepare fills the form's title and status texts. Process builds the schema with its
 * data record, asks GetParser for columns when the template file exists, and runs Save inside a
 * cloned transaction repeater with a progress dialog. Save writes the schema, its data, the
 * columns and the column data in that order, and OnDemand receives the schema only when the
 * repeater reports success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Mapping.CreateColumnSchema.Properties;
using BellaZo.Mapping.Lib;

namespace BellaZo.Mapping.CreateColumnSchema
{
    public sealed class PluginCreateColumnSchema : PluginFunctionChildForm<IPluginMappingManagement, FormCreateSchema<IColumnSchema>>
    {
        /// <summary>
        /// Sets the menu entry, access path, shortcut and help topic for this command; the shortcut
        /// text from resources is parsed into a Keys value.
        /// </summary>
        public PluginCreateColumnSchema()
        {
            Caption = Mapping.CreateColumnSchema.Properties.Resources.MenuCaption;
            AccessPath = "report/Mapping/CreateColumnSchema";
            AccessCaption = Mapping.CreateColumnSchema.Properties.Resources.AccessCaption;
            AccessDescription = Mapping.CreateColumnSchema.Properties.Resources.AccessDescription;
            MenuPathBase = "/create";
            MenuCaptionBase = Mapping.CreateColumnSchema.Properties.Resources.MenuCaptionBase;
            MenuPath = "/create/5column_schema";
            ShortcutKeys = Mapping.CreateColumnSchema.Properties.Resources.ShortcutKeys.Parse<Keys>();
            HelpTopic = "308.html#c1087";
        }

        /// <summary>
        /// Both Requirement properties are used in Process and Save without null checks, so they
        /// must be set before Process runs.
        /// </summary>
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        [Requirement]
        public IPluginPackageExecution PluginPackageExecution { get; set; }

        protected override void Prepare(FormCreateSchema<IColumnSchema> form, ArrayList context)
        {
            form.Text = Mapping.CreateColumnSchema.Properties.Resources.FormText;
            form.StatusEnterName = Mapping.CreateColumnSchema.Properties.Resources.StatusEnterName;
            form.StatusEnterNumber = Mapping.CreateColumnSchema.Properties.Resources.StatusEnterNumber;
            form.StatusNumberCollision = Mapping.CreateColumnSchema.Properties.Resources.StatusNumberCollision;
            form.StatusReady = Mapping.CreateColumnSchema.Properties.Resources.StatusReady;
            form.StatusTemplateNotExists = Mapping.CreateColumnSchema.Properties.Resources.StatusTemplateNotExists;
        }

        protected override void Process(FormCreateSchema<IColumnSchema> form)
        {
            var schema = new ColumnSchema();
            var schemaData = new ColumnSchemaData(schema, form.SchemaNumber, form.SchemaName, form.SchemaDescription);
            schema.Add(schemaData);
            var columns = new List<IColumn>();
            var columnDatas = new List<IColumnData>();
            // Any exception while loading or parsing the template, including malformed XML or a
            // wrong template version, shows one error box and returns before anything is saved.
            try
            {
                var parser = GetParser(schema, form.SchemaClient, form.SchemaTemplate);
                // A null parser means the template file was not found; the schema is then still
                // saved, but with no columns.
                if (parser != null)
                {
                    columns.AddRange(parser.GetColumns());
                    columnDatas.AddRange(parser.GetColumnDatas());
                }
            }
            catch (Exception)
            {
                MessageBox.Show(
                    Mapping.CreateColumnSchema.Properties.Resources.MessageFormatExceptionText,
                    Mapping.CreateColumnSchema.Properties.Resources.MessageFormatExceptionCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }
            var repeater = PluginTransactionRepeater.Clone(Mapping.CreateColumnSchema.Properties.Resources.ActionNameCreateColumnSchema);
            repeater.UnlimitedTime = true;
            // Two steps cover the schema and its schema data, plus one step per column and one per
            // column data. With three template columns that is 2 + 3 + 3 = 8.
            repeater.ProgressMax = 2 + columns.Count + columnDatas.Count;
            // Save runs inside the repeater, and OnDemand is called with the new schema only when
            // it reports success.
            if (repeater.StartWithProgressDialog(() => Save(repeater, schema, schemaData, columns, columnDatas)))
            {
                OnDemand(schema);
            }
        }

        private ColumnSchemaXmlTemplateParser GetParser(IColumnSchema schema, IMandatoryClient mandatoryClient, string path)
        {
            ColumnSchemaXmlTemplateParser parser = null;
            // The accounting units and assessments are loaded only when the template file exists;
            // they are the lists the parser searches for the numbers named in the template.
            if (File.Exists(path))
            {
                var template = System.Xml.Linq.XDocument.Load(path);
                var accountingUnits = PluginModelFacade.GetAvailable<IAccountingUnit>();
                var assessments = PluginModelFacade.GetAvailable<Assessment>();
                parser = new ColumnSchemaXmlTemplateParser(schema, mandatoryClient, accountingUnits, assessments);
                parser.Parse(template);
            }
            return parser;
        }

        private void Save(
            IPluginTransactionRepeater repeater,
            IColumnSchema schema,
            IColumnSchemaData schemaData,
            IEnumerable<IColumn> columns,
            IEnumerable<IColumnData> columnDatas
        )
        {
            PluginModelFacade.Save(schema);
            PluginModelFacade.Save(schemaData);
            // Advances progress by 2, matching the two fixed steps counted in ProgressMax.
            repeater.ReportProgress(2, Mapping.CreateColumnSchema.Properties.Resources.ProgressSavedColumnSchema);

            // Columns are written before their column data, with 1000 passed as the package size.
            // OfType and ToArray turn each package into a typed array for the save call.
            PluginPackageExecution.ExecuteInPackages(columns, 1000, obj =>
            {
                PluginModelFacade.Save(obj.OfType<IColumn>().ToArray());
            }, repeater, Mapping.CreateColumnSchema.Properties.Resources.ProgressSavedColumns);

            PluginPackageExecution.ExecuteInPackages(columnDatas, 1000, obj =>
            {
                PluginModelFacade.Save(obj.OfType<IColumnData>().ToArray());
            }, repeater, Mapping.CreateColumnSchema.Properties.Resources.ProgressSavedColumnDatas);
        }
    }
}
