/*
 * Holds a postal address that is serialized to JSON with enum values written as names, is compared
 * by value and can render itself as one line of text. A post-office box address keeps its box text
 * in Street, so PostOfficeBox and ToString read Street when IsPostOfficeBox is set. DeliveryType
 * is serialized but is left out of both equality and the hash code.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Lib
{
    public sealed class Address
    {
        public string AddOn { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public DeliveryType DeliveryType { get; set; }

        public bool IsPostOfficeBox { get; set; }

        /// <summary>
        /// Excluded from JSON because it is derived from Street and would otherwise be written
        /// twice.
        /// </summary>
        [JsonIgnore]
        public string PostOfficeBox => IsPostOfficeBox ? Street : string.Empty;

        public string Street { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public AddressType Type { get; set; }

        public string ZipCode { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, then defers to the typed Equals so both overloads
            // agree.
            return obj.GetType() == GetType() && Equals((Address) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the same seven fields that Equals compares, so equal addresses get equal
                // hashes; unchecked lets the multiplications by 397 wrap instead of throwing.
                int hashCode = (int) Type;
                hashCode = (hashCode * 397) ^ (Street != null ? Street.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ IsPostOfficeBox.GetHashCode();
                hashCode = (hashCode * 397) ^ (AddOn != null ? AddOn.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Country != null ? Country.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ZipCode != null ? ZipCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (City != null ? City.GetHashCode() : 0);
                return hashCode;
            }
        }

        public override string ToString()
        {
            // For Street "Main 1", ZipCode "12345", City "Town" and Country "DE" this gives "Main
            // 1, 12345 Town, DE (…)", with the display name of Type inside the brackets; a
            // post-office box gives only the box text.
            return IsPostOfficeBox
                ? PostOfficeBox
                : $"{Street}, {ZipCode} {City}, {Country} ({Type.ToDisplayName()})";
        }

        public bool Equals(Address other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(other.ZipCode, ZipCode) && Equals(other.Type, Type) && Equals(other.Street, Street) &&
                   Equals(other.IsPostOfficeBox, IsPostOfficeBox) && Equals(other.AddOn, AddOn) &&
                   Equals(other.Country, Country) && Equals(other.City, City);
        }
    }
}
