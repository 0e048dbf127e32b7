using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A data version orders by its number (then by id) like the objects it belongs to; it never
    /// changes once created, so Changed is never raised.
    /// </summary>
    public partial class NumberNameDescriptionData : IComparable, IChangeableObject
    {
        public event EventHandler Changed
        {
            add { }
            remove { }
        }

        public int CompareTo(object obj)
        {
            if (!(obj is INumberNameDescriptionObject other))
            {
                return 1;
            }
            var result = string.CompareOrdinal(Number, other.Number);
            return result != 0 || !(obj is IIdObject idObject) ? result : Id.CompareTo(idObject.Id);
        }
    }
}
