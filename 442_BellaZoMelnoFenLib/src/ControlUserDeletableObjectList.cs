using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A list of the application's objects in columns, optionally with check boxes; the objects
    /// added are listed in the order of the column named by <see cref="OrderingColumn"/>.
    /// </summary>
    public class ControlUserDeletableObjectList : ControlListNumberNameDescriptionObject
    {
        /// <summary>
        /// The name (see ColumnNames) of the column whose texts order the objects added; none
        /// keeps the order in which they come.
        /// </summary>
        [DefaultValue(null)]
        public string OrderingColumn { get; set; }

        public new void AddRange(IEnumerable<INumberNameDescriptionObject> objects)
        {
            Condition.ArgumentIsNotNull(objects, nameof(objects));
            var index = OrderingColumn == null || ColumnNames == null ? -1 : Array.IndexOf(ColumnNames, OrderingColumn);
            if (index < 0)
            {
                base.AddRange(objects);
                return;
            }
            var format = index < ColumnFormats.Length ? ColumnFormats[index] : null;
            base.AddRange(objects.OrderBy(o => Formatter.Format(format, o, null) ?? string.Empty, StringComparer.CurrentCulture).ToList());
        }
    }
}
