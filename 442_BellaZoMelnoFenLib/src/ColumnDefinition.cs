/*
 * An immutable description of one list column that ties a name, caption, value type and alignment
 * to the supplier that provides it. The constructor passes every reference argument to
 * Condition.ArgumentIsNotNull before storing it.
 */
using System;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A column that a supplier adds to lists: name, caption, value type and alignment.
    /// </summary>
    public class ColumnDefinition : IColumnDefinition
    {
        public ColumnDefinition(IColumnSupplier supplier, string name, string caption, Type type, HorizontalAlignment alignment)
        {
            Condition.ArgumentIsNotNull(supplier, nameof(supplier));
            Condition.ArgumentIsNotNull(name, nameof(name));
            Condition.ArgumentIsNotNull(caption, nameof(caption));
            Condition.ArgumentIsNotNull(type, nameof(type));
            Supplier = supplier;
            Name = name;
            Caption = caption;
            Type = type;
            Alignment = alignment;
        }

        public HorizontalAlignment Alignment { get; }

        public string Caption { get; }

        /// <summary>
        /// These interface members are implemented explicitly and map onto Caption and Name, so
        /// callers holding an IColumnDefinition get the same values.
        /// </summary>
        string IColumnDefinition.ColumnCaption => Caption;

        string IColumnDefinition.ColumnName => Name;

        public string Name { get; }

        public IColumnSupplier Supplier { get; }

        public Type Type { get; }
    }
}
