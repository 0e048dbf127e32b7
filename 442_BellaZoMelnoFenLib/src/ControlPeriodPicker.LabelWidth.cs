using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlPeriodPicker
    {
        /// <summary>
        /// The space left of the pickers, so that they line up with the fields of rows that begin
        /// with a label of that width.
        /// </summary>
        [DefaultValue(0)]
        public int LabelWidth
        {
            get { return Padding.Left; }
            set { Padding = new Padding(value, Padding.Top, Padding.Right, Padding.Bottom); }
        }
    }
}
