/*
 * Builds a modal substitute for MessageBox that shows long text in a scrolling, read-only text
 * box. The requested MessageBoxButtons set is turned into a list of dialog results, and each
 * result becomes a button with a German caption. The chosen default button becomes the form's
 * accept button and receives focus when the form is shown. The form is disposed after ShowDialog
 * returns the result of the clicked button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A message box for long texts: the text stands in a scrollable, read-only box above the
    /// buttons.
    /// </summary>
    public static class MessageBoxScrollable
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) =>
            Show(text, caption, buttons, icon, MessageBoxDefaultButton.Button1);

        /// <summary>
        /// The form is created per call and disposed by the using block, so nothing outlives the
        /// dialog.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            using (var form = new Form())
            {
                form.Text = caption;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowInTaskbar = false;
                form.MinimizeBox = false;
                form.Size = new Size(520, 360);
                // Line breaks are first reduced to LF and then all turned into CRLF, so text with
                // mixed endings breaks correctly in the multiline box. A null text shows as empty.
                var textBox = new TextBox
                {
                    Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = true,
                    Dock = DockStyle.Fill, Text = (text ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n")
                };
                // With right-to-left flow, the first button added appears rightmost, which is why
                // the loop below runs backwards.
                var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40, Padding = new Padding(4) };
                var results = GetResults(buttons);
                Button first = null;
                // Adding results from last to first means the buttons read left to right in the
                // order of GetResults, while panel.Controls[0] holds the last result.
                for (var i = results.Length - 1; i >= 0; i--)
                {
                    var button = new Button { Text = GetText(results[i]), DialogResult = results[i], Width = 88 };
                    panel.Controls.Add(button);
                    // MessageBoxDefaultButton values are multiples of 256, so dividing gives index
                    // 0, 1 or 2. Example: YesNoCancel with Button2 gives index 1, so "No" becomes
                    // the default. An index beyond the buttons leaves first null until i reaches
                    // 0, so the leftmost button is then the default.
                    if (i == (int)defaultButton / 256 || (first == null && i == 0))
                    {
                        first = button;
                    }
                }
                form.Controls.Add(textBox);
                form.Controls.Add(panel);
                form.AcceptButton = first;
                // Escape triggers the last button: Cancel for OKCancel, YesNoCancel and
                // RetryCancel, No for YesNo, Ignore for AbortRetryIgnore, and OK when it is the
                // only button.
                form.CancelButton = (IButtonControl)panel.Controls[0];
                form.Shown += (sender, e) => first?.Focus();
                return form.ShowDialog();
            }
        }

        /// <summary>
        /// Any value not listed, including OK, yields a single OK button.
        /// </summary>
        private static DialogResult[] GetResults(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.YesNo:
                    return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.YesNoCancel:
                    return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.RetryCancel:
                    return new[] { DialogResult.Retry, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                default:
                    return new[] { DialogResult.OK };
            }
        }

        private static string GetText(DialogResult result)
        {
            switch (result)
            {
                case DialogResult.Yes:
                    return "Ja";
                case DialogResult.No:
                    return "Nein";
                case DialogResult.Cancel:
                    return "Abbrechen";
                case DialogResult.Retry:
                    return "Wiederholen";
                case DialogResult.Abort:
                    return "Abbrechen";
                case DialogResult.Ignore:
                    return "Ignorieren";
                default:
                    return "OK";
            }
        }
    }
}
