using System;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Declares a right on a plugin class: its path, and caption and description read by name
    /// from a resources class (a name that is no resource stands as it is).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class AuthorizationItemAttribute : Attribute
    {
        public AuthorizationItemAttribute(Type resources, string caption, string description, string path)
        {
            Condition.ArgumentIsNotNull(path, nameof(path));
            Path = path;
            Caption = ResourceReader.GetString(resources, caption) ?? caption ?? string.Empty;
            Description = ResourceReader.GetString(resources, description) ?? description ?? string.Empty;
        }

        public string Caption { get; }

        public string Description { get; }

        /// <summary>
        /// The depth of the path: 0 for "a", 1 for "a/b".
        /// </summary>
        public int Level => Path.Count(c => c == '/');

        public string Path { get; }
    }
}
