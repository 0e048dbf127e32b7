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
            Start();
        }

        [AssemblyCleanup]
        public static void Cleanup() => ProgramWithDatabase.Stop();

        /// <summary>
        /// Kept apart, so that the program's types load only once ProgramFolder resolves them. The
        /// database holds only the scripts of 260: those of 357 come in at the start's migration
        /// question.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Start() => ProgramWithDatabase.Start();
    }
}
