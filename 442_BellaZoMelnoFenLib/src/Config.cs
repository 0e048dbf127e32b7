using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A set of named SQL statements (XML of namespace http://bellazo.de/DBConfig): each
    /// &lt;statement name&gt; holds its &lt;sql&gt; and a &lt;datatype column map&gt; per parameter, the map
    /// naming a &lt;datamapping name type length&gt;. A statement runs for several rows at once either
    /// as a batch of whole copies or, where its SQL holds a &lt;repeat delimiter&gt;, with only that part
    /// repeated; the parameters of copy i are named with the suffix i.
    /// </summary>
    public class Config
    {
        private const string _NAMESPACE = "http://bellazo.de/DBConfig";

        private const string _BATCH_DELIMITER = "; ";

        private static readonly Regex _Parameter = new Regex(@"(?<PARAMETER>[\?@]\w+)", RegexOptions.Compiled);

        private readonly Dictionary<string, DataMapping> _dataMappings = new Dictionary<string, DataMapping>();
        private readonly Dictionary<string, Statement> _statements = new Dictionary<string, Statement>();

        public Config(XmlDocument document)
        {
            Condition.ArgumentIsNotNull(document, nameof(document));

            var root = document.DocumentElement;
            if (root == null)
            {
                return;
            }

            foreach (var element in root.ChildNodes.OfType<XmlElement>().Where(e => e.NamespaceURI == _NAMESPACE))
            {
                switch (element.LocalName)
                {
                    case "datamapping":
                        var size = element.GetAttribute("length");
                        _dataMappings[element.GetAttribute("name")] = new DataMapping
                        {
                            Type = element.GetAttribute("type"),
                            Size = size.Length == 0 ? 0 : int.Parse(size)
                        };
                        break;
                    case "statement":
                        _statements[element.GetAttribute("name")] = new Statement(element);
                        break;
                }
            }
        }

        /// <summary>
        /// The parameter mappings of the statement, in parameter order.
        /// </summary>
        public DataTypeMapping[] GetDataTypeMappings(string name) =>
            GetStatement(name).DataTypes.Select(d => CreateMapping(d.Column, d.Map)).ToArray();

        /// <summary>
        /// The parameter mappings for count rows: all mappings of row 1 with the suffix 1, then
        /// row 2, and so on.
        /// </summary>
        public DataTypeMapping[] GetDataTypeMappings(string name, int count)
        {
            var statement = GetStatement(name);
            return Enumerable.Range(1, count)
                .SelectMany(i => statement.DataTypes.Select(d => CreateMapping(d.Column + i, d.Map)))
                .ToArray();
        }

        /// <summary>
        /// The number of rows the parameters make: one row has one parameter per mapping.
        /// </summary>
        public int GetRepeats(string name, params object[] parameters)
        {
            var perRow = GetStatement(name).DataTypes.Count;
            var count = parameters?.Length ?? 0;
            return perRow == 0 || count <= perRow ? 1 : count / perRow;
        }

        /// <summary>
        /// The SQL of the statement for one row, as written.
        /// </summary>
        public string GetSql(string name)
        {
            var statement = GetStatement(name);
            return statement.Before + statement.Repeat + statement.After;
        }

        /// <summary>
        /// The SQL of the statement for count rows.
        /// </summary>
        public string GetSql(string name, int count)
        {
            var statement = GetStatement(name);
            var rows = Enumerable.Range(1, count);
            if (statement.Delimiter == null)
            {
                return string.Join(_BATCH_DELIMITER, rows.Select(i => Number(statement.Before, i)));
            }
            return statement.Before + string.Join(statement.Delimiter, rows.Select(i => Number(statement.Repeat, i))) + statement.After;
        }

        /// <summary>
        /// True when the statement has no repeat part, so that several rows run as a batch of
        /// whole statements.
        /// </summary>
        public bool RepeatsAsBatch(string name) => GetStatement(name).Delimiter == null;

        public bool StatementExists(string name) => name != null && _statements.ContainsKey(name);

        private static string Number(string sql, int i) => _Parameter.Replace(sql, m => m.Groups["PARAMETER"].Value + i);

        private DataTypeMapping CreateMapping(string column, string map)
        {
            _dataMappings.TryGetValue(map, out var dataMapping);
            return new DataTypeMapping(column, map, dataMapping?.Type, dataMapping?.Size ?? 0);
        }

        private Statement GetStatement(string name)
        {
            Condition.ArgumentIsNotNull(name, nameof(name));
            Condition.ArgumentIs(name, StatementExists, nameof(name), "Die Anweisung " + name + " ist nicht konfiguriert.");
            return _statements[name];
        }

        /// <summary>
        /// One parameter of a statement: its column, the name of its mapping and the mapping's
        /// database type and size.
        /// </summary>
        public sealed class DataTypeMapping
        {
            public DataTypeMapping(string column, string mapping, string type, int size)
            {
                Column = column;
                Mapping = mapping;
                Type = type;
                Size = size;
            }

            public string Column { get; }

            public string Mapping { get; }

            public int Size { get; }

            public string Type { get; }
        }

        private sealed class DataMapping
        {
            public int Size;
            public string Type;
        }

        private sealed class Statement
        {
            public Statement(XmlElement element)
            {
                var sql = element.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == "sql");
                var before = string.Empty;
                var after = string.Empty;
                var repeat = string.Empty;
                if (sql != null)
                {
                    foreach (XmlNode node in sql.ChildNodes)
                    {
                        if (node is XmlElement part && part.LocalName == "repeat")
                        {
                            Delimiter = part.GetAttribute("delimiter");
                            repeat = part.InnerText;
                        }
                        else if (node.NodeType == XmlNodeType.Comment)
                        {
                            continue;
                        }
                        else if (Delimiter == null)
                        {
                            before += node.InnerText;
                        }
                        else
                        {
                            after += node.InnerText;
                        }
                    }
                }
                Before = before;
                Repeat = repeat;
                After = after;
                DataTypes = element.ChildNodes.OfType<XmlElement>()
                    .Where(e => e.LocalName == "datatype")
                    .Select(e => (Column: e.GetAttribute("column"), Map: e.GetAttribute("map")))
                    .ToList();
            }

            public string After { get; }

            public string Before { get; }

            public List<(string Column, string Map)> DataTypes { get; }

            /// <summary>
            /// The delimiter of the repeat part; null without one.
            /// </summary>
            public string Delimiter { get; }

            public string Repeat { get; }
        }
    }
}
