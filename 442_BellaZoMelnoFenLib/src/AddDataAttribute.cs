using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Marks a method of a window that takes the objects the window works with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public sealed class AddDataAttribute : Attribute
    {
        public AddDataAttribute(AddDataEnum kind)
        {
            Kind = kind;
        }

        public AddDataEnum Kind { get; }
    }
}
