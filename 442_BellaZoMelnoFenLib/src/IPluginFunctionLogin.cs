using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Asks for login and password until a user is logged in.
    /// </summary>
    public interface IPluginFunctionLogin : IPlugin
    {
        void Login();
    }
}
