using System;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Asks for login and password until a user is logged in; UserLoggedIn follows each login.
    /// </summary>
    public interface IPluginFunctionLogin : IPlugin
    {
        event EventHandler UserLoggedIn;

        void Login();
    }
}
