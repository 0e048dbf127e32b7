/*
 * A communication entry that pairs a Data string with a CommunicationType, serializes the type by
 * name and compares by both values. Data starts as an empty string, and GetHashCode relies on it
 * not being null because it calls Data.GetHashCode directly.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BellaZo.Connectors.Lib
{
    public class Communication : IEquatable<Communication>
    {
        public Communication()
        {
            Data = string.Empty;
        }

        public string Data { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public CommunicationType Type { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact Communication type, so an instance of a derived class never
            // counts as equal here.
            return obj.GetType() == typeof(Communication) && Equals((Communication) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (Data.GetHashCode() * 397) ^ (int) Type;
            }
        }

        public bool Equals(Communication other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(other.Data, Data) && Equals(other.Type, Type);
        }
    }
}
