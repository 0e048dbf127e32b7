using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the plugins that supply list columns for objects of the types they handle: each
    /// column by name, caption, value type and alignment, its value from GetColumnValue and an
    /// optional comparison for sorting (else the values compare).
    /// </summary>
    public abstract class TemplatePluginColumnSupplier : Plugin, IColumnSupplier
    {
        private readonly List<ColumnDefinition> _columns = new List<ColumnDefinition>();
        private readonly Dictionary<string, Comparison<object>> _comparisons = new Dictionary<string, Comparison<object>>();

        public IEnumerable<ColumnDefinition> Columns => _columns.ToList();

        public int Compare(string columnName, object x, object y)
        {
            if (_comparisons.TryGetValue(columnName, out var comparison))
            {
                return comparison(x, y);
            }
            return Comparer<object>.Default.Compare(GetValue(columnName, x), GetValue(columnName, y));
        }

        public object GetValue(string columnName, object o)
        {
            Condition.ArgumentIsNotNull(columnName, nameof(columnName));
            Condition.ArgumentIsNotNull(o, nameof(o));
            return GetColumnValue(columnName, o);
        }

        public abstract bool Handle(Type type);

        protected void AddColumn<TValue>(string name, string caption, HorizontalAlignment alignment)
        {
            _columns.Add(new ColumnDefinition(this, name, caption, typeof(TValue), alignment));
        }

        protected void AddColumn<TValue, TObject>(string name, string caption, HorizontalAlignment alignment, Comparison<TObject> comparison)
        {
            Condition.ArgumentIsNotNull(comparison, nameof(comparison));
            AddColumn<TValue>(name, caption, alignment);
            _comparisons[name] = (x, y) => comparison((TObject)x, (TObject)y);
        }

        /// <summary>
        /// Compares two values of a column; null (as no value) comes first.
        /// </summary>
        protected static int Compare<TValue>(TValue x, TValue y) => Comparer<TValue>.Default.Compare(x, y);

        protected abstract object GetColumnValue(string columnName, object o);
    }
}
