using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Mapping.CreateRowSchema.Properties;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.CreateRowSchema
{
    /// <summary>
    /// Menu command that creates a row schema from its number, name and description, with the rows
    /// and links of the chosen template or a top row for each accounting side, and shows it in the
    /// report management window.
    /// </summary>
    public sealed class PluginCreateRowSchema : PluginFunctionChildForm<IPluginMappingManagement, FormCreateSchema<IRowSchema>>
    {
        public PluginCreateRowSchema()
        {
            Caption = Resources.MenuCaption;
            AccessPath = "report/Mapping/CreateRowSchema";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            MenuPathBase = "/create";
            MenuCaptionBase = Resources.MenuCaptionBase;
            MenuPath = "/create/2row_schema";
            ShortcutKeys = Resources.ShortcutKeys.Parse<Keys>();
        }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void Prepare(FormCreateSchema<IRowSchema> form, ArrayList context)
        {
            form.Text = Resources.FormText;
            form.StatusEnterName = Resources.StatusEnterName;
            form.StatusEnterNumber = Resources.StatusEnterNumber;
            form.StatusNumberCollision = Resources.StatusNumberCollision;
            form.StatusReady = Resources.StatusReady;
            form.StatusTemplateNotExists = Resources.StatusTemplateNotExists;
        }

        protected override void Process(FormCreateSchema<IRowSchema> form)
        {
            var schema = new RowSchema();
            var data = new RowSchemaData(schema, form.SchemaNumber, form.SchemaName, form.SchemaDescription);
            schema.Add(data);
            // The rows come from the template, else the schema gets a top row for each accounting
            // side: rows are created below a parent row and take its side.
            List<IRowData> rowDatas;
            var linkDatas = new List<ILinkData>();
            try
            {
                if (File.Exists(form.SchemaTemplate))
                {
                    var parser = new RowSchemaXmlTemplateParser(schema, form.SchemaClient);
                    parser.Parse(XDocument.Load(form.SchemaTemplate));
                    rowDatas = parser.GetRowDatas().ToList();
                    linkDatas.AddRange(parser.GetLinkDatas());
                }
                else
                {
                    rowDatas = new[] { AccountingSide.Debit, AccountingSide.Credit }.Select((side, i) => CreateRootRow(schema, side, (i + 1).ToString())).ToList();
                }
            }
            catch (Exception)
            {
                MessageBox.Show(Resources.MessageFormatExceptionText, Resources.MessageFormatExceptionCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The schema, its rows and links and their first versions are saved in one retried
            // transaction; the new schema is shown only when that succeeds.
            if (PluginTransactionRepeater.Clone(Resources.ActionNameCreateRowSchema).Start(() => Save(schema, data, rowDatas, linkDatas)))
            {
                OnDemand(schema);
            }
        }

        private static IRowData CreateRootRow(IRowSchema schema, AccountingSide side, string number)
        {
            var row = new Row(schema, side);
            var data = new RowData(row, null, number, side.ToDisplayName(), string.Empty, Switch.Never, null, null, null);
            row.Add(data);
            return data;
        }

        /// <summary>
        /// Each object is saved before the objects that refer to it.
        /// </summary>
        private void Save(IRowSchema schema, IRowSchemaData data, List<IRowData> rowDatas, List<ILinkData> linkDatas)
        {
            PluginModelFacade.Save(schema);
            PluginModelFacade.Save(data);
            PluginModelFacade.Save(rowDatas.Select(d => d.Row).ToArray());
            PluginModelFacade.Save(rowDatas.ToArray());
            PluginModelFacade.Save(linkDatas.Select(d => d.Link).ToArray());
            PluginModelFacade.Save(linkDatas.ToArray());
        }
    }
}
