using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Enables the menu entry at MenuPath only while the right at AuthorizationPath is granted;
    /// with Intermediate an open (null) access counts as granted.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class MenuItemAuthorizationAttribute : Attribute
    {
        public MenuItemAuthorizationAttribute(string menuPath, string authorizationPath, bool intermediate)
        {
            MenuPath = menuPath;
            AuthorizationPath = authorizationPath;
            Intermediate = intermediate;
        }

        public string AuthorizationPath { get; }

        public bool Intermediate { get; }

        public string MenuPath { get; }
    }
}
