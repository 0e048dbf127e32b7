using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// The management window of the accounting core (clients, account types, classes and
    /// accounts): other functions hang themselves into its menu
    /// (<see cref="IPluginFunctionExtensible"/>), and calling it with an object opens the window
    /// at that object.
    /// </summary>
    public interface IPluginManagement : IPluginFunction, IPluginFunctionExtensible
    {
    }
}
