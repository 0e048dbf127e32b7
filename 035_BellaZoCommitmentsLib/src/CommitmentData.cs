/*
 * Immutable record holding a commitment's accounting date, texts and document details, with
 * number, name and description passed to the base class.
 */
using System;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Commitments.Lib
{
    public class CommitmentData : NumberNameDescriptionData, ICommitmentData
    {
        public CommitmentData(ICommitment commitment, string number, string name, string description,
            DateTime accountingDate, string accountingText, string accountingMemo,
            IDocumentType documentType, DateTime documentDate, string documentNumber)
            : base(number, name, description, true, true)
        {
            // Only commitment and documentType are checked; the texts and document number may be
            // null, and both dates are stored as given.
            if (commitment == null) throw new ArgumentNullException(nameof(commitment));
            if (documentType == null) throw new ArgumentNullException(nameof(documentType));

            Commitment = commitment;
            AccountingDate = accountingDate;
            AccountingText = accountingText;
            AccountingMemo = accountingMemo;
            DocumentType = documentType;
            DocumentDate = documentDate;
            DocumentNumber = documentNumber;
        }

        public IDocumentType DocumentType { get; private set; }

        public DateTime AccountingDate { get; private set; }

        public string AccountingMemo { get; private set; }

        public string AccountingText { get; private set; }

        public ICommitment Commitment { get; private set; }

        public DateTime DocumentDate { get; private set; }

        public string DocumentNumber { get; private set; }
    }
}
