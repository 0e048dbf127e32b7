using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Helpers on enum values.
    /// </summary>
    public static class EnumExtension
    {
        /// <summary>
        /// The name of the member's [Display] attribute (read from its resource type, if given),
        /// else the member's name.
        /// </summary>
        public static string ToDisplayName(this Enum value)
        {
            Condition.ArgumentIsNotNull(value, nameof(value));
            var name = value.ToString();
            var display = value.GetType().GetField(name)?.GetCustomAttribute<DisplayAttribute>(false);
            return display?.GetName() ?? name;
        }
    }
}
