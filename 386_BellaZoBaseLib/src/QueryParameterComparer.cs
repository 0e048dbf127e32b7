using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Compares queries by reference: each result keeps the answers to the very query objects the
    /// caller asked with.
    /// </summary>
    internal sealed class QueryParameterComparer<TQuery> : IEqualityComparer<TQuery> where TQuery : QueryParameter
    {
        public static readonly QueryParameterComparer<TQuery> Instance = new QueryParameterComparer<TQuery>();

        public bool Equals(TQuery x, TQuery y) => ReferenceEquals(x, y);

        public int GetHashCode(TQuery obj) => RuntimeHelpers.GetHashCode(obj);
    }
}
