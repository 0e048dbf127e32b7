using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Event data carrying several objects of one type.
    /// </summary>
    public class TypedEnumerableEventArgs<T> : EventArgs
    {
        public TypedEnumerableEventArgs(IEnumerable<T> enumerable)
        {
            Condition.ArgumentIsNotNull(enumerable, nameof(enumerable));
            Enumerable = enumerable.ToList();
        }

        public IEnumerable<T> Enumerable { get; }
    }
}
