using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Tests.Shared
{
    /// <summary>
    /// The program's start for the test assemblies that link this file: once per test process, on
    /// a new database that holds the scripts of 260 alone; those of the other parts come in at the
    /// start's migration question.
    /// </summary>
    [TestClass]
    public static class AssemblySetup
    {
        [AssemblyInitialize]
        public static void Initialize(TestContext context)
        {
            ProgramFolder.Register();
            Start();
        }

        [AssemblyCleanup]
        public static void Cleanup() => ProgramWithDatabase.Stop();

        /// <summary>
        /// Kept apart, so that the program's types load only once ProgramFolder resolves them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Start() => ProgramWithDatabase.Start();
    }
}
