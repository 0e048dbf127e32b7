using System;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib.Attributes
{
    /// <summary>
    /// Declares a context function on a plugin class for the objects of <see cref="Type"/>.
    /// Caption and Image name a resource of <see cref="Resources"/> or, without resources, a
    /// member of the plugin (default "Caption" and "Image"); Execute and CanExecute name public
    /// methods of the plugin (default "Execute" and "CanExecute").
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class ContextFunctionAttribute : Attribute
    {
        public ContextFunctionAttribute(Type type)
        {
            Type = type;
        }

        public string CanExecute { get; set; }

        public string Caption { get; set; }

        public ContextFunctionCategory Category { get; set; }

        public string Execute { get; set; }

        public string Image { get; set; }

        public string Rank { get; set; }

        public Type Resources { get; set; }

        public Keys Shortcut { get; set; }

        public Type Type { get; }
    }
}
