using System.Collections;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Mapping.CreateRowSchema.Properties;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.CreateRowSchema
{
    /// <summary>
    /// Menu command that creates a row schema from its number, name and description and shows it
    /// in the report management window.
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

            // The schema and its first version are saved in one retried transaction; the new
            // schema is shown only when that succeeds.
            if (PluginTransactionRepeater.Clone(Resources.ActionNameCreateRowSchema).Start(() => Save(schema, data)))
            {
                OnDemand(schema);
            }
        }

        private void Save(IRowSchema schema, IRowSchemaData data)
        {
            PluginModelFacade.Save(schema);
            PluginModelFacade.Save(data);
        }
    }
}
