/*
 * Collects context extensions for a Context whenever its ToolStripSet event fires, and hands them
 * to that Context in one call. It uses two sources. Plugins implementing IPluginContextFunction
 * supply their extensions directly through GetExtensions. Plugins carrying
 * ContextFunctionAttribute get one reflected ContextFunction<T> per attribute. Init must run
 * first, because it is the only place the handler is attached.
 */
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System;
using System.Linq;

using System.Collections.Generic;


namespace BellaZo.MelnoFen.DistributeContextFunctions
{
    public sealed class PluginDistributeContextFunctions : Plugin
    {
        public override void Init()
        {
            Context.ToolStripSet += Context_ToolStripSet;
        }

        void Context_ToolStripSet(object sender, EventArgs e)
        {
            // The sender is cast directly, so an event raised with a sender that is not a Context
            // throws InvalidCastException.
            Context o = (Context)sender;

            var extensions = from f in Kernel.GetPlugins<IPluginContextFunction>() from ex in f.GetExtensions() select ex;
            List<IContextExtension> contextFunctions = extensions.ToList();
            // Attribute-defined functions are appended after the interface-supplied ones, so they
            // come later in the array passed on.
            contextFunctions.AddRange(GetAttributeDefinedContextFunctions());

            o.AddContextFunction(contextFunctions.ToArray());
        }

        private static IContextExtension CreateContextFunction(global::MelnoFen.Kernel.Interfaces.IPlugin plugin, ContextFunctionAttribute attribute)
        {
            // Closes ContextFunction<> over attribute.Type: a Type of string yields
            // ContextFunction<string>. A value type breaks the class constraint, and
            // MakeGenericType then throws.
            return (IContextExtension)Activator.CreateInstance(typeof(ContextFunction<>).MakeGenericType(attribute.Type), plugin, attribute);
        }

        private static IEnumerable<IContextExtension> CreateContextFunctions(global::MelnoFen.Kernel.Interfaces.IPlugin plugin)
        {
            return from ContextFunctionAttribute attribute in GetContextFunctionAttributes(plugin)
                   select CreateContextFunction(plugin, attribute);
        }

        IEnumerable<IContextExtension> GetAttributeDefinedContextFunctions()
        {
            return from plugin in Kernel.GetPluginsByAttribute<ContextFunctionAttribute>()
                   from function in CreateContextFunctions(plugin)
                   select function;
        }

        private static IEnumerable<ContextFunctionAttribute> GetContextFunctionAttributes(global::MelnoFen.Kernel.Interfaces.IPlugin plugin)
        {
            // With inherit set to false, attributes declared only on a base class are ignored. A
            // plugin type with several attributes yields several functions.
            return plugin.GetType().GetCustomAttributes(typeof(ContextFunctionAttribute), false).OfType<ContextFunctionAttribute>();
        }
    }
}
