/*
 * Turns an XML column template into in-memory columns for one column schema. Parse checks the root
 * element and its version. CreateColumn then reads each column element's attributes through the
 * Get helpers, looks up accounting unit and assessment numbers in the lists given to the
 * constructor, and builds one Column holding one ColumnData. The results collect in _columns,
 * which GetColumns and GetColumnDatas read, so those return nothing until Parse has run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Mapping.Lib;

namespace BellaZo.Mapping.CreateColumnSchema
{
    public sealed partial class ColumnSchemaXmlTemplateParser : TemplateParser
    {
        private readonly IColumnSchema _columnSchema;
        /// <summary>
        /// These lookup lists are copied from the constructor arguments, and GetAccountingUnit and
        /// GetAssessment search only them.
        /// </summary>
        private readonly List<IAccountingUnit> _accountingUnits = new List<IAccountingUnit>();
        private readonly List<Assessment> _assessments = new List<Assessment>();
        private readonly List<IColumn> _columns = new List<IColumn>();

        public ColumnSchemaXmlTemplateParser(
            IColumnSchema columnSchema,
            IMandatoryClient mandatoryClient,
            IEnumerable<IAccountingUnit> accountingUnits,
            IEnumerable<Assessment> assessments
        )
            : base(mandatoryClient)
        {
            // Only the schema is checked here; the two sequences go straight to AddRange, which
            // throws ArgumentNullException for null.
            Condition.ArgumentIsNotNull(columnSchema, nameof(columnSchema));
            _columnSchema = columnSchema;
            _accountingUnits.AddRange(accountingUnits);
            _assessments.AddRange(assessments);
        }

        public IEnumerable<IColumnData> GetColumnDatas()
        {
            // Single holds because CreateColumn adds exactly one ColumnData to each column before
            // storing it; a column with zero or several entries would throw here.
            return GetColumns().Select(c => c.Data.Single());
        }

        public IEnumerable<IColumn> GetColumns()
        {
            return _columns.AsEnumerable();
        }

        private void CreateColumn(XElement element)
        {
            var column = new Column(_columnSchema);
            var number = GetNumber(element);
            var name = GetName(element);
            var description = GetDescription(element);
            var columnType = GetColumnType(element);
            var accountingUnit = GetAccountingUnit(element);
            var assessment = GetAssessment(element);
            var begin = GetBegin(element);
            var end = GetEnd(element);
            var transactionDataEnum = GetTransactionDataEnum(element);
            var account = GetAccount(element);
            var formula = GetAttribute(element, "formula");
            // The column joins _columns only after its data is built, so a failing element never
            // leaves a half-made column. The exception is traced and rethrown, which ends the
            // parse, while columns from earlier elements stay in the list.
            try
            {
                var data = new ColumnData(column, number, name, description, columnType, assessment, begin, end, transactionDataEnum, account, formula);
                column.Add(data);
                _columns.Add(column);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
                throw;
            }
        }

        private void CreateColumns(IEnumerable<XElement> elements)
        {
            foreach (var element in elements)
            {
                CreateColumn(element);
            }
        }

        private IAccountingUnit GetAccountingUnit(XElement element)
        {
            return _accountingUnits.ByNumber(GetAttribute(element, "accountingUnit"));
        }

        private Assessment GetAssessment(XElement element)
        {
            return _assessments.ByNumber(GetAttribute(element, "assessment"));
        }

        private static DateTime? GetBegin(XElement element)
        {
            return GetDateTime(GetAttribute(element, "begin"));
        }

        private static ColumnType GetColumnType(XElement element)
        {
            return GetAttribute(element, "columnType").Parse<ColumnType>();
        }

        /// <summary>
        /// A missing or empty attribute gives null, meaning no date. Any other text goes to
        /// DateTime.Parse, which reads it with the current culture and throws FormatException if it
        /// is not a date.
        /// </summary>
        private static DateTime? GetDateTime(string endAttr)
        {
            if (!String.IsNullOrEmpty(endAttr))
            {
                return DateTime.Parse(endAttr);
            }
            return null;
        }

        private static DateTime? GetEnd(XElement element)
        {
            return GetDateTime(GetAttribute(element, "end"));
        }

        private static TransactionDataEnum GetTransactionDataEnum(XElement element)
        {
            var strNumber = GetAttribute(element, "transactionData");
            return strNumber.Parse<TransactionDataEnum>();
        }

        public override void Parse(XDocument template)
        {
            var templateElement = template.Element("template");
            // Only a root named template whose version attribute is exactly "1.102" is accepted.
            // Any other root or version throws FormatException, and PluginCreateColumnSchema
            // catches it and shows an error message.
            if (templateElement != null && GetAttribute(templateElement, "version") == "1.102")
            {
                CreateColumns(templateElement.Elements("column"));
                return;
            }
            throw new FormatException();
        }
    }
}
