using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Message boxes in front of the active form with the button that has the focus.
    /// </summary>
    public static partial class MessageBoxEx
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            var owner = Form.ActiveForm;
            return owner != null && !owner.InvokeRequired
                ? MessageBox.Show(owner, text, caption, buttons, icon, defaultButton)
                : MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }
}
