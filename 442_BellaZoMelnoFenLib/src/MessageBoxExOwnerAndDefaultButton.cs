using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The message boxes of <see cref="MessageBoxEx"/> with the default button chosen by the
    /// caller, and in front of a window that the caller names.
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

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
