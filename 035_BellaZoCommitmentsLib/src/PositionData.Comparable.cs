using System;

namespace BellaZo.Commitments.Lib
{
    /// <summary>
    /// A position's data versions order by id; a version never changes once created, so Changed
    /// is never raised.
    /// </summary>
    public partial class PositionData
    {
        public event EventHandler Changed
        {
            add { }
            remove { }
        }

        public int CompareTo(object obj)
        {
            return obj is BellaZo.MelnoFen.Lib.IIdObject other ? Id.CompareTo(other.Id) : 1;
        }
    }
}
