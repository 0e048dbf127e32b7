using System;
using System.Collections.Generic;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Supplies list columns for objects of the types it handles.
    /// </summary>
    public interface IColumnSupplier
    {
        IEnumerable<ColumnDefinition> Columns { get; }

        int Compare(string columnName, object x, object y);

        object GetValue(string columnName, object o);

        bool Handle(Type type);
    }
}
