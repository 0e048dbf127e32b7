using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.CreateRowSchema
{
    /// <summary>
    /// Builds the rows and links of a new row schema from a template as the export (220) writes
    /// it: nested &lt;row&gt; elements (side, switch, numbers, names and the alternative row as the
    /// id of another row of the template), each followed by its &lt;link&gt; elements, which name
    /// an account of the parser's client by account type and number; a link to an account the
    /// client lacks is left out.
    /// </summary>
    public sealed class RowSchemaXmlTemplateParser : TemplateParser
    {
        private readonly IRowSchema _rowSchema;
        private readonly Dictionary<string, IRow> _rows = new Dictionary<string, IRow>();
        private readonly List<IRowData> _rowDatas = new List<IRowData>();
        private readonly List<ILinkData> _linkDatas = new List<ILinkData>();

        public RowSchemaXmlTemplateParser(IRowSchema rowSchema, IMandatoryClient mandatoryClient)
            : base(mandatoryClient)
        {
            Condition.ArgumentIsNotNull(rowSchema, nameof(rowSchema));
            _rowSchema = rowSchema;
        }

        /// <summary>
        /// The data of the rows, parents before their subrows.
        /// </summary>
        public IEnumerable<IRowData> GetRowDatas() => _rowDatas.AsEnumerable();

        public IEnumerable<ILinkData> GetLinkDatas() => _linkDatas.AsEnumerable();

        public override void Parse(XDocument template)
        {
            var templateElement = template.Element("template");
            if (templateElement == null || GetAttribute(templateElement, "version") != "1.102")
            {
                throw new FormatException();
            }
            // Every row exists before any data is built, since an alternative row may come later
            // in the file.
            var elements = templateElement.Descendants("row").ToList();
            foreach (var element in elements)
            {
                _rows.Add(GetAttribute(element, "id"), new Row(_rowSchema, GetEnum<AccountingSide>(element, "accountingside")));
            }
            foreach (var element in elements)
            {
                CreateRowData(element);
            }
        }

        private void CreateRowData(XElement element)
        {
            var row = _rows[GetAttribute(element, "id")];
            var parent = element.Parent.Name == "row" ? _rows[GetAttribute(element.Parent, "id")] : null;
            var data = new RowData(row, parent, GetAttribute(element, "standardnumber"), GetAttribute(element, "standardname"),
                GetAttribute(element, "description"), GetEnum<Switch>(element, "switch"), GetAlternativeRow(element),
                GetAttribute(element, "alternativenumber"), GetAttribute(element, "alternativename"));
            row.Add(data);
            _rowDatas.Add(data);

            foreach (var linkElement in element.Elements("link"))
            {
                var type = ((IMandatoryClient)Target).GetAvailableAccountTypeByNumber(GetAttribute(linkElement, "accounttype"));
                var account = type?.GetAvailableAccountByNumber(GetAttribute(linkElement, "account"));
                if (account != null)
                {
                    var link = new Link(row, account);
                    var linkData = new LinkData(link, GetEnum<Switch>(linkElement, "switch"), GetAlternativeRow(linkElement));
                    link.Add(linkData);
                    _linkDatas.Add(linkData);
                }
            }
        }

        private IRow GetAlternativeRow(XElement element) =>
            _rows.TryGetValue(GetAttribute(element, "alternativeparent"), out var row) ? row : null;

        private static string GetAttribute(XElement element, string name) => (string)element.Attribute(name) ?? string.Empty;

        /// <summary>
        /// The export writes the enum names in lower case.
        /// </summary>
        private static T GetEnum<T>(XElement element, string name) => (T)Enum.Parse(typeof(T), GetAttribute(element, name), true);
    }
}
