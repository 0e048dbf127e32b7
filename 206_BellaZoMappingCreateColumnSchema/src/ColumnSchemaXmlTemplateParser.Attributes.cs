using System.Xml.Linq;
using BellaZo.Base.Lib;

namespace BellaZo.Mapping.CreateColumnSchema
{
    /// <summary>
    /// The attributes of a template element as the parser reads them: texts (empty when missing)
    /// and the account that the attributes "type" and "account" name in the parser's client, as
    /// the export (219) writes them.
    /// </summary>
    public sealed partial class ColumnSchemaXmlTemplateParser
    {
        private static string GetAttribute(XElement element, string name) => (string)element.Attribute(name) ?? string.Empty;

        private static string GetDescription(XElement element) => GetAttribute(element, "description");

        private static string GetName(XElement element) => GetAttribute(element, "name");

        private static string GetNumber(XElement element) => GetAttribute(element, "number");

        /// <summary>
        /// Null when the element names no account; an account the client lacks is null as well.
        /// </summary>
        private IAccount GetAccount(XElement element)
        {
            var number = GetAttribute(element, "account");
            if (number.Length == 0)
            {
                return null;
            }
            var type = ((IMandatoryClient)Target).GetAvailableAccountTypeByNumber(GetAttribute(element, "type"));
            return type?.GetAvailableAccountByNumber(number);
        }
    }
}
