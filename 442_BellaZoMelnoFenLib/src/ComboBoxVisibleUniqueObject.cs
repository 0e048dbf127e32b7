using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A drop-down list of objects, each held once, as grids use it for editing a cell: the
    /// captions of its columns (number, name) and a border style as the designer sets them. As a
    /// cell's editor it hands the grid the selected object.
    /// </summary>
    public class ComboBoxVisibleUniqueObject : ComboBoxVisibleUniqueObjectExtended, IC1EmbeddedEditor
    {
        [DefaultValue(BorderStyle.Fixed3D)]
        public BorderStyle BorderStyle { get; set; } = BorderStyle.Fixed3D;

        /// <summary>
        /// The width of the number column of the drop-down list.
        /// </summary>
        public int WidthColumnNumber { get; set; }

        public string[] Captions { get; set; } = new string[0];

        object IC1EmbeddedEditor.C1EditorGetValue() => Selected;
    }
}
