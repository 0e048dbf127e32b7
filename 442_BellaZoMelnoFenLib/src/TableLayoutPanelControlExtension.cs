using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public static class TableLayoutPanelControlExtension
    {
        /// <summary>
        /// Whether the row of the control is shown (TableLayoutPanelExtension.SetRowVisible).
        /// </summary>
        public static bool IsVisibleRow(this TableLayoutPanel panel, Control control)
        {
            Condition.ArgumentIsNotNull(panel, nameof(panel));
            Condition.ArgumentIsNotNull(control, nameof(control));
            return panel.IsVisibleRow(panel.GetRow(control));
        }
    }
}
