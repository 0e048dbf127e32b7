using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BellaZo.MelnoFen.Lib
{
    public static class TypeExtension
    {
        /// <summary>
        /// The public instance properties; of an interface also those of the interfaces it
        /// extends.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetPublicProperties(this Type type)
        {
            Condition.ArgumentIsNotNull(type, nameof(type));
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            if (!type.IsInterface)
            {
                return type.GetProperties(flags);
            }
            return new[] { type }.Concat(type.GetInterfaces()).SelectMany(t => t.GetProperties(flags)).ToList();
        }
    }
}
