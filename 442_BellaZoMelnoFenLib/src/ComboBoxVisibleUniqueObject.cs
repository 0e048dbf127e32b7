using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A drop-down list of objects, each held once, as grids use it for editing a cell: the
    /// captions of its columns (number, name) and a border style as the designer sets them.
    /// </summary>
    public class ComboBoxVisibleUniqueObject : ComboBoxVisibleUniqueObjectExtended
    {
        [DefaultValue(BorderStyle.Fixed3D)]
        public BorderStyle BorderStyle { get; set; } = BorderStyle.Fixed3D;

        /// <summary>
        /// The width of the number column of the drop-down list.
        /// </summary>
        public int WidthColumnNumber { get; set; }

        public string[] Captions { get; set; } = new string[0];
    }
}
