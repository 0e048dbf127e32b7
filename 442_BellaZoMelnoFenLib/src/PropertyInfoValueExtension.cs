using System.Reflection;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Reads a property's value into an out variable (null when it cannot be read).
    /// </summary>
    public static class PropertyInfoValueExtension
    {
        public static bool TryGetValue(this PropertyInfo property, object obj, out object value)
        {
            value = null;
            return PropertyInfoExtension.TryGetValue(property, obj, ref value);
        }
    }
}
