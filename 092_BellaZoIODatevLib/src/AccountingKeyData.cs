/*
 * Holds one immutable set of values for an accounting key, linked back to the key it belongs to.
 * AccountingKey, a versioned object over this type, exposes these values through FromLastData. The
 * constructor requires the owning key and a non-blank key string and takes every other value as
 * given. So the description, reversal key, sub keys and split-zero account may be null, and Begin
 * is not checked against End.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public class AccountingKeyData : UserCreatedObject
    {
        public AccountingKeyData(IAccountingKey accountingKey,
                                 string key,
                                 decimal percentage,
                                 NetGrossEnum netGross,
                                 string description,
                                 string keyGeneralReversal,
                                 DateTime begin,
                                 DateTime end,
                                 RelationAccountingDocumentDate relationAccountingDocumentDate,
                                 IAccountingKey keySub1,
                                 IAccountingKey keySub2,
                                 IMainAccount accountContraSplitZero)
        {
            Condition.ArgumentIsNotNull(accountingKey, nameof(accountingKey));
            Condition.ArgumentIs(key, k => ! string.IsNullOrWhiteSpace(k), nameof(key));

            AccountingKey = accountingKey;
            Key = key;
            Percentage = percentage;
            NetGross = netGross;
            Description = description;
            KeyGeneralReversal = keyGeneralReversal;
            // AccountingKeySelector treats both Begin and End as inclusive bounds on the document
            // date.
            Begin = begin;
            End = end;
            RelationAccountingDocumentDate = relationAccountingDocumentDate;
            KeySub1 = keySub1;
            KeySub2 = keySub2;
            AccountContraSplitZero = accountContraSplitZero;
        }

        /// <summary>
        /// BellaZo-Konto, das zur Aufspaltung auf 0% verwendet wird (nur Beratervariante).
        /// </summary>
        public IMainAccount AccountContraSplitZero { get; }

        /// <summary>
        /// The key this data belongs to, which the constructor requires to be non-null.
        /// </summary>
        public IAccountingKey AccountingKey { get; }

        /// <summary>
        /// Klassenschlüssel darf erst ab diesem Datum verwendet werden.
        /// </summary>
        public DateTime Begin { get; }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Klassenschlüssel darf nur bis einschlieslich diesem Datum verwendet werden.
        /// </summary>
        public DateTime End { get; }

        /// <see cref="TaxAccounting.KeyGenerationString"/>
        public string Key { get; }

        /// <see cref="TaxAccounting.KeyGenerationString"/>
        public string KeyGeneralReversal { get; }

        /// <summary>
        /// AccountingKey.HasSubKeys counts sub keys only when both KeySub1 and KeySub2 are set;
        /// either one alone counts as none.
        /// </summary>
        public IAccountingKey KeySub1 { get; }
        public IAccountingKey KeySub2 { get; }

        /// <see cref="TaxAccounting.NetGross"/>
        public NetGrossEnum NetGross { get; }

        /// <summary>
        /// Vomsiert-Satz in Prozent
        /// </summary>
        public decimal Percentage { get; }

        /// <summary>
        /// AccountingKeySelector only picks this key when this value equals the relation it derives
        /// from the accounting date and document date.
        /// </summary>
        public RelationAccountingDocumentDate RelationAccountingDocumentDate { get; }
    }
}
