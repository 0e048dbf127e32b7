/*
 * Serializes a row schema into an XML document with a "template" root element that carries a fixed
 * version attribute. Each root row becomes a "row" element. CreateRowElement recurses so that each
 * row element contains its sorted child rows first and then its link elements, ordered by standard
 * number. Enum values are written as lower-cased member names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using System.Xml;

namespace BellaZo.Mapping.ExportRowSchema
{
    public static class RowSchemaXmlTemplateCreator
    {
        public static XmlDocument ToXml(IRowSchema rowSchema)
        {
            Condition.ArgumentIsNotNull(rowSchema, "rowSchema");

            XmlDocument xml = new XmlDocument();
            var rootElement = xml.CreateElement("template") as XmlElement;
            rootElement.SetAttribute("version", "1.102");
            xml.AppendChild(rootElement);
            // Root rows are written in the order GetAvailableRootRows returns them; only child
            // rows are sorted.
            foreach (var row in rowSchema.GetAvailableRootRows())
            {
                CreateRowElement(xml, rootElement, row);
            }

            return xml;
        }


        private static void CreateLinkElement(XmlDocument xml, XmlNode parent, ILink link)
        {
            XmlElement element = xml.CreateElement("link") as XmlElement;
            string xmlSwitch = Enum.GetName(typeof(Switch), link.Switch).ToLower();
            element.SetAttribute("switch", xmlSwitch);
            // A missing alternative row is written as an empty attribute, so the attribute is
            // always present.
            element.SetAttribute("alternativeparent", (link.AlternativeRow != null ? link.AlternativeRow.Id.ToString() : ""));
            element.SetAttribute("accounttype", link.Account.Type.Number);
            element.SetAttribute("account", link.Account.Number);
            parent.AppendChild(element);
        }


        private static void CreateRowElement(XmlDocument xml, XmlNode parent, IRow row)
        {
            XmlElement element = xml.CreateElement("row") as XmlElement;
            string accountingSide = Enum.GetName(typeof(AccountingSide), row.Side).ToLower();
            string xmlSwitch = Enum.GetName(typeof(Switch), row.Switch).ToLower();
            element.SetAttribute("id", row.Id.ToString());
            element.SetAttribute("accountingside", accountingSide);
            element.SetAttribute("switch", xmlSwitch);
            element.SetAttribute("standardnumber", row.StandardNumber);
            element.SetAttribute("standardname", row.StandardName);
            element.SetAttribute("alternativeparent", (row.AlternativeRow != null ? row.AlternativeRow.Id.ToString() : ""));
            element.SetAttribute("alternativenumber", row.AlternativeNumber);
            element.SetAttribute("alternativename", row.AlternativeName);
            element.SetAttribute("description", row.Description);
            parent.AppendChild(element);

            // The children are copied into a list and sorted with IRow's default comparison, so
            // the order of the child elements is fixed by that comparison.
            List<IRow> rows = new List<IRow>(row.GetAvailableRows());
            rows.Sort();
            foreach (var childRow in rows)
            {
                CreateRowElement(xml, element, childRow);
            }

            // OrderBy is stable and uses the default string comparer, so links with equal standard
            // numbers keep the order GetAvailableLinks returned them in.
            IEnumerable<ILink> links = row.GetAvailableLinks().OrderBy<ILink, string>(l => l.StandardNumber);
            foreach (Link link in links)
            {
                CreateLinkElement(xml, element, link);
            }
        }
    }
}
