using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using BellaZo.Base.Lib;

namespace BellaZo.Base.ExportAccountingCircleAsRpml
{
    /// <summary>
    /// Writes accounting circles as one RPML document, the format that the RPML import (384)
    /// reads: an export element in the RPML namespace holding one accounting_circle per circle
    /// (client, document type, assessment, dates, document number and text as attributes, the
    /// memo as element), its accounting_row elements (amount, accounting unit and quantity) with
    /// their accounting_row_account elements (id within the circle, side, account type and
    /// account number, text) and the split links between them. Main accounts stand first in each
    /// row, since open items are read below the main account of their side. Amounts and
    /// quantities are written in the current culture, as the import reads them.
    /// </summary>
    internal sealed class RpmlParser
    {
        private const string _NS_RPML = @"http://bellazo.de/RPML";

        public XmlDocument CreateDocument(List<AccountingCircle> accountingCircles)
        {
            var document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            var export = document.CreateElement(@"export", _NS_RPML);
            document.AppendChild(export);

            foreach (var accountingCircle in accountingCircles)
            {
                export.AppendChild(CreateCircle(document, accountingCircle));
            }

            return document;
        }

        private static XmlElement CreateCircle(XmlDocument document, AccountingCircle accountingCircle)
        {
            var circle = document.CreateElement(@"accounting_circle", _NS_RPML);
            circle.SetAttribute(@"mandatory_client", accountingCircle.MandatoryClient.Number);
            circle.SetAttribute(@"document_type", accountingCircle.DocumentType.Number);
            if (accountingCircle.Assessment != null)
            {
                circle.SetAttribute(@"assessment", accountingCircle.Assessment.Number);
            }
            circle.SetAttribute(@"accounting_date", XmlConvert.ToString(accountingCircle.AccountingDate, @"yyyy-MM-dd"));
            circle.SetAttribute(@"document_date", XmlConvert.ToString(accountingCircle.DocumentDate, @"yyyy-MM-dd"));
            circle.SetAttribute(@"document_number", accountingCircle.DocumentNumber);
            circle.SetAttribute(@"text", accountingCircle.Text);

            var memo = document.CreateElement(@"memo", _NS_RPML);
            memo.InnerText = accountingCircle.Memo ?? string.Empty;
            circle.AppendChild(memo);

            // Ids number the row accounts of the circle, so that links refer to them.
            var ids = new Dictionary<AccountingRowAccount, int>();
            foreach (var accountingRow in accountingCircle.GetAccountingRows())
            {
                var row = document.CreateElement(@"accounting_row", _NS_RPML);
                row.SetAttribute(@"amount", accountingRow.Amount.ToString(CultureInfo.CurrentCulture));
                row.SetAttribute(@"accounting_unit", accountingRow.AccountingUnit.Number);
                row.SetAttribute(@"quantity", accountingRow.Quantity.ToString(CultureInfo.CurrentCulture));

                foreach (var rowAccount in accountingRow.GetAccountingRowAccounts().OrderBy(a => a.AccountDegree == AccountDegree.Double ? 0 : 1))
                {
                    ids.Add(rowAccount, ids.Count + 1);
                    var element = document.CreateElement(@"accounting_row_account", _NS_RPML);
                    element.SetAttribute(@"id", ids[rowAccount].ToString(CultureInfo.InvariantCulture));
                    element.SetAttribute(@"side", rowAccount.Side.ToString());
                    element.SetAttribute(@"account_type", rowAccount.AccountType.Number);
                    element.SetAttribute(@"account", rowAccount.Account.Number);
                    if (!string.IsNullOrEmpty(rowAccount.Text))
                    {
                        element.SetAttribute(@"text", rowAccount.Text);
                    }
                    row.AppendChild(element);
                }

                circle.AppendChild(row);
            }

            foreach (var rowAccount in ids.Keys.Where(a => a.Split != null && ids.ContainsKey(a.Split)))
            {
                var link = document.CreateElement(@"link", _NS_RPML);
                link.SetAttribute(@"type", @"split");
                link.SetAttribute(@"accounting_1", ids[rowAccount].ToString(CultureInfo.InvariantCulture));
                link.SetAttribute(@"accounting_2", ids[rowAccount.Split].ToString(CultureInfo.InvariantCulture));
                circle.AppendChild(link);
            }

            return circle;
        }
    }
}
