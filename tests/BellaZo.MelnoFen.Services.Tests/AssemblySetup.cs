using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Services.Tests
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
        /// Kept apart, so that the program's types load only once ProgramFolder resolves them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Start() => ProgramWithDatabase.Start();
    }
}
