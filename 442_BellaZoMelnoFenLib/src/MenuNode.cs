using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// One entry of the main menu: either a defined entry (a group that holds other entries) or a
    /// registered function, which supplies caption and image.
    /// </summary>
    public class MenuNode
    {
        public MenuNode(string path, string caption, string description, Image image, bool group, Keys shortcutKeys)
        {
            Level = PathNode.GetLevel(path);
            Path = path;
            Caption = caption;
            Description = description;
            Image = image;
            Group = group;
            ShortcutKeys = shortcutKeys;
        }

        public MenuNode(string path, IPluginFunction function)
            : this(path, function?.Caption ?? PathNode.GetName(path), null, function?.Image, false, Keys.None)
        {
            Condition.ArgumentIsNotNull(function, nameof(function));
            Function = function;
        }

        public string Caption { get; }

        public string Description { get; }

        public IPluginFunction Function { get; }

        /// <summary>
        /// True for a defined entry that groups other entries, false for a function.
        /// </summary>
        public bool Group { get; }

        public Image Image { get; }

        /// <summary>
        /// Depth of the path: "/a" is 1, "/a/b" is 2.
        /// </summary>
        public int Level { get; }

        public string Path { get; }

        public Keys ShortcutKeys { get; }
    }
}
