using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlPeriodPicker
    {
        /// <summary>
        /// The width of the labels of the fields beside the picker, so that its days line up with
        /// their fields.
        /// </summary>
        public int LabelWidth
        {
            get { return Padding.Left; }
            set { Padding = new Padding(value, Padding.Top, Padding.Right, Padding.Bottom); }
        }

        /// <summary>
        /// The period as short text ("01.01.2024 - 31.12.2024"); a missing day stays empty.
        /// </summary>
        public string ToShortPeriodString()
        {
            return Begin?.ToShortDateString() + " - " + End?.ToShortDateString();
        }
    }
}
