using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Declares the form a main-menu entry opens.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class MenuItemFormAttribute : Attribute
    {
        public MenuItemFormAttribute(Type form, string path)
        {
            Form = form;
            Path = path;
        }

        /// <summary>
        /// Shows the form modal.
        /// </summary>
        public bool Dialog { get; set; }

        public Type Form { get; }

        /// <summary>
        /// Most forms open at once; zero is unlimited.
        /// </summary>
        public uint MaxOpen { get; set; }

        public string Path { get; }
    }
}
