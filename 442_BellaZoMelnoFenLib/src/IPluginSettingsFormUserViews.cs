using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Keeps the views that the current user saved for a window, by the window's name.
    /// </summary>
    public interface IPluginSettingsFormUserViews : IPlugin
    {
        IEnumerable<UserView> GetUserViews(string formName);

        void RemoveUserView(string formName, string viewName);

        void SaveUserView(string formName, UserView view);
    }
}
