using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Asks the user for a new database and creates it.
    /// </summary>
    public interface IPluginCreateDatabase : IPlugin
    {
        /// <returns>the connection to the new database with the program's user; null when
        /// nothing was created</returns>
        DatabaseConnectionInfo CreateDatabase();
    }
}
