/*
 * Builds an XML document with a single "template" root carrying a fixed version attribute, and
 * adds one "column" child per column the schema reports as available, in the order they are
 * returned. Each column element always carries number, name, description, columnType,
 * transactionData and formula attributes. The account and type, assessment, begin and end
 * attributes appear only when those values are set.
 */
using BellaZo.Mapping.Lib;
using System.Xml;

namespace BellaZo.Mapping.ExportColumnSchema
{
    public static class ColumnSchemaXmlTemplateCreator
    {
        public static XmlDocument ToXml(IColumnSchema columnSchema)
        {
            var xml = new XmlDocument();
            var templateXml = xml.CreateElement("template");
            templateXml.SetAttribute("version", "1.102");
            xml.AppendChild(templateXml);

            foreach (var column in columnSchema.GetAvailableColumns())
            {
                var columnXml = xml.CreateElement("column");

                // Enum.GetName writes the enum member's name into the XML instead of its numeric
                // value.
                var typename = System.Enum.GetName(typeof(ColumnType), column.Type);

                columnXml.SetAttribute("number", column.Number);
                columnXml.SetAttribute("name", column.Name);
                columnXml.SetAttribute("description", column.Description);
                columnXml.SetAttribute("columnType", typename);

                if (column.Account != null)
                {
                    // "type" holds the number of the account's type, which is separate from the
                    // "columnType" attribute written above.
                    columnXml.SetAttribute("type", column.Account.Type.Number);
                    columnXml.SetAttribute("account", column.Account.Number);
                }

                if (column.Assessment != null)
                {
                    columnXml.SetAttribute("assessment", column.Assessment.Number);
                }

                columnXml.SetAttribute("transactionData", column.TransactionData.ToString());

                if (column.Begin.HasValue)
                {
                    // ToShortDateString uses the current culture, so the date text depends on the
                    // machine's regional settings.
                    columnXml.SetAttribute("begin", column.Begin.Value.ToShortDateString());
                }

                if (column.End.HasValue)
                {
                    columnXml.SetAttribute("end", column.End.Value.ToShortDateString());
                }

                columnXml.SetAttribute("formula", column.Formula);

                templateXml.AppendChild(columnXml);
            }

            return xml;
        }
    }
}
