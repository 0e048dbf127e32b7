/*
 * Builds a text error report with the product name and version, the OS and runtime version and the
 * local time, followed by the message and optionally the text of an attachment. The report is
 * saved as a time-stamped file in the temporary folder and its path is traced. When mail is
 * requested, a mailto link to the support address is opened with the file path and message in the
 * body. If no mail program can be started, a message box tells the user which file to send.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Writes an error report (message, attachment, program and system) into a file of the
    /// temporary folder and, when asked, opens a mail of it to the support in the user's mail
    /// program, naming the file to attach.
    /// </summary>
    public sealed partial class PluginReportException : Plugin, IPluginReportException
    {
        public const string SUPPORT_ADDRESS = "support@vendor.example";

        /// <summary>
        /// Uses the exception's full text from GetCompletInformation and always offers the mail.
        /// </summary>
        public void Report(Exception exception) => Report(exception.GetCompletInformation(), null, true);

        public void Report(string message, Attachment attachment, bool sendMail)
        {
            var report = new StringBuilder()
                .AppendLine(Application.ProductName + " " + Application.ProductVersion)
                .AppendLine(Environment.OSVersion + ", .NET " + Environment.Version)
                .AppendLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
                .AppendLine()
                .AppendLine(message);
            if (attachment != null)
            {
                // The attachment is read as text, and disposing the StreamReader also closes its
                // ContentStream, so the attachment cannot be read again afterwards.
                using (var reader = new StreamReader(attachment.ContentStream))
                {
                    report.AppendLine().AppendLine(attachment.Name + ":").AppendLine(reader.ReadToEnd());
                }
            }
            // The name has one-second resolution, so a second report within the same second
            // replaces the first file.
            var file = Path.Combine(Path.GetTempPath(), "BellaZo-Fehlerbericht-" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt");
            File.WriteAllText(file, report.ToString());
            Trace.WriteLine("Fehlerbericht: " + file);
            if (sendMail)
            {
                // A mailto link cannot carry the file, so the body names its path for the user to
                // attach by hand.
                var body = "Der Fehlerbericht steht in der Datei " + file + ".\n\n" + message;
                try
                {
                    // The body is passed through LeftMax(1500) before escaping, and the subject
                    // and body are URI-escaped so that line breaks and special characters survive
                    // in the link.
                    Process.Start("mailto:" + SUPPORT_ADDRESS + "?subject=" + Uri.EscapeDataString("Fehlerbericht " + Application.ProductName)
                        + "&body=" + Uri.EscapeDataString(body.LeftMax(1500)));
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                    MessageBox.Show("Bitte senden Sie den Fehlerbericht " + file + " an " + SUPPORT_ADDRESS + ".", "Fehlerbericht",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }
}
