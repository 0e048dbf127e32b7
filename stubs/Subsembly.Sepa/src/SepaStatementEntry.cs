// Stand-in for one entry (Ntry) of a camt statement, written for this project from what its callers
// make of it (a bank movement: amount, dates, the other party's name, IBAN and BIC, the purpose
// lines, end-to-end reference, mandate and creditor identifier, the bank's transaction code);
// not the real library. The party and reference values come from the entry's first transaction
// details (TxDtls); a batch entry keeps its total as Amount.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using static Subsembly.Sepa.SepaBankToCustomerStatement;

namespace Subsembly.Sepa
{
    public sealed class SepaStatementEntry
    {
        internal SepaStatementEntry(XElement entry)
        {
            Amount = SepaStatement.SignedAmount(entry);
            Currency = Child(entry, "Amt")?.Attribute("Ccy")?.Value;
            IsReversal = Value(entry, "RvslInd") == "true";
            // camt.053.001.02 writes <Sts>BOOK</Sts>, later versions <Sts><Cd>BOOK</Cd></Sts>.
            Status = Value(entry, "Sts/Cd") ?? Value(entry, "Sts");
            BookingDate = SepaStatement.ParseDateTime(Value(entry, "BookgDt/Dt") ?? Value(entry, "BookgDt/DtTm"));
            ValueDate = SepaStatement.ParseDateTime(Value(entry, "ValDt/Dt") ?? Value(entry, "ValDt/DtTm"));
            AccountServicerReference = Value(entry, "AcctSvcrRef");

            var domain = Value(entry, "BkTxCd/Domn/Cd");
            var family = Value(entry, "BkTxCd/Domn/Fmly/Cd");
            var subFamily = Value(entry, "BkTxCd/Domn/Fmly/SubFmlyCd");
            BankTransactionCode = domain == null ? null : string.Join("-", new[] { domain, family, subFamily }.Where(c => c != null));
            ProprietaryCode = Value(entry, "BkTxCd/Prtry/Cd");
            AdditionalInformation = Value(entry, "AddtlNtryInf");

            var details = Child(Child(entry, "NtryDtls"), "TxDtls");
            EndToEndId = Value(details, "Refs/EndToEndId");
            MandateId = Value(details, "Refs/MndtId");

            // The other party is the debtor of a credit entry and the creditor of a debit entry.
            var credit = Amount >= 0m != IsReversal;
            var party = credit ? "Dbtr" : "Cdtr";
            var parties = Child(details, "RltdPties");
            RemoteName = Value(parties, party + "/Nm") ?? Value(parties, party + "/Pty/Nm");
            RemoteIBAN = Value(parties, party + "Acct/Id/IBAN");
            var agents = Child(details, "RltdAgts");
            RemoteBIC = Value(agents, party + "Agt/FinInstnId/BIC") ?? Value(agents, party + "Agt/FinInstnId/BICFI");
            // The creditor identifier of a direct debit sits with the creditor's private id.
            CreditorId = Value(parties, "Cdtr/Id/PrvtId/Othr/Id") ?? Value(parties, "Cdtr/Pty/Id/PrvtId/Othr/Id");

            var remittance = Child(details, "RmtInf");
            PurposeLines = remittance == null
                ? new string[0]
                : remittance.Elements().Where(e => e.Name.LocalName == "Ustrd").Select(e => e.Value.Trim()).ToArray();
            PurposeCode = Value(details, "Purp/Cd");
        }

        /// <summary>
        /// Signed: a debit is negative.
        /// </summary>
        public decimal Amount { get; }

        public string Currency { get; }

        public bool IsReversal { get; }

        /// <summary>
        /// BOOK for booked entries, PDNG for pending ones.
        /// </summary>
        public string Status { get; }

        public DateTime? BookingDate { get; }

        public DateTime? ValueDate { get; }

        public string AccountServicerReference { get; }

        /// <summary>
        /// The ISO code as "domain-family-subfamily", e.g. "PMNT-RCDT-ESCT".
        /// </summary>
        public string BankTransactionCode { get; }

        /// <summary>
        /// The bank's own code, with German banks e.g. "NTRF+166+00900".
        /// </summary>
        public string ProprietaryCode { get; }

        /// <summary>
        /// The booking text, e.g. "SEPA-GUTSCHRIFT".
        /// </summary>
        public string AdditionalInformation { get; }

        public string EndToEndId { get; }

        public string MandateId { get; }

        public string CreditorId { get; }

        public string RemoteName { get; }

        public string RemoteIBAN { get; }

        public string RemoteBIC { get; }

        public IList<string> PurposeLines { get; }

        public string PurposeCode { get; }
    }
}
