/*
 * Writes a small WordprocessingML template with three bookmarked fields into a temp folder. It
 * then starts WordHost's assembly under mono as a separate process, passing the template's path
 * and name=value pairs as arguments, and reads everything the process writes to standard output.
 * Only the lines with the two expected prefixes are kept and compared with one expected line,
 * which gives each field's instruction and its resulting value.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// The export into a Word template (266) with the Word stand-in, by the program started in a
    /// process of its own (WordHost): the fields in the template's bookmarks get the values of the
    /// bookmarks' names.
    /// </summary>
    [TestClass]
    public class WordTemplateExportTest
    {
        /// <summary>
        /// Three bookmarks each enclose one field, and each start is paired with its end by the
        /// same aml:id. Two are merge fields whose bookmark names match the arguments; the date
        /// field's bookmark gets no argument, so its text stays as written.
        /// </summary>
        private const string _Template =
            "<w:wordDocument xmlns:w=\"http://schemas.microsoft.com/office/word/2003/wordml\" xmlns:aml=\"http://schemas.microsoft.com/aml/2001/core\"><w:body><w:p>" +
            "<aml:annotation aml:id=\"0\" w:type=\"Word.Bookmark.Start\" w:name=\"Kunde\"/><w:fldSimple w:instr=\" MERGEFIELD Kunde \"><w:r><w:t>Kunde</w:t></w:r></w:fldSimple><aml:annotation aml:id=\"0\" w:type=\"Word.Bookmark.End\"/>" +
            "<aml:annotation aml:id=\"1\" w:type=\"Word.Bookmark.Start\" w:name=\"Betrag\"/><w:fldSimple w:instr=\" MERGEFIELD Betrag \"><w:r><w:t>0,00</w:t></w:r></w:fldSimple><aml:annotation aml:id=\"1\" w:type=\"Word.Bookmark.End\"/>" +
            "<aml:annotation aml:id=\"2\" w:type=\"Word.Bookmark.Start\" w:name=\"Datum\"/><w:fldSimple w:instr=\" DATE \"><w:r><w:t>01.01.2000</w:t></w:r></w:fldSimple><aml:annotation aml:id=\"2\" w:type=\"Word.Bookmark.End\"/>" +
            "</w:p></w:body></w:wordDocument>";

        [TestMethod]
        public void Export_FillsTheFieldsOfTheNamedBookmarks_AndShowsTheDocument()
        {
            var template = new FileInfo(Path.Combine(Path.GetTempPath(), "bellazo-windows-tests", "Rechnung.dot"));
            Directory.CreateDirectory(template.DirectoryName);
            File.WriteAllText(template.FullName, _Template);
            // Both paths are quoted in case the temp path contains spaces. The first value is
            // passed under a name in capitals while its bookmark is in mixed case, and the
            // expected line still shows that value, so the match is expected to ignore case.
            var start = new ProcessStartInfo("mono", "\"" + typeof(WordHost).Assembly.Location + "\" \"" + template.FullName + "\" KUNDE=Muster Betrag=119,00")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // LD_LIBRARY_PATH is set for the child process only, so that it searches the program
            // folder for native libraries.
            start.EnvironmentVariables["LD_LIBRARY_PATH"] = ProgramFolder.Path;

            string output;
            using (var host = Process.Start(start))
            {
                // Standard output is read to its end before waiting for the exit. Waiting first
                // could block if the child fills the pipe buffer and stops writing.
                output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
            }

            // The program's own lines on the console stay aside.
            var shown = output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Word: ") || l.StartsWith("Dialog: "));
            // The full output is the assertion message, so a failure also shows the lines the
            // filter dropped.
            Assert.AreEqual("Word: Rechnung.dot: MERGEFIELD Kunde=Muster; MERGEFIELD Betrag=119,00; DATE=01.01.2000", string.Join("\n", shown), output);
        }
    }
}
