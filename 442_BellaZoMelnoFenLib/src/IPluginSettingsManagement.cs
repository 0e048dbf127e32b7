using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Named settings, for all users (user null) or for one user; each save keeps the earlier
    /// versions, the latest counts.
    /// </summary>
    public interface IPluginSettingsManagement : IPlugin
    {
        void ClearSetting(string name);

        void ClearSetting(string name, User user);

        string GetValue(string name);

        string GetValue(string name, User user);

        string[] GetValues(string name);

        string[] GetValues(string name, User user);

        void SaveSetting(string name, params string[] values);

        void SaveSetting(string name, User user, params string[] values);
    }
}
