// Stand-in for the base of Subsembly's FinTS SEPA order builders, written for this project from its
// callers (306 asks whether the bank offers the order, for its parameters and lead time, and has
// the own code build orders from a builder); not the real library. Whether an order is offered
// comes from the parameters the contact's last synchronisation with the stand-in bank brought.
using System;
using Subsembly.Sepa;

namespace Subsembly.FinTS
{
    public abstract class FinSepaOrderBuilder
    {
        private readonly bool _directDebit;
        private readonly bool _single;

        protected FinSepaOrderBuilder(FinContact contact, string orderType, bool directDebit, bool single)
        {
            Contact = contact ?? throw new ArgumentNullException(nameof(contact));
            OrderType = orderType;
            _directDebit = directDebit;
            _single = single;
        }

        public FinContact Contact { get; }

        /// <summary>
        /// The FinTS segment code of the order, e.g. HKCCS.
        /// </summary>
        public string OrderType { get; }

        /// <summary>
        /// The bank's parameters for this order; null when the bank does not offer it.
        /// </summary>
        public FinBankParamSegment BankParamSegment => Contact.GetBankParamSegment(OrderType);

        public bool IsSupported => BankParamSegment != null;

        /// <summary>
        /// Days between today and the earliest execution or collection date; 0 when not offered.
        /// </summary>
        public int MinLeadTime => BankParamSegment?.MinLeadTime ?? 0;

        /// <summary>
        /// An order of this kind for the own account with the SEPA document the bank is to receive:
        /// a credit transfer (pain.001) or direct debit (pain.008) as the builder is, with exactly
        /// one transaction for the single-order builders.
        /// </summary>
        public FinOrder CreateOrder(FinAcct account, SepaDocument document)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            if (!IsSupported)
                throw new InvalidOperationException($"Die Bank bietet den Auftrag {OrderType} für den Zugang {Contact} nicht an.");
            if (_directDebit ? !document.MessageInfo.IsDirectDebit : !document.MessageInfo.IsCreditTransfer)
                throw new ArgumentException($"Der Auftrag {OrderType} nimmt kein Dokument im Format {document.MessageInfo} an.", nameof(document));
            if (document.NumberOfTransactions == 0 || (_single && document.NumberOfTransactions != 1))
                throw new ArgumentException($"Der Auftrag {OrderType} enthält {document.NumberOfTransactions} Zahlungen.", nameof(document));

            return new FinOrder(OrderType, account, document);
        }
    }
}
