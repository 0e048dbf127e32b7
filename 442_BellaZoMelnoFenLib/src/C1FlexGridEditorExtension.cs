using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Limits of the text typed into a grid's cell editor.
    /// </summary>
    public static class C1FlexGridEditorExtension
    {
        /// <summary>
        /// Cuts the text of the open text editor to the given length, the caret at its end.
        /// </summary>
        public static void LimitEditorTextTo(this C1FlexGrid grid, int length)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            if (grid.Editor is TextBoxBase textBox && textBox.TextLength > length)
            {
                textBox.Text = textBox.Text.Substring(0, length);
                textBox.SelectionStart = length;
            }
        }
    }
}
