using System;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Declares a main-menu entry on a plugin class; caption, description and image are the names
    /// of resources of the given Resources class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class MenuItemAttribute : Attribute
    {
        private readonly string _captionName;
        private readonly string _descriptionName;
        private readonly Type _resources;

        public MenuItemAttribute(Type resources, string captionName, string descriptionName, string path)
        {
            _resources = resources;
            _captionName = captionName;
            _descriptionName = descriptionName;
            Path = path;
        }

        public string Caption => ResourceReader.GetString(_resources, _captionName) ?? _captionName;

        public string Description => ResourceReader.GetString(_resources, _descriptionName) ?? _descriptionName;

        public Image Image => ResourceReader.GetObject(_resources, ImageName) as Image;

        /// <summary>
        /// Name of an image resource of the Resources class.
        /// </summary>
        public string ImageName { get; set; }

        public int Level => PathNode.GetLevel(Path);

        public string Path { get; }

        public Keys Shortcut { get; set; }
    }
}
