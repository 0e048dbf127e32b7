/*
 * Writes a small Word 2003 XML template with three merge fields to a temp folder, runs the
 * InvoiceHost assembly under mono as its own process with the template's path as argument, and
 * checks what it prints. Only lines starting with "Word: " or "Dialog: " are compared; the full
 * output is the failure message.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Commitments.Tests
{
    [TestClass]
    public class InvoiceTest
    {
        /// <summary>
        /// Each merge field sits inside a bookmark of the same name, and the expected output lists
        /// the three fields in this order.
        /// </summary>
        private const string _Template =
            "<w:wordDocument xmlns:w=\"http://schemas.microsoft.com/office/word/2003/wordml\" xmlns:aml=\"http://schemas.microsoft.com/aml/2001/core\"><w:body><w:p>" +
            "<aml:annotation aml:id=\"0\" w:type=\"Word.Bookmark.Start\" w:name=\"EmpfaengerName\"/><w:fldSimple w:instr=\" MERGEFIELD EmpfaengerName \"><w:r><w:t>Name</w:t></w:r></w:fldSimple><aml:annotation aml:id=\"0\" w:type=\"Word.Bookmark.End\"/>" +
            "<aml:annotation aml:id=\"1\" w:type=\"Word.Bookmark.Start\" w:name=\"Belegnummer\"/><w:fldSimple w:instr=\" MERGEFIELD Belegnummer \"><w:r><w:t>0</w:t></w:r></w:fldSimple><aml:annotation aml:id=\"1\" w:type=\"Word.Bookmark.End\"/>" +
            "<aml:annotation aml:id=\"2\" w:type=\"Word.Bookmark.Start\" w:name=\"AbsenderName\"/><w:fldSimple w:instr=\" MERGEFIELD AbsenderName \"><w:r><w:t>Name</w:t></w:r></w:fldSimple><aml:annotation aml:id=\"2\" w:type=\"Word.Bookmark.End\"/>" +
            "</w:p></w:body></w:wordDocument>";

        /// <summary>
        /// 027 with 438: "Beleg erstellen" on a debtor's commitment hands its circle to the Word
        /// invoice, which fills the chosen template with the recipient's and the sender's contact
        /// and the document number, and shows it in Word (stand-in), run by the program started
        /// in a process of its own (InvoiceHost).
        /// </summary>
        [TestMethod]
        public void CreateVoucher_FillsTheWordTemplateOfTheInvoice()
        {
            var template = new FileInfo(Path.Combine(Path.GetTempPath(), "bellazo-commitments-tests", "Rechnung.dot"));
            // The folder must exist before the file is written; an existing folder is left as is.
            Directory.CreateDirectory(template.DirectoryName);
            File.WriteAllText(template.FullName, _Template);
            var start = new ProcessStartInfo("mono", "\"" + typeof(InvoiceHost).Assembly.Location + "\" \"" + template.FullName + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // The child's shared-library search then includes the program folder.
            start.EnvironmentVariables["LD_LIBRARY_PATH"] = ProgramFolder.Path;

            string output;
            using (var host = Process.Start(start))
            {
                // Output is read to the end before waiting for exit, so a full output pipe cannot
                // block the child while the test waits.
                output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
            }

            // Trim drops a trailing carriage return left by splitting on '\n'.
            var shown = output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Word: ") || l.StartsWith("Dialog: "));
            Assert.AreEqual("Word: Rechnung.dot: MERGEFIELD EmpfaengerName=Kunde A; MERGEFIELD Belegnummer=V1; MERGEFIELD AbsenderName=Muster GmbH", string.Join("\n", shown), output);
        }
    }
}
