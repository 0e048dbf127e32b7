// Stand-in for Subsembly's SEPA payment document, written for this project from its callers: 305
// writes each document with WriteDocument(path) (single and batch credit transfers as pain.001,
// direct debits as pain.008), and the FinTS stand-in sends the same document as an order's data;
// not the real library. The XML follows the published ISO 20022 / DFÜ-Abkommen schemas of the
// kind its SepaMessageInfo names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Subsembly.Sepa
{
    public sealed class SepaDocument
    {
        private const string DkExtraCharacters = "ÄÖÜäöüß&*$%";
        private const string LatinCharacters = "/-?:().,'+ ";

        private readonly List<SepaPaymentInfo> _paymentInfos = new List<SepaPaymentInfo>();

        /// <summary>
        /// An empty credit-transfer (pain.001) or direct-debit (pain.008) document.
        /// </summary>
        public SepaDocument(SepaMessageInfo messageInfo)
        {
            if (messageInfo == null)
                throw new ArgumentNullException(nameof(messageInfo));
            if (!messageInfo.IsCreditTransfer && !messageInfo.IsDirectDebit)
                throw new ArgumentException(messageInfo + " ist kein SEPA-Überweisungs- oder Lastschriftformat.", nameof(messageInfo));

            MessageInfo = messageInfo;
        }

        public SepaMessageInfo MessageInfo { get; }

        public string MessageId { get; set; } = NewId();

        public DateTime CreationDateTime { get; set; } = DateTime.Now;

        /// <summary>
        /// The party that hands in the document; the first block's account holder when blank.
        /// </summary>
        public string InitiatingPartyName { get; set; }

        public IList<SepaPaymentInfo> PaymentInfos => _paymentInfos.AsReadOnly();

        public IEnumerable<SepaTransaction> Transactions => _paymentInfos.SelectMany(p => p.Transactions);

        public int NumberOfTransactions => Transactions.Count();

        public decimal ControlSum => Transactions.Sum(t => t.Amount);

        /// <summary>
        /// Adds a payment block for the own account (holder, IBAN, optional BIC) with the requested
        /// execution or collection date.
        /// </summary>
        public SepaPaymentInfo AddPaymentInfo(string holderName, string iban, string bic, DateTime requestedDate, bool batchBooking)
        {
            var paymentInfo = new SepaPaymentInfo(this, holderName, iban, bic, requestedDate, batchBooking);
            _paymentInfos.Add(paymentInfo);
            return paymentInfo;
        }

        /// <summary>
        /// Writes the document as a UTF-8 XML file; a document without transactions is refused.
        /// </summary>
        public void WriteDocument(string fileName)
        {
            using (var stream = File.Create(fileName))
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
            {
                WriteXml(writer);
            }
        }

        /// <summary>
        /// The document as XML text, as it is written to a file.
        /// </summary>
        public string ToXmlString()
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                {
                    WriteXml(writer);
                }

                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            if (NumberOfTransactions == 0)
                throw new InvalidOperationException("Das SEPA-Dokument enthält keine Zahlung.");

            var ns = MessageInfo.Namespace;
            writer.WriteStartDocument();
            writer.WriteStartElement("Document", ns);
            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            writer.WriteAttributeString("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance", ns + " " + MessageInfo.Identifier + ".xsd");
            writer.WriteStartElement(MessageInfo.RootTag, ns);

            writer.WriteStartElement("GrpHdr", ns);
            writer.WriteElementString("MsgId", ns, Cut(MessageId, 35));
            writer.WriteElementString("CreDtTm", ns, CreationDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture));
            writer.WriteElementString("NbOfTxs", ns, NumberOfTransactions.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("CtrlSum", ns, FormatAmount(ControlSum));
            writer.WriteStartElement("InitgPty", ns);
            writer.WriteElementString("Nm", ns, Text(string.IsNullOrWhiteSpace(InitiatingPartyName) ? _paymentInfos[0].AccountHolderName : InitiatingPartyName, 70));
            writer.WriteEndElement();
            writer.WriteEndElement();

            foreach (var paymentInfo in _paymentInfos.Where(p => p.Transactions.Any()))
            {
                if (MessageInfo.IsCreditTransfer)
                    WriteCreditTransferBlock(writer, ns, paymentInfo);
                else
                    WriteDirectDebitBlock(writer, ns, paymentInfo);
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        internal static string NewId() => Guid.NewGuid().ToString("N");

        private void WriteCreditTransferBlock(XmlWriter writer, string ns, SepaPaymentInfo paymentInfo)
        {
            writer.WriteStartElement("PmtInf", ns);
            WriteBlockHeader(writer, ns, paymentInfo, "TRF");
            writer.WriteStartElement("PmtTpInf", ns);
            WriteCode(writer, ns, "SvcLvl", "SEPA");
            writer.WriteEndElement();
            if (MessageInfo.IsIso2019)
            {
                writer.WriteStartElement("ReqdExctnDt", ns);
                writer.WriteElementString("Dt", ns, FormatDate(paymentInfo.RequestedDate));
                writer.WriteEndElement();
            }
            else
            {
                writer.WriteElementString("ReqdExctnDt", ns, FormatDate(paymentInfo.RequestedDate));
            }

            WriteParty(writer, ns, "Dbtr", paymentInfo.AccountHolderName);
            WriteAccount(writer, ns, "DbtrAcct", paymentInfo.AccountIBAN);
            WriteAgent(writer, ns, "DbtrAgt", paymentInfo.AccountBIC, true);
            writer.WriteElementString("ChrgBr", ns, "SLEV");

            foreach (var transaction in paymentInfo.Transactions)
            {
                writer.WriteStartElement("CdtTrfTxInf", ns);
                WriteEndToEndId(writer, ns, transaction);
                writer.WriteStartElement("Amt", ns);
                WriteAmount(writer, ns, "InstdAmt", transaction.Amount);
                writer.WriteEndElement();
                WriteAgent(writer, ns, "CdtrAgt", transaction.RemoteBIC, false);
                WriteParty(writer, ns, "Cdtr", transaction.RemoteName);
                WriteAccount(writer, ns, "CdtrAcct", transaction.RemoteIBAN);
                WriteRemittanceInformation(writer, ns, transaction);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        private void WriteDirectDebitBlock(XmlWriter writer, string ns, SepaPaymentInfo paymentInfo)
        {
            writer.WriteStartElement("PmtInf", ns);
            WriteBlockHeader(writer, ns, paymentInfo, "DD");
            writer.WriteStartElement("PmtTpInf", ns);
            WriteCode(writer, ns, "SvcLvl", "SEPA");
            WriteCode(writer, ns, "LclInstrm", paymentInfo.LocalInstrument);
            writer.WriteElementString("SeqTp", ns, paymentInfo.SequenceType);
            writer.WriteEndElement();
            writer.WriteElementString("ReqdColltnDt", ns, FormatDate(paymentInfo.RequestedDate));
            WriteParty(writer, ns, "Cdtr", paymentInfo.AccountHolderName);
            WriteAccount(writer, ns, "CdtrAcct", paymentInfo.AccountIBAN);
            WriteAgent(writer, ns, "CdtrAgt", paymentInfo.AccountBIC, true);
            writer.WriteElementString("ChrgBr", ns, "SLEV");
            writer.WriteStartElement("CdtrSchmeId", ns);
            writer.WriteStartElement("Id", ns);
            writer.WriteStartElement("PrvtId", ns);
            writer.WriteStartElement("Othr", ns);
            writer.WriteElementString("Id", ns, paymentInfo.CreditorSchemeId.ToUpperInvariant());
            writer.WriteStartElement("SchmeNm", ns);
            writer.WriteElementString("Prtry", ns, "SEPA");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();

            foreach (var transaction in paymentInfo.Transactions)
            {
                writer.WriteStartElement("DrctDbtTxInf", ns);
                WriteEndToEndId(writer, ns, transaction);
                WriteAmount(writer, ns, "InstdAmt", transaction.Amount);
                writer.WriteStartElement("DrctDbtTx", ns);
                writer.WriteStartElement("MndtRltdInf", ns);
                writer.WriteElementString("MndtId", ns, Text(transaction.MandateId, 35));
                writer.WriteElementString("DtOfSgntr", ns, FormatDate(transaction.MandateDateOfSignature));
                writer.WriteEndElement();
                writer.WriteEndElement();
                WriteAgent(writer, ns, "DbtrAgt", transaction.RemoteBIC, true);
                WriteParty(writer, ns, "Dbtr", transaction.RemoteName);
                WriteAccount(writer, ns, "DbtrAcct", transaction.RemoteIBAN);
                WriteRemittanceInformation(writer, ns, transaction);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        private static void WriteBlockHeader(XmlWriter writer, string ns, SepaPaymentInfo paymentInfo, string method)
        {
            writer.WriteElementString("PmtInfId", ns, Cut(paymentInfo.PaymentInfoId, 35));
            writer.WriteElementString("PmtMtd", ns, method);
            writer.WriteElementString("BtchBookg", ns, paymentInfo.BatchBooking ? "true" : "false");
            writer.WriteElementString("NbOfTxs", ns, paymentInfo.Transactions.Count.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("CtrlSum", ns, FormatAmount(paymentInfo.ControlSum));
        }

        private static void WriteCode(XmlWriter writer, string ns, string element, string code)
        {
            writer.WriteStartElement(element, ns);
            writer.WriteElementString("Cd", ns, code);
            writer.WriteEndElement();
        }

        private static void WriteParty(XmlWriter writer, string ns, string element, string name)
        {
            writer.WriteStartElement(element, ns);
            writer.WriteElementString("Nm", ns, Text(name, 70));
            writer.WriteEndElement();
        }

        private static void WriteAccount(XmlWriter writer, string ns, string element, string iban)
        {
            writer.WriteStartElement(element, ns);
            writer.WriteStartElement("Id", ns);
            writer.WriteElementString("IBAN", ns, iban);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Without a BIC a required agent is written as "NOTPROVIDED" (IBAN only); an optional one
        /// is left out.
        /// </summary>
        private void WriteAgent(XmlWriter writer, string ns, string element, string bic, bool required)
        {
            if (bic == null && !required)
                return;

            writer.WriteStartElement(element, ns);
            writer.WriteStartElement("FinInstnId", ns);
            if (bic != null)
            {
                writer.WriteElementString(MessageInfo.IsIso2019 ? "BICFI" : "BIC", ns, bic);
            }
            else
            {
                writer.WriteStartElement("Othr", ns);
                writer.WriteElementString("Id", ns, "NOTPROVIDED");
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        private static void WriteEndToEndId(XmlWriter writer, string ns, SepaTransaction transaction)
        {
            writer.WriteStartElement("PmtId", ns);
            writer.WriteElementString("EndToEndId", ns, string.IsNullOrWhiteSpace(transaction.EndToEndId) ? "NOTPROVIDED" : Text(transaction.EndToEndId, 35));
            writer.WriteEndElement();
        }

        private static void WriteAmount(XmlWriter writer, string ns, string element, decimal amount)
        {
            writer.WriteStartElement(element, ns);
            writer.WriteAttributeString("Ccy", "EUR");
            writer.WriteString(FormatAmount(amount));
            writer.WriteEndElement();
        }

        private static void WriteRemittanceInformation(XmlWriter writer, string ns, SepaTransaction transaction)
        {
            var text = Text(transaction.RemittanceInformation, 140);
            if (text.Length == 0)
                return;

            writer.WriteStartElement("RmtInf", ns);
            writer.WriteElementString("Ustrd", ns, text);
            writer.WriteEndElement();
        }

        private static string FormatAmount(decimal amount) => amount.ToString("0.00", CultureInfo.InvariantCulture);

        private static string FormatDate(DateTime date) => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        private static string Cut(string text, int length) => text.Length > length ? text.Substring(0, length) : text;

        /// <summary>
        /// A text in the SEPA character set (Latin letters, digits, / - ? : ( ) . , ' + and space,
        /// plus the German umlauts, ß, &amp;, *, $ and % the German banks take): accents are dropped
        /// from other letters, other characters become spaces; line breaks and runs of spaces are
        /// folded and the text is cut to the schema's length.
        /// </summary>
        private static string Text(string text, int length)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            var result = new StringBuilder(text.Length);
            foreach (var c in text)
            {
                var mapped = IsSepaCharacter(c) ? c : BaseCharacter(c);
                if (mapped == ' ' && (result.Length == 0 || result[result.Length - 1] == ' '))
                    continue;
                result.Append(mapped);
            }

            return Cut(result.ToString().TrimEnd(), length).TrimEnd();
        }

        private static bool IsSepaCharacter(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')
                   || LatinCharacters.IndexOf(c) >= 0 || DkExtraCharacters.IndexOf(c) >= 0;
        }

        private static char BaseCharacter(char c)
        {
            var decomposed = c.ToString().Normalize(NormalizationForm.FormD);
            return decomposed.Length > 0 && IsSepaCharacter(decomposed[0]) ? decomposed[0] : ' ';
        }
    }
}
