using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A test a connection must pass before the program opens it; the tests run by ascending
    /// rank.
    /// </summary>
    public interface IPluginTestDatabaseConnection : IPlugin
    {
        string Caption { get; }

        int Rank { get; }

        TestDatabaseConnectionResult TestDatabaseConnection(DatabaseConnectionInfo connectionInfo);
    }
}
