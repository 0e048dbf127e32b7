using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;

namespace BellaZo.Payment.CashFlowForecast
{
    /// <summary>
    /// A client as a key: equal for the same client (by id where it is stored, else the same
    /// object), so that queries can be grouped by their client.
    /// </summary>
    public sealed class MandatoryClientEquatable<T> : IEquatable<MandatoryClientEquatable<T>> where T : class, IMandatoryClient
    {
        public MandatoryClientEquatable(T mandatoryClient)
        {
            MandatoryClient = mandatoryClient;
        }

        public T MandatoryClient { get; }

        public bool Equals(MandatoryClientEquatable<T> other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(MandatoryClient, other.MandatoryClient))
            {
                return true;
            }
            return MandatoryClient != null && other.MandatoryClient != null && MandatoryClient.Id > 0 && MandatoryClient.Id == other.MandatoryClient.Id;
        }

        public override bool Equals(object obj) => Equals(obj as MandatoryClientEquatable<T>);

        public override int GetHashCode() => MandatoryClient == null ? 0 : MandatoryClient.Id > 0 ? MandatoryClient.Id : EqualityComparer<T>.Default.GetHashCode(MandatoryClient);
    }
}
