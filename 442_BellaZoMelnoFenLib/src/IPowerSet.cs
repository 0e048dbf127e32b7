using System.Collections.Generic;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// All subsets of a sequence of elements.
    /// </summary>
    public interface IPowerSet<T> : IEnumerable<IEnumerable<T>>
    {
    }
}
