using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of view models: property values kept by property name, PropertyChanged raised when a
    /// value changes (compared by value), held back during an update and raised at its end.
    /// </summary>
    public abstract class TemplateModel : INotifyPropertyChanged
    {
        private readonly List<string> _changedWhileUpdating = new List<string>();
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Updating { get; private set; }

        public void BeginUpdate()
        {
            Condition.IsValidOperationIf(!Updating, "Die Aktualisierung läuft bereits.");
            Updating = true;
        }

        public void EndUpdate()
        {
            Condition.IsValidOperationIf(Updating, "Es läuft keine Aktualisierung.");
            Updating = false;
            var changed = _changedWhileUpdating.Distinct().ToList();
            _changedWhileUpdating.Clear();
            changed.ForEach(OnPropertyChanged);
        }

        protected T Get<T>(Expression<Func<T>> property) =>
            _values.TryGetValue(GetName(property), out var value) ? (T)value : default(T);

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (Updating)
            {
                _changedWhileUpdating.Add(propertyName);
            }
            else
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> property) => OnPropertyChanged(GetName(property));

        /// <summary>
        /// Stores the value and raises PropertyChanged when it differs from the stored one.
        /// </summary>
        /// <returns>true when the value changed</returns>
        protected bool Set<T>(T value, Expression<Func<T>> property)
        {
            var name = GetName(property);
            if (Equals(Get(property), value))
            {
                return false;
            }
            _values[name] = value;
            OnPropertyChanged(name);
            return true;
        }

        private static string GetName<T>(Expression<Func<T>> property)
        {
            Condition.ArgumentIsNotNull(property, nameof(property));
            var member = property.Body as MemberExpression;
            Condition.ArgumentIs(property, p => member != null, nameof(property), "Der Ausdruck nennt keine Eigenschaft.");
            return member.Member.Name;
        }
    }
}
