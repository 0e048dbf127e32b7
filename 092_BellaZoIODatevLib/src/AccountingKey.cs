using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Klassenschlüssel
    /// </summary>
    public class AccountingKey : VersionedDataObject<AccountingKeyData>, IAccountingKey, INumberNameDescriptionObject
    {
        /// <summary>
        /// BellaZo-Konto, das zur Aufspaltung auf 0% verwendet wird (nur Beratervariante).
        /// </summary>
        public IMainAccount AccountContraSplitSplitZero
        {
            get { return FromLastData(d => d.AccountContraSplitZero); }
        }

        /// <summary>
        /// Klassenschlüssel darf erst ab diesem Datum verwendet werden.
        /// </summary>
        public DateTime Begin
        {
            get { return FromLastData(d => d.Begin); }
        }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        public string Description
        {
            get { return FromLastData(d => d.Description); }
        }

        /// <summary>
        /// Klassenschlüssel darf nur bis einschlieslich diesem Datum verwendet werden.
        /// </summary>
        public DateTime End
        {
            get { return FromLastData(d => d.End); }
        }

        /// <summary>
        /// True, wenn es keine Teilklassenschlüssel gibt (Normalfall).
        /// </summary>
        public bool HasNotSubKeys
        {
            get { return ! HasSubKeys; }
        }

        /// <summary>
        /// True, wenn es Teilklassenschlüssel gibt (z.B. nur zutreffend für Holzfäller).
        /// </summary>
        public bool HasSubKeys
        {
            // Sub keys count only when both are set; a single sub key alone is treated as no sub
            // keys.
            get { return KeySub1 != null && KeySub2 != null; }
        }

        /// <see cref="TaxAccounting.KeyGenerationString"/>
        public string Key
        {
            get { return FromLastData(d => d.Key); }
        }

        /// <see cref="TaxAccounting.KeyGenerationString"/>
        public string KeyGeneralReversal
        {
            get { return FromLastData(d => d.KeyGeneralReversal); }
        }

        /// <summary>
        /// Teilklassenschlüssel 1 (null, wenn nicht vorhanden)
        /// </summary>
        public IAccountingKey KeySub1
        {
            get { return FromLastData(d => d.KeySub1); }
        }

        /// <summary>
        /// Teilklassenschlüssel 2 (null, wenn nicht vorhanden)
        /// </summary>
        public IAccountingKey KeySub2
        {
            get { return FromLastData(d => d.KeySub2); }
        }

        /// <see cref="TaxAccounting.NetGross"/>
        public NetGrossEnum NetGross
        {
            get { return FromLastData(d => d.NetGross); }
        }

        public RelationAccountingDocumentDate RelationAccountingDocumentDate
        {
            get { return FromLastData(d => d.RelationAccountingDocumentDate); }
        }

        /// <summary>
        /// Vomsiert-Satz in Prozent
        /// </summary>
        public decimal Percentage
        {
            get { return FromLastData(d => d.Percentage); }
        }

        /// <summary>
        /// A key also matches through its general-reversal key.
        /// </summary>
        /// <summary>
        /// In lists the key stands as number, its description as name.
        /// </summary>
        string INumberNameDescriptionObject.Number => Key;

        string INumberNameDescriptionObject.Name => Description;

        public bool Match(string key)
        {
            return Key == key || KeyGeneralReversal == key;
        }

        public bool MatchSubKeys(IAccountingKey subKey1, IAccountingKey subKey2)
        {
            Condition.ArgumentIsNotNull(subKey1, nameof(subKey1));
            Condition.ArgumentIsNotNull(subKey2, nameof(subKey2));

            // Keys without sub keys never match, even if the arguments are both given.
            if (HasNotSubKeys)
                return false;

            // Order of the two sub keys does not matter.
            return (KeySub1 == subKey1 && KeySub2 == subKey2) ||
                   (KeySub1 == subKey2 && KeySub2 == subKey1);
        }

        public string ToStringLong()
        {
            string generalReversal = string.IsNullOrWhiteSpace(KeyGeneralReversal)
                            ? string.Empty
                            : " (" + KeyGeneralReversal + ")";

            // Example: key "9", reversal "19", description "X", 7 percent gives "9 (19) X /
            // 7.00%".
            return Key + generalReversal + " " + Description + " / " + Percentage.ToString("F") + "%";
        }
    }
}
