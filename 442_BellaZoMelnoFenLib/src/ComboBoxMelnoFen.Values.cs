using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The values of the entries and opening and closing of the drop-down.
    /// </summary>
    public partial class ComboBoxMelnoFen
    {
        /// <summary>
        /// The values of the entries that are of the type, in the order of the list.
        /// </summary>
        public IEnumerable<T> GetValues<T>() => Items.OfType<Entry>().Select(e => e.Value).OfType<T>().ToList();

        /// <summary>
        /// Replaces the entries by the values; columns holds one list per column with a text for
        /// each value.
        /// </summary>
        public void SetValues<T>(IEnumerable<T> values, IList<string>[] columns)
        {
            Clear();
            var list = values.ToList();
            for (var i = 0; i < list.Count; i++)
            {
                Add(list[i], columns.Select(c => c[i]).ToArray());
            }
        }

        public void OpenCombo()
        {
            DroppedDown = true;
        }

        public void CloseCombo()
        {
            DroppedDown = false;
        }
    }
}
