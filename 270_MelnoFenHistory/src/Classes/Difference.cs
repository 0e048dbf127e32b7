/*
 * Describes one changed property of a logged modification and renders it as display text. It holds
 * a property label, old and new values, and an optional format string and format provider used for
 * values that implement IFormattable. The PropertyInfo constructor reads the format and provider
 * from the property's metadata and stores the given display name as the label. Text is built from
 * resource templates chosen by the modification type.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;
using System.Reflection;
using MelnoFen.History.Properties;

namespace MelnoFen.History.Classes
{
    /// <summary>
    /// An individual discrepancy of a modification.
    /// </summary>
    public class Difference
    {
        public string Format { get; }

        public IFormatProvider FormatProvider { get; }

        public object NewValue { get; }

        public object OldValue { get; }

        /// <summary>
        /// Name of the owning property.
        /// </summary>
        public string Property { get; }

        public Difference(string property, object oldValue, object newValue)
            : this(property, oldValue, newValue, null, null) { }

        public Difference(string property, object oldValue, object newValue, string format, IFormatProvider formatProvider)
        {
            // Only this constructor checks the label; the PropertyInfo overload takes displayName
            // unchecked.
            Condition.ArgumentIsNotNull(property, nameof(property));

            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
            Format = format;
            FormatProvider = formatProvider;
        }

        public Difference(PropertyInfo property, string displayName, object oldValue, object newValue)
        {
            // Format and provider come from the reflected property's metadata rather than from the
            // caller.
            property.TryGetFormat(out string format, out IFormatProvider formatProvider);

            Property = displayName;
            OldValue = oldValue;
            NewValue = newValue;
            Format = format;
            FormatProvider = formatProvider;
        }

        /// <summary>
        /// Create shows only the new value and Alter shows old and new. Any other type, such as
        /// Delete, falls back to object.ToString().
        /// </summary>
        public string ToString(ModificationTypeEnum modificationType)
        {
            switch (modificationType)
            {
                case ModificationTypeEnum.Create:
                    return string.Format(Resources.ToStringDifferenceCreate, Property, ToString(NewValue));

                case ModificationTypeEnum.Alter:
                    return string.Format(Resources.ToStringDifferenceAlter, Property, ToString(OldValue), ToString(NewValue));
            }

            return ToString();
        }

        private string ToString(object o)
        {
            // Null and empty strings both render as the shared "not assigned" resource text.
            if (o is null || o is String && string.IsNullOrEmpty((string)o))
                return Resources.DisplayNameNotAssigned;

            string s;
            if (o.GetType().IsEnum)
                s = ((Enum)o).ToDisplayName();

            else if (o.GetType() == typeof(bool))
                s = ((bool)o).ToYesNoString();

            else if (o is IFormattable formattable && Format != null)
                s = formattable.ToString(Format, FormatProvider);

            else
                s = o.ToString();

            // Text containing whitespace is quoted so it reads as one value: "New York" becomes
            // 'New York', while "42" stays 42.
            return s.Any(char.IsWhiteSpace) ? $"'{s}'" : s;
        }
    }
}
