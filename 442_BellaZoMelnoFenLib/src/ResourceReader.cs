/*
 * Reads a resource by reflection from the static ResourceManager property of a given resources
 * type, public or not.
 */
using System;
using System.Reflection;
using System.Resources;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Reads a named resource through the static ResourceManager of a generated Resources class.
    /// </summary>
    internal static class ResourceReader
    {
        /// <summary>
        /// Returns null instead of failing when the type or name is missing, when the type has no
        /// ResourceManager property, or when the name is unknown.
        /// </summary>
        public static object GetObject(Type resources, string name)
        {
            if (resources == null || string.IsNullOrEmpty(name))
            {
                return null;
            }

            var flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            var manager = (ResourceManager)resources.GetProperty("ResourceManager", flags)?.GetValue(null, null);
            return manager?.GetObject(name);
        }

        /// <summary>
        /// Returns null when the resource exists but is not a string.
        /// </summary>
        public static string GetString(Type resources, string name) => GetObject(resources, name) as string;
    }
}
