using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Marks a plugin method (bool) or (bool, form) that is called with the access whenever the
    /// access to the right at Path changes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public sealed class AfterAuthorizationChangedAttribute : Attribute
    {
        public AfterAuthorizationChangedAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
