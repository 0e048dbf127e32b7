using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Property values kept by property name, PropertyChanged raised when a value changes (as in
    /// TemplateModel), and work on the control's thread from any thread.
    /// </summary>
    public partial class ControlStandard
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        protected T Get<T>(Expression<Func<T>> property) =>
            _values.TryGetValue(GetPropertyName(property), out var value) ? (T)value : default(T);

        protected void OnPropertyChanged<T>(Expression<Func<T>> property) => OnPropertyChanged(GetPropertyName(property));

        /// <summary>
        /// Stores the value and raises PropertyChanged when it differs from the stored one.
        /// </summary>
        /// <returns>true when the value changed</returns>
        protected bool Set<T>(T value, Expression<Func<T>> property)
        {
            var name = GetPropertyName(property);
            if (Equals(Get(property), value))
            {
                return false;
            }
            _values[name] = value;
            OnPropertyChanged(name);
            return true;
        }

        /// <summary>
        /// Runs the action on the control's thread (waiting for it when called from another).
        /// </summary>
        protected void ThreadSafe(Action action)
        {
            Condition.ArgumentIsNotNull(action, nameof(action));
            if (IsHandleCreated && InvokeRequired)
            {
                Invoke((MethodInvoker)(() => action()));
            }
            else
            {
                action();
            }
        }

        private static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            Condition.ArgumentIsNotNull(property, nameof(property));
            var member = property.Body as MemberExpression;
            Condition.ArgumentIs(property, p => member != null, nameof(property), "Der Ausdruck nennt keine Eigenschaft.");
            return member.Member.Name;
        }
    }
}
