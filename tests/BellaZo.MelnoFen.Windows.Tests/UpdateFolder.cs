using System;
using System.IO;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// The update folder on this machine that App.config names as BellaZoSetupUrl (apart from
    /// the other test projects' folder, whose programs must find themselves up to date at their
    /// start): the program's deployment (its Uid) with version.txt, the setups and the Excel
    /// add-ins of that version.
    /// </summary>
    internal static class UpdateFolder
    {
        public const string Path = "/tmp/bellazo-windows-tests-setup";

        public const string Deployment = Path + "/8B304514-BF90-46c5-8848-F57014EF9525";

        /// <summary>
        /// Publishes a version newer than the running program's.
        /// </summary>
        public static Version PublishNewerVersion()
        {
            var current = new Version(Application.ProductVersion);
            var newer = new Version(current.Major + 1, 0, 0, 0);
            Directory.CreateDirectory(Deployment);
            File.WriteAllText(System.IO.Path.Combine(Deployment, "version.txt"), newer + Environment.NewLine);
            return newer;
        }

        /// <summary>
        /// Where the user saves a download: a file of that name that does not exist yet.
        /// </summary>
        public static string Destination(string fileName)
        {
            var destination = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bellazo-windows-tests", fileName);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(destination));
            File.Delete(destination);
            return destination;
        }
    }
}
