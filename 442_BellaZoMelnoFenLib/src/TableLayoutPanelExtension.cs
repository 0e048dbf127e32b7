using System;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Shows and hides rows of a TableLayoutPanel: a visible row gets the given absolute height
    /// and shows its controls, a hidden row gets height 0.
    /// </summary>
    public static class TableLayoutPanelExtension
    {
        /// <summary>
        /// The height of the visible rows of absolute size, plus the panel's padding if asked.
        /// </summary>
        public static int GetPreferredHeight(this TableLayoutPanel panel, bool includePadding = false)
        {
            var height = panel.RowStyles.Cast<RowStyle>().Where(s => s.SizeType == SizeType.Absolute).Sum(s => (int)s.Height);
            return includePadding ? height + panel.Padding.Top + panel.Padding.Bottom : height;
        }

        /// <summary>
        /// A row without a style of its own sizes to its controls, so it is visible.
        /// </summary>
        public static bool IsVisibleRow(this TableLayoutPanel panel, int row) =>
            row >= panel.RowStyles.Count || !(panel.RowStyles[row].SizeType == SizeType.Absolute && panel.RowStyles[row].Height == 0);

        /// <summary>
        /// Rows before the row that have no style of their own (a table laid out from resources,
        /// which Mono cannot read) get the style of such rows, AutoSize. A control that spans
        /// further rows stays shown in them.
        /// </summary>
        public static void SetRowVisible(this TableLayoutPanel panel, int row, bool visible, int height)
        {
            Condition.ArgumentIs(row, r => r >= 0 && (r < Math.Max(panel.RowCount, panel.RowStyles.Count) || panel.Controls.Cast<Control>().Any(c => panel.GetRow(c) == r)), nameof(row));
            panel.SuspendLayout();
            while (panel.RowStyles.Count <= row)
            {
                panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            panel.RowStyles[row] = new RowStyle(SizeType.Absolute, visible ? height : 0);
            foreach (Control control in panel.Controls)
            {
                if (panel.GetRow(control) == row && panel.GetRowSpan(control) <= 1)
                {
                    control.Visible = visible;
                }
            }
            panel.ResumeLayout();
        }

        /// <summary>
        /// Shows or hides the row of the control.
        /// </summary>
        public static void SetRowVisible(this TableLayoutPanel panel, Control control, bool visible, int height) =>
            panel.SetRowVisible(panel.GetRow(control), visible, height);

        /// <summary>
        /// Hides the row of the control.
        /// </summary>
        public static void HideRow(this TableLayoutPanel panel, Control control) =>
            panel.SetRowVisible(panel.GetRow(control), false, 0);

        /// <summary>
        /// Shows or hides every row the control spans.
        /// </summary>
        public static void SetRowsVisible(this TableLayoutPanel panel, Control control, bool visible, int height)
        {
            var first = panel.GetRow(control);
            for (var row = first; row < first + Math.Max(1, panel.GetRowSpan(control)); row++)
            {
                panel.SetRowVisible(row, visible, height);
            }
            control.Visible = visible;
        }
    }
}
