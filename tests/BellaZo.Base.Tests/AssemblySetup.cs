using System;
using System.IO;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public static class AssemblySetup
    {
        [AssemblyInitialize]
        public static void Initialize(TestContext context)
        {
            ProgramFolder.Register();
            // The program keeps its connection list in the user's application data: the tests
            // keep theirs apart from the user's.
            var folder = Path.Combine(Path.GetTempPath(), "bellazo-base-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }
    }
}
