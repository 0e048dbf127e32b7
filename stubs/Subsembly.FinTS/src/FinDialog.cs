// Part of the Subsembly.FinTS stand-in written for this project (not the real library): the
// "dialog" with the bank. A real FinTS dialog talks to the bank's server; this one finds the
// stand-in bank of the contact's bank code in FinStandInBank's store file, in-process and without
// any network, and answers from what that bank holds: synchronisation, orders (kept by the bank),
// the statement download (as MT940 text, the form FinTS delivers statements in) and the
// verification of payee. Disposing the dialog saves what the bank kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Subsembly.Sepa;
using Subsembly.Sepa.VerificationOfPayee;

namespace Subsembly.FinTS
{
    public sealed class FinDialog : IDisposable
    {
        private readonly List<FinStandInBank> _banks;
        private bool _changed;

        private FinDialog(FinContact contact, List<FinStandInBank> banks, FinStandInBank bank)
        {
            Contact = contact;
            _banks = banks;
            Bank = bank;
        }

        public FinContact Contact { get; }

        public FinStandInBank Bank { get; }

        /// <summary>
        /// Connects to the stand-in bank of the contact's bank code.
        /// </summary>
        /// <exception cref="InvalidOperationException">No stand-in bank has the bank code.</exception>
        public static FinDialog Open(FinContact contact)
        {
            if (contact == null)
                throw new ArgumentNullException(nameof(contact));

            var banks = FinStandInBank.LoadAll();
            var bank = banks.FirstOrDefault(b => b.BankCode == contact.BankCode);
            if (bank == null)
                throw new InvalidOperationException($"Keine Bank mit der Bankleitzahl {contact.BankCode} erreichbar (Stand-in-Banken in {FinStandInBank.StoreFile}).");

            return new FinDialog(contact, banks, bank);
        }

        /// <summary>
        /// Fetches the bank's name, the accounts the contact's user id reaches and the order
        /// parameters into the contact. A user id without accounts fails and leaves the contact not
        /// synchronised.
        /// </summary>
        public void Synchronise()
        {
            var accounts = UserAccounts().Select(a => Copy(a.Account)).ToList();
            if (!accounts.Any())
            {
                Contact.IsSynchronised = false;
                throw new InvalidOperationException($"Die Benutzerkennung \"{Contact.UserId}\" ist der Bank {Bank.BankName} nicht bekannt.");
            }

            Contact.SetBankData(Bank.BankName, accounts, Bank.Params);
            Contact.IsSynchronised = true;
        }

        /// <summary>
        /// The verification of payee for a credit-transfer order: one result per transfer, from the
        /// holder names the stand-in banks hold. Null for direct debits, which are not verified.
        /// </summary>
        public VopResult VerifyPayee(FinOrder order)
        {
            if (!order.Document.MessageInfo.IsCreditTransfer)
                return null;

            return new VopResult(order.Document.Transactions.Select(t => Verify(t)).ToList());
        }

        /// <summary>
        /// Sends the order: the bank accepts and keeps it when the account is one the contact
        /// reaches, the bank offers the order and its date meets the lead time.
        /// </summary>
        public void Send(FinOrder order)
        {
            var error = CheckOrder(order);
            order.Executed = true;
            order.Success = error == null;
            if (error != null)
            {
                order.BankMessage = error;
                return;
            }

            Bank.Orders.Add(new FinStandInOrder(DateTime.Now, Contact.UserId, order.OrderType, order.Account.IBAN, order.Document.ToXmlString()));
            order.BankMessage = "Auftrag angenommen.";
            _changed = true;
        }

        /// <summary>
        /// The account's statement from the given day on, as MT940 text: opening balance, one
        /// statement line per booked entry, closing balance.
        /// </summary>
        public string DownloadStatement(FinAcct account, DateTime fromDate)
        {
            var held = UserAccounts().FirstOrDefault(a => a.Account.IsSameAccount(account));
            if (held == null)
                throw new InvalidOperationException($"Das Konto {account} ist über den Zugang {Contact} nicht erreichbar.");

            var from = fromDate.Date;
            var balance = held.OpeningBalance + held.Entries.Where(e => e.BookingDate < from).Sum(e => e.Amount);
            var entries = held.Entries.Where(e => e.BookingDate >= from).OrderBy(e => e.BookingDate).ToList();
            var currency = held.Account.Currency ?? "EUR";
            var mt940 = new StringBuilder();

            mt940.Append(":20:STARTUMSE\r\n");
            mt940.Append(":25:").Append(BankCodeOf(held.Account)).Append('/').Append(held.Account.AcctNo).Append("\r\n");
            mt940.Append(":28C:00001/001\r\n");
            mt940.Append(":60F:").Append(Balance(balance, from.AddDays(-1), currency)).Append("\r\n");
            foreach (var entry in entries)
            {
                var direct = !string.IsNullOrEmpty(entry.MandateId);
                var reference = string.IsNullOrEmpty(entry.EndToEndId) ? "NONREF" : entry.EndToEndId;
                mt940.Append(":61:").Append(entry.ValueDate.ToString("yyMMdd", CultureInfo.InvariantCulture))
                     .Append(entry.BookingDate.ToString("MMdd", CultureInfo.InvariantCulture))
                     .Append(entry.Amount < 0m ? "D" : "C")
                     .Append(Amount(Math.Abs(entry.Amount)))
                     .Append(direct ? "NDDT" : "NTRF")
                     .Append(reference.Length > 16 ? reference.Substring(0, 16) : reference).Append("\r\n");
                mt940.Append(Details(entry));
                balance += entry.Amount;
            }

            mt940.Append(":62F:").Append(Balance(balance, entries.Any() ? entries.Last().BookingDate : DateTime.Today, currency)).Append("\r\n");
            mt940.Append("-\r\n");
            return mt940.ToString();
        }

        public void Dispose()
        {
            if (_changed)
                FinStandInBank.SaveAll(_banks);
            _changed = false;
        }

        private IEnumerable<FinStandInAccount> UserAccounts() => Bank.Accounts.Where(a => a.UserId == Contact.UserId);

        private string CheckOrder(FinOrder order)
        {
            if (!UserAccounts().Any(a => a.Account.IsSameAccount(order.Account)))
                return $"Das Konto {order.Account} ist über den Zugang {Contact} nicht erreichbar.";

            var param = Bank.Params.FirstOrDefault(p => p.OrderType == order.OrderType);
            if (param == null)
                return $"Die Bank bietet den Auftrag {order.OrderType} nicht an.";

            var earliest = DateTime.Today.AddDays(param.MinLeadTime);
            var tooEarly = order.Document.PaymentInfos.FirstOrDefault(p => p.RequestedDate < earliest && order.OrderType != "HKCCS");
            if (tooEarly != null)
                return $"Der Termin {tooEarly.RequestedDate:d} liegt vor dem frühesten möglichen Termin {earliest:d}.";

            return null;
        }

        private VopTransactionResult Verify(SepaTransaction transaction)
        {
            var iban = new SepaIBAN(transaction.RemoteIBAN);
            var holder = _banks.Select(b => b.GetHolderName(iban.IBAN)).FirstOrDefault(n => n != null);
            if (holder == null)
                return new VopTransactionResult(VopStatusCode.NotApplicable, transaction.Amount, iban, transaction.RemoteName, null, "Die Bank des Zahlungsempfängers konnte den Namen nicht prüfen.");

            var given = NameWords(transaction.RemoteName);
            var held = NameWords(holder);
            if (string.Join(" ", given) == string.Join(" ", held))
                return new VopTransactionResult(VopStatusCode.Match, transaction.Amount, iban, transaction.RemoteName, null, "Der Name stimmt mit dem Kontoinhaber überein.");

            // Nearly the same: the same words in another order, or at most two letters apart.
            if (string.Join(" ", given.OrderBy(w => w, StringComparer.Ordinal)) == string.Join(" ", held.OrderBy(w => w, StringComparer.Ordinal))
                || Distance(string.Join(" ", given), string.Join(" ", held)) <= 2)
                return new VopTransactionResult(VopStatusCode.CloseMatch, transaction.Amount, iban, transaction.RemoteName, holder, "Der Name stimmt nahezu mit dem Kontoinhaber überein.");

            return new VopTransactionResult(VopStatusCode.NoMatch, transaction.Amount, iban, transaction.RemoteName, null, "Der Name stimmt nicht mit dem Kontoinhaber überein.");
        }

        /// <summary>
        /// The words of a name for comparing: upper case, umlauts written out, accents and
        /// punctuation dropped.
        /// </summary>
        private static List<string> NameWords(string name)
        {
            var text = new StringBuilder();
            foreach (var c in (name ?? string.Empty).ToUpperInvariant())
            {
                if (c == 'Ä') text.Append("AE");
                else if (c == 'Ö') text.Append("OE");
                else if (c == 'Ü') text.Append("UE");
                else if (c == 'ß') text.Append("SS");
                else
                {
                    var plain = c.ToString().Normalize(NormalizationForm.FormD)[0];
                    text.Append(char.IsLetterOrDigit(plain) ? plain : ' ');
                }
            }

            return text.ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        private static int Distance(string a, string b)
        {
            var row = Enumerable.Range(0, b.Length + 1).ToArray();
            for (var i = 1; i <= a.Length; i++)
            {
                var previous = row[0];
                row[0] = i;
                for (var j = 1; j <= b.Length; j++)
                {
                    var current = row[j];
                    row[j] = Math.Min(Math.Min(row[j] + 1, row[j - 1] + 1), previous + (a[i - 1] == b[j - 1] ? 0 : 1));
                    previous = current;
                }
            }

            return row[b.Length];
        }

        private static FinAcct Copy(FinAcct account) => FinAcct.FromXml(account.ToXml());

        private string BankCodeOf(FinAcct account) => account.BankCode ?? Bank.BankCode;

        private static string Amount(decimal amount) => amount.ToString("0.00", CultureInfo.InvariantCulture).Replace('.', ',');

        private static string Balance(decimal balance, DateTime date, string currency)
        {
            return (balance < 0m ? "D" : "C") + date.ToString("yyMMdd", CultureInfo.InvariantCulture) + currency + Amount(Math.Abs(balance));
        }

        /// <summary>
        /// The :86: field in the German structured layout: code, booking text, purpose in lines of
        /// 27 characters (each SEPA keyword on a new line), the other party's BIC, IBAN and name;
        /// written in lines of at most 65 characters.
        /// </summary>
        private static string Details(FinStandInEntry entry)
        {
            var code = entry.TransactionCode ?? (entry.Amount < 0m ? "116" : "166");
            var text = new StringBuilder(code);
            text.Append("?00").Append(entry.BookingText ?? (entry.Amount < 0m ? "SEPA-UEBERWEISUNG" : "SEPA-GUTSCHRIFT"));

            var purpose = new List<string>();
            foreach (var part in new[] { Keyword("EREF+", entry.EndToEndId), Keyword("MREF+", entry.MandateId), Keyword("CRED+", entry.CreditorId), Keyword("SVWZ+", entry.Purpose) })
            {
                for (var i = 0; i < part.Length; i += 27)
                    purpose.Add(part.Substring(i, Math.Min(27, part.Length - i)));
            }

            var purposeCodes = new[] { 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 60, 61, 62, 63 };
            for (var i = 0; i < purpose.Count && i < purposeCodes.Length; i++)
                text.Append('?').Append(purposeCodes[i]).Append(purpose[i]);

            if (!string.IsNullOrEmpty(entry.RemoteBIC))
                text.Append("?30").Append(entry.RemoteBIC);
            if (!string.IsNullOrEmpty(entry.RemoteIBAN))
                text.Append("?31").Append(entry.RemoteIBAN);
            var name = entry.RemoteName ?? string.Empty;
            if (name.Length > 0)
                text.Append("?32").Append(name.Substring(0, Math.Min(27, name.Length)));
            if (name.Length > 27)
                text.Append("?33").Append(name.Substring(27, Math.Min(27, name.Length - 27)));

            var field = ":86:" + text.ToString().Replace("\r", " ").Replace("\n", " ");
            var lines = new StringBuilder();
            for (var i = 0; i < field.Length; i += 65)
                lines.Append(field.Substring(i, Math.Min(65, field.Length - i))).Append("\r\n");
            return lines.ToString();
        }

        private static string Keyword(string keyword, string value) => string.IsNullOrEmpty(value) ? string.Empty : keyword + value;
    }
}
