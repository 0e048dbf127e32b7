// Stand-in for Subsembly's SepaMessageInfo, written for this project from its callers (305 reads
// camt.053 with it; the SEPA documents are written after it); not the real library.
// Which schema each known kind stands for is this stand-in's choice, taken from the callers' notes
// on the German data formats (DFÜ-Abkommen, Anlage 3) behind the account setting:
//   "2.9" -> *_02: SEPA 2.7 schemas pain.001.003.03 and pain.008.003.02,
//   "3.0" -> *_03 and "3.1" -> *_05: ISO 2009 schemas pain.001.001.03 and pain.008.001.02,
//   "3.3" -> *_08: ISO 2019 schemas pain.001.001.09 and pain.008.001.08.
using System;

namespace Subsembly.Sepa
{
    public sealed class SepaMessageInfo
    {
        private SepaMessageInfo(SepaWellKnownMessageInfos wellKnown, string identifier, string rootTag)
        {
            WellKnown = wellKnown;
            Identifier = identifier;
            RootTag = rootTag;
        }

        public SepaWellKnownMessageInfos WellKnown { get; }

        /// <summary>
        /// The schema's name, e.g. "pain.001.001.03".
        /// </summary>
        public string Identifier { get; }

        /// <summary>
        /// The XML namespace of the document, e.g. "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03".
        /// </summary>
        public string Namespace => "urn:iso:std:iso:20022:tech:xsd:" + Identifier;

        /// <summary>
        /// The message element below Document: CstmrCdtTrfInitn, CstmrDrctDbtInitn or BkToCstmrStmt.
        /// </summary>
        public string RootTag { get; }

        public bool IsCreditTransfer => RootTag == "CstmrCdtTrfInitn";

        public bool IsDirectDebit => RootTag == "CstmrDrctDbtInitn";

        /// <summary>
        /// The newer schemas name the agent's BIC "BICFI" and wrap the execution date.
        /// </summary>
        internal bool IsIso2019 => Identifier == "pain.001.001.09" || Identifier == "pain.008.001.08";

        public static SepaMessageInfo Create(SepaWellKnownMessageInfos wellKnown)
        {
            switch (wellKnown)
            {
                case SepaWellKnownMessageInfos.Camt053_001_02:
                    return new SepaMessageInfo(wellKnown, "camt.053.001.02", "BkToCstmrStmt");
                case SepaWellKnownMessageInfos.Camt053_001_08:
                    return new SepaMessageInfo(wellKnown, "camt.053.001.08", "BkToCstmrStmt");
                case SepaWellKnownMessageInfos.Pain0012_003_02:
                    return new SepaMessageInfo(wellKnown, "pain.001.003.03", "CstmrCdtTrfInitn");
                case SepaWellKnownMessageInfos.Pain0012_003_03:
                case SepaWellKnownMessageInfos.Pain0012_003_05:
                    return new SepaMessageInfo(wellKnown, "pain.001.001.03", "CstmrCdtTrfInitn");
                case SepaWellKnownMessageInfos.Pain0012_003_08:
                    return new SepaMessageInfo(wellKnown, "pain.001.001.09", "CstmrCdtTrfInitn");
                case SepaWellKnownMessageInfos.Pain0082_002_02:
                    return new SepaMessageInfo(wellKnown, "pain.008.003.02", "CstmrDrctDbtInitn");
                case SepaWellKnownMessageInfos.Pain0082_002_03:
                case SepaWellKnownMessageInfos.Pain0082_002_05:
                    return new SepaMessageInfo(wellKnown, "pain.008.001.02", "CstmrDrctDbtInitn");
                case SepaWellKnownMessageInfos.Pain0082_002_08:
                    return new SepaMessageInfo(wellKnown, "pain.008.001.08", "CstmrDrctDbtInitn");
                default:
                    throw new ArgumentException("Unbekanntes SEPA-Format: " + wellKnown, nameof(wellKnown));
            }
        }

        public override string ToString() => Identifier;
    }
}
