using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace BellaZo.Tests.Shared
{
    /// <summary>
    /// Test helper: the program folder bin/ at the repository's root, where the kernel loads the
    /// plugins from. The tests reference the program parts without copying them, and resolve them
    /// from there, so that the tests and the kernel share one copy of each assembly.
    /// </summary>
    public static class ProgramFolder
    {
        // The deployment's Uid (256's resources): the folder of version.txt below the update folder.
        private const string _DEPLOYMENT_UID = "8B304514-BF90-46c5-8848-F57014EF9525";

        private static bool _registered;

        public static string Path { get; } = FindPath();

        public static void Register()
        {
            if (_registered)
            {
                return;
            }

            _registered = true;
            Directory.SetCurrentDirectory(Path);

            // The program keeps its settings and connection list in the user's folders: each
            // test process keeps its own, apart from the user's.
            var home = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bellazo-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.Combine(home, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.Combine(home, "data"));

            // The update folder of the tests' config (Shared/App.config) offers the running
            // version, so that the update check at the start finds the program up to date.
            var setup = ConfigurationManager.AppSettings["BellaZoSetupUrl"];
            if (setup != null && setup.StartsWith("file://", StringComparison.Ordinal))
            {
                var folder = System.IO.Path.Combine(new Uri(setup).LocalPath, _DEPLOYMENT_UID);
                Directory.CreateDirectory(folder);
                // Test processes run side by side and share the folder: the file is written only
                // where it doesn't hold the version, beside it and renamed onto it, so that a
                // program starting in another process never reads it emptied (256 then tells of an
                // update problem instead of starting).
                var file = System.IO.Path.Combine(folder, "version.txt");
                var version = System.Windows.Forms.Application.ProductVersion;
                if (!File.Exists(file) || File.ReadAllText(file) != version)
                {
                    var written = file + "." + Guid.NewGuid().ToString("N");
                    File.WriteAllText(written, version);
                    try
                    {
                        File.Move(written, file);
                    }
                    catch (IOException)
                    {
                        File.Replace(written, file, null);
                    }
                }
            }
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                var name = new AssemblyName(args.Name).Name;
                foreach (var extension in new[] { ".dll", ".exe" })
                {
                    var file = System.IO.Path.Combine(Path, name + extension);
                    if (File.Exists(file))
                    {
                        return Assembly.LoadFrom(file);
                    }
                }

                return null;
            };
        }

        private static string FindPath()
        {
            var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (directory != null && !File.Exists(System.IO.Path.Combine(directory.FullName, "BellaZo.sln")))
            {
                directory = directory.Parent;
            }

            if (directory == null)
            {
                throw new InvalidOperationException("Das Programmverzeichnis bin/ wurde nicht gefunden.");
            }

            return System.IO.Path.Combine(directory.FullName, "bin");
        }
    }
}
