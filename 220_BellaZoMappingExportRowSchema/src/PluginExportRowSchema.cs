/*
 * A plugin context function filed under file manipulation that converts the chosen row schema to
 * an XML template with RowSchemaXmlTemplateCreator and saves it through a dialog.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.Base.Lib;
using System.Xml;

namespace BellaZo.Mapping.ExportRowSchema
{
    public sealed class PluginExportRowSchema : TemplatePluginContextFunction<IRowSchema>
    {
        public PluginExportRowSchema()
            : base()
        {
            this.CaptionSingular = Properties.Resources.MenuCaption;
            this.CaptionPlural = Properties.Resources.MenuCaption;
            this.Category = ContextFunctionCategory.FileManipulation;
        }


        protected override void Call(IRowSchema schema)
        {
            XmlDocument xml = RowSchemaXmlTemplateCreator.ToXml(schema);
            // The suggested file name is the schema's string form plus ".xml", passed through
            // Util.ToValidFileName before being offered in the save dialog.
            string fileName = Util.ToValidFileName(schema + ".xml");
            Util.SaveXmlWithDialog(xml, fileName, Properties.Resources.MessageTextSuccessfullyExportedText, Properties.Resources.MessageSuccessfullyExportedCaption);
        }
    }
}
