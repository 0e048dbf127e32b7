/*
 * Lists the distinct types of a plugin's public settable properties that carry
 * RequirementAttribute, found by reflection on its runtime type.
 */
namespace MelnoFen.Kernel.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using KernelAttributes = MelnoFen.Kernel.Attributes;
    using KernelInterfaces = MelnoFen.Kernel.Interfaces;

    public static class IPluginExtension
    {
        public static IEnumerable<Type> GetRequirements(this KernelInterfaces.IPlugin plugin)
        {
            List<Type> candidates = new List<Type>();

            foreach (var pi in plugin.GetType().GetProperties())
            {
                // Unlike MicroKernel.IsRequirement, this does not require an interface type, so
                // class-typed requirements are listed too.
                if ((pi.GetSetMethod() != null) 
                    && System.Attribute.IsDefined(pi, typeof(KernelAttributes.RequirementAttribute)))
                {
                    candidates.Add(pi.PropertyType);
                }
            }

            return candidates.Distinct();
        }
    }

}
