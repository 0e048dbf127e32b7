using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Message boxes in front of the window that the caller names; a window no longer shown (a
    /// dialog just closed) owns none, since Mono's X11 layer fails on such an owner.
    /// </summary>
    public static partial class MessageBoxEx
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return owner is Control control && (control.IsDisposed || !control.Visible)
                ? MessageBox.Show(text, caption, buttons, icon)
                : MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
