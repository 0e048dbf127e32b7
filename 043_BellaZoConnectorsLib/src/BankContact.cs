/*
 * Holds one bank account's details, with equality, hashing and text output all built from the same
 * seven string fields, plus a looser match on BIC and IBAN alone.
 */
using System;
using System.Linq;

using Newtonsoft.Json;

namespace BellaZo.Connectors.Lib
{
    public class BankContact : IEquatable<BankContact>
    {
        public string Bank { get; set; }
        public string BankCodeNumber { get; set; }
        public string Bic { get; set; }
        public string Iban { get; set; }

        /// <summary>
        /// True for a "DE" IBAN prefix, or else when GermanBank recognises the bank code; left out
        /// of JSON because it is derived.
        /// </summary>
        [JsonIgnore]
        public bool IsGerman => Iban?.StartsWith("DE") == true ||
            GermanBank.IsKnownBankCodeNumber(BankCodeNumber);

        public string Name { get; set; }

        public string Number { get; set; }

        public string Owner { get; set; }

        public override bool Equals(object obj) => Equals(obj as BankContact);
        public bool Equals(BankContact other)
        {
            if (other == null) { return false; }
            return Bank == other.Bank && 
                BankCodeNumber == other.BankCodeNumber &&
                Bic == other.Bic && 
                Iban == other.Iban &&
                Number == other.Number && 
                Name == other.Name && 
                Owner == other.Owner;
        }

        /// <summary>
        /// Two contacts with equal BIC and IBAN match even if owner or account number differ; both
        /// null counts as equal.
        /// </summary>
        public bool EqualsWeak(BankContact other)
        {
            if (other == null) { return false; }
            return Bic == other.Bic && Iban == other.Iban;
        }

        /// <summary>
        /// Null fields add 0, so equal contacts under Equals always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ((((((Bank != null ? Bank.GetHashCode() : 0) * 397 ^
                (BankCodeNumber != null ? BankCodeNumber.GetHashCode() : 0)) * 397 ^
                (Bic != null ? Bic.GetHashCode() : 0)) * 397 ^
                (Iban != null ? Iban.GetHashCode() : 0)) * 397 ^
                (Number != null ? Number.GetHashCode() : 0)) * 397 ^
                (Name != null ? Name.GetHashCode() : 0)) * 397 ^
                (Owner != null ? Owner.GetHashCode() : 0);
        }

        public override string ToString()
        {
            // Blank fields are skipped and each kept one gets a leading space, so Name "A" and
            // Iban "DE1" give " A DE1".
            return new string[] { Name, Number, BankCodeNumber, Iban, Bic, Bank, Owner }
                .Where(s => !string.IsNullOrWhiteSpace(s)).Aggregate(string.Empty, (s, a) => s + " " + a);
        }
    }
}
