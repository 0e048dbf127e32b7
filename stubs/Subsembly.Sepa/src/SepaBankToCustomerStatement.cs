// Stand-in for Subsembly's bank-to-customer statement message (camt.053), written for this project
// from its caller (305 PluginBankingDta reads a camt.053 file with it and walks the first
// statement's entries); not the real library. The reader takes the element names of the published
// ISO 20022 camt schemas; versions 02 and 08 differ only in where a few values sit, and both are
// read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Subsembly.Sepa
{
    public sealed class SepaBankToCustomerStatement
    {
        private readonly List<SepaStatement> _statements = new List<SepaStatement>();

        /// <summary>
        /// A reader for the message element of the given name, e.g. "BkToCstmrStmt".
        /// </summary>
        public SepaBankToCustomerStatement(string tag)
        {
            Tag = tag;
        }

        public string Tag { get; }

        public string MessageId { get; private set; }

        public DateTime? CreationDateTime { get; private set; }

        /// <summary>
        /// Every statement (Stmt, or Rpt/Ntfctn of the related messages) of the message in file order.
        /// </summary>
        public IList<SepaStatement> Statements => _statements.AsReadOnly();

        /// <summary>
        /// The first statement; null before reading or for a message without one.
        /// </summary>
        public SepaStatement Statement => _statements.FirstOrDefault();

        /// <summary>
        /// Reads the message element at the reader's position (the reader is moved on to the content
        /// first). Its namespace must be the one of the given message kind.
        /// </summary>
        public void ReadXml(XmlReader reader, SepaMessageInfo messageInfo)
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));
            if (messageInfo == null)
                throw new ArgumentNullException(nameof(messageInfo));

            reader.MoveToContent();
            var message = (XElement)XNode.ReadFrom(reader);

            if (message.Name.LocalName != Tag)
                throw new XmlException($"Erwartet wurde das Element {Tag}, gelesen wurde {message.Name.LocalName}.");
            if (message.Name.NamespaceName != messageInfo.Namespace)
                throw new XmlException($"Die Datei ist nicht im Format {messageInfo.Identifier} ({message.Name.NamespaceName}).");

            var header = Child(message, "GrpHdr");
            MessageId = Value(header, "MsgId");
            CreationDateTime = SepaStatement.ParseDateTime(Value(header, "CreDtTm"));

            _statements.Clear();
            foreach (var element in message.Elements().Where(e => e.Name.LocalName == "Stmt" || e.Name.LocalName == "Rpt" || e.Name.LocalName == "Ntfctn"))
            {
                _statements.Add(new SepaStatement(element));
            }
        }

        /// <summary>
        /// The first child element of the given local name (any namespace), or null.
        /// </summary>
        internal static XElement Child(XElement element, string localName)
        {
            return element?.Elements().FirstOrDefault(e => e.Name.LocalName == localName);
        }

        /// <summary>
        /// Follows a path of local names ("Acct/Id/IBAN") and gives the text found, or null.
        /// </summary>
        internal static string Value(XElement element, string path)
        {
            foreach (var name in path.Split('/'))
            {
                element = Child(element, name);
            }

            return element?.Value.Trim();
        }
    }
}
