using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Reads a property's display name, display format and value, as the generic views of objects
    /// (history, versions) show them.
    /// </summary>
    public static class PropertyInfoExtension
    {
        /// <summary>
        /// The name of [Display] (from its resources) or [DisplayName]; null without either.
        /// </summary>
        public static string GetDisplayName(this PropertyInfo property)
        {
            Condition.ArgumentIsNotNull(property, nameof(property));
            var display = property.GetCustomAttribute<DisplayAttribute>(true);
            if (display != null)
            {
                return display.GetName();
            }
            return property.GetCustomAttribute<DisplayNameAttribute>(true)?.DisplayName;
        }

        /// <summary>
        /// The format of [DisplayFormat] ("{0:N2}" gives "N2") with the current culture; false
        /// without one.
        /// </summary>
        public static bool TryGetFormat(this PropertyInfo property, out string format, out IFormatProvider formatProvider)
        {
            Condition.ArgumentIsNotNull(property, nameof(property));
            var display = property.GetCustomAttribute<DisplayFormatAttribute>(true);
            format = display?.DataFormatString;
            formatProvider = format == null ? null : CultureInfo.CurrentCulture;
            if (format != null && format.StartsWith("{0:") && format.EndsWith("}"))
            {
                format = format.Substring(3, format.Length - 4);
            }
            return format != null;
        }

        /// <summary>
        /// Reads the value of the object's property; false (value unchanged) when it cannot be
        /// read.
        /// </summary>
        public static bool TryGetValue(this PropertyInfo property, object obj, ref object value)
        {
            if (property == null || obj == null || !property.CanRead || property.GetIndexParameters().Length > 0
                || !property.DeclaringType.IsInstanceOfType(obj))
            {
                return false;
            }
            try
            {
                value = property.GetValue(obj, null);
                return true;
            }
            catch (TargetInvocationException)
            {
                return false;
            }
        }
    }
}
