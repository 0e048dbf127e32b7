using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public partial class ComboBoxMelnoFen
    {
        /// <summary>
        /// The border as the designer code sets it; the box keeps the system's border.
        /// </summary>
        [DefaultValue(BorderStyle.Fixed3D)]
        public BorderStyle BorderStyle { get; set; } = BorderStyle.Fixed3D;

        /// <summary>
        /// The drawing mode as the designer code sets it; the box draws each entry by its first
        /// column in every mode.
        /// </summary>
        [DefaultValue(DrawModeEnum.Normal)]
        public new DrawModeEnum DrawMode { get; set; }
    }
}
