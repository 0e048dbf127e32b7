using System;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the plugins that supply list columns for the objects of type T.
    /// </summary>
    public abstract class TemplatePluginColumnSupplier<T> : TemplatePluginColumnSupplier where T : class
    {
        public override bool Handle(Type type) => type != null && typeof(T).IsAssignableFrom(type);

        protected void AddColumn<TValue>(string name, string caption, HorizontalAlignment alignment, Comparison<T> comparison)
        {
            AddColumn<TValue, T>(name, caption, alignment, comparison);
        }

        protected abstract object GetColumnValue(string columnName, T o);

        protected sealed override object GetColumnValue(string columnName, object o) => GetColumnValue(columnName, (T)o);
    }
}
