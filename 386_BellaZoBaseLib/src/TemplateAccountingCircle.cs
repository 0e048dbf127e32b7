/*
 * Builds a template for an accounting circle: a default accounting unit, a mandatory client and
 * template rows that each point back to this template. It is created either empty for a given
 * client or from a non-empty list of unattached rows, whose shared client becomes the template's
 * client. Add is the gate for every row, and Equals and ToString read the rows back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class TemplateAccountingCircle : UserDeletableObject
    {
        readonly List<TemplateAccountingRow> _accountingRows = new List<TemplateAccountingRow>();

        public TemplateAccountingCircle(IAccountingUnit defaultAccountingUnit, IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(defaultAccountingUnit, nameof(defaultAccountingUnit));
            // Both constructors accept only a unit flagged as default.
            Condition.ArgumentIs(defaultAccountingUnit, u => u.IsDefault, nameof(defaultAccountingUnit), "");
            Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient));

            DefaulAccountingUnit = defaultAccountingUnit;
            MandatoryClient = mandatoryClient;
        }

        public TemplateAccountingCircle(IAccountingUnit defaultAccountingUnit, List<TemplateAccountingRow> rows)
        {
            Condition.ArgumentIsNotNull(defaultAccountingUnit, nameof(defaultAccountingUnit));
            Condition.ArgumentIs(defaultAccountingUnit, u => u.IsDefault, nameof(defaultAccountingUnit), "");
            Condition.ArgumentIsNotNull(rows, nameof(rows));
            Condition.ArgumentsAreNotEmpty(rows, nameof(rows), "Die Auflistung ist leer");
            Condition.ArgumentsAreNotNull(rows, nameof(rows));
            Condition.ArgumentsAre(rows, r => r.TemplateAccountingCircle == null, nameof(rows),
                "Die Auflistung darf nur Buchungszeilenvorlagen enthalten, die noch nicht auf eine Buchungskreisvorlage verweisen");
            // Rows are reduced to their distinct clients and more than one is rejected. The single
            // client left becomes the template's client, which is null if no row has a client.
            var mandatoryClients = rows.Select(row => row.MandatoryClient).Distinct().ToList();

            if (mandatoryClients.AreMultiple())
            {
                throw new ArgumentException("Die Buchungszeilenvorlagen in der Auflistung haben unterschiedliche Mandanten", nameof(rows));
            }

            DefaulAccountingUnit = defaultAccountingUnit;
            MandatoryClient = mandatoryClients.Single();

            foreach (var row in rows)
            {
                // The back-reference must be set before Add, which rejects rows that do not point
                // to this template. A row listed twice fails in Add on its second occurrence,
                // after the earlier rows were attached.
                row.TemplateAccountingCircle = this;
                Add(row);
            }
        }

        public IAccountingUnit DefaulAccountingUnit { get; private set; }

        public IMandatoryClient MandatoryClient { get; private set; }

        public IEnumerable<TemplateAccountingRow> Rows => _accountingRows.AsEnumerable();

        public void Add(TemplateAccountingRow accountingRow)
        {
            if (Contains(accountingRow))
            {
                throw new ArgumentException("Contains", nameof(accountingRow));
            }

            if (accountingRow.TemplateAccountingCircle != this)
            {
                throw new ArgumentException("Die Buchungszeilenvorlage kann der Buchungskreisvorlage nicht hinzugefügt werden, wenn sie nicht auf sie verweist.", nameof(accountingRow));
            }

            // A row without a client is accepted; a row with one must equal the template's client.
            if (accountingRow.MandatoryClient != null && !Equals(accountingRow.MandatoryClient, MandatoryClient))
            {
                throw new ArgumentException("Die Buchungszeilenvorlage hat einen anderen Mandanten als die Buchungskreisvorlage.", nameof(accountingRow));
            }

            _accountingRows.Add(accountingRow);
        }

        public bool Contains(TemplateAccountingRow accountingRow)
        {
            if (accountingRow == null)
            {
                throw new ArgumentNullException(nameof(accountingRow));
            }

            return _accountingRows.Contains(accountingRow);
        }

        public bool Equals(TemplateAccountingCircle other)
        {
            Condition.ArgumentIsNotNull(other, nameof(other));
            if (other.MandatoryClient != MandatoryClient)
            {
                return false;
            }

            // True when the row counts are equal and each of the other's rows has an Equals match
            // here; a null other throws through Condition.
            return other.Rows.Count() == _accountingRows.Count
                   && other.Rows.All(r1 => _accountingRows.Any(r2 => r2.Equals(r1)));
        }

        public override string ToString()
        {
            var builder = new StringBuilder();

            foreach (var row in Rows)
            {
                // Each row is written as its text, then its debit accounts, then its credit
                // accounts, each account ending with a semicolon and a space; there is no
                // separator between rows.
                builder.Append(row + ": ");
                ToStringAccountsByAccountingSide(row, AccountingSide.Debit, builder);
                ToStringAccountsByAccountingSide(row, AccountingSide.Credit, builder);
            }

            return builder.ToString();
        }

        static void ToStringAccountsByAccountingSide(AccountingRow row, AccountingSide accountingSide, StringBuilder builder)
        {
            foreach (var account in row.GetAccountingRowAccountsBySide(accountingSide))
            {
                builder.Append(account + "; ");
            }
        }
    }
}
