/*
 * Adds a Tools context-menu entry for column schemas that uses the same resource caption for
 * singular and plural. When called, it converts the chosen schema to XML and passes it to a save
 * dialog with a suggested file name and a success message.
 */
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.ExportColumnSchema
{
    public sealed class PluginExportColumnSchema : TemplatePluginContextFunction<IColumnSchema>
    {
        public PluginExportColumnSchema()
        {
            this.CaptionSingular = Properties.Resources.MenuCaption;
            this.CaptionPlural = Properties.Resources.MenuCaption;
            this.Category = ContextFunctionCategory.Tools;
        }

        protected override void Call(IColumnSchema schema)
        {
            var xml = ColumnSchemaXmlTemplateCreator.ToXml(schema);
            // The suggested name is the schema's ToString text plus ".xml", passed through
            // ToValidFileName.
            var fileName = Util.ToValidFileName(schema?.ToString() + ".xml");

            Util.SaveXmlWithDialog(xml, fileName, Properties.Resources.MessageTextSuccessfullyExportedText, Properties.Resources.MessageSuccessfullyExportedCaption);
        }
    }
}
