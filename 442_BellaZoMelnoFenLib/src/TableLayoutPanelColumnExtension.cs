/*
 * Shows or hides one column of a TableLayoutPanel by setting it to an absolute width or to 0, and
 * toggles the visibility of the controls placed in that column.
 */
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public static class TableLayoutPanelColumnExtension
    {
        /// <summary>
        /// Shows the column with the width given (absolute) or hides it (width 0), with its
        /// controls.
        /// </summary>
        public static void SetColumnVisible(this TableLayoutPanel panel, int column, bool visible, float width)
        {
            Condition.ArgumentIsNotNull(panel, nameof(panel));
            panel.SuspendLayout();
            // Missing styles are filled in with AutoSize first, so the index is valid; for column
            // 3 with two styles, two are added before column 3 is set.
            while (panel.ColumnStyles.Count <= column)
            {
                panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            }
            panel.ColumnStyles[column] = new ColumnStyle(SizeType.Absolute, visible ? width : 0);
            // GetColumn returns the starting column, so a control spanning into this column from
            // an earlier one keeps its visibility.
            foreach (Control control in panel.Controls)
            {
                if (panel.GetColumn(control) == column)
                {
                    control.Visible = visible;
                }
            }
            panel.ResumeLayout();
        }
    }
}
