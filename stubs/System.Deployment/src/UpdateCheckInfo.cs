// Stand-in for ClickOnce's UpdateCheckInfo under Mono, written for this project from its caller
// (256): what an update check found.
namespace System.Deployment.Application
{
    public class UpdateCheckInfo
    {
        internal UpdateCheckInfo(bool updateAvailable, Version availableVersion)
        {
            UpdateAvailable = updateAvailable;
            AvailableVersion = availableVersion;
        }

        public bool UpdateAvailable { get; }

        public Version AvailableVersion { get; }
    }
}
