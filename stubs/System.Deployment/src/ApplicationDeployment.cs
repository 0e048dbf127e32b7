// Stand-in for ClickOnce's ApplicationDeployment under Mono, written for this project from its
// caller (256): there is no ClickOnce here, so no program is ever network deployed, and asking for
// the current deployment fails as it does for a program that was not installed by ClickOnce.
using System.ComponentModel;

namespace System.Deployment.Application
{
    public sealed class ApplicationDeployment
    {
        private ApplicationDeployment()
        {
        }

        public event DeploymentProgressChangedEventHandler UpdateProgressChanged;

        public event AsyncCompletedEventHandler UpdateCompleted;

        public static bool IsNetworkDeployed
        {
            get { return false; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidDeploymentException("Die Anwendung ist nicht über ClickOnce bereitgestellt."); }
        }

        public UpdateCheckInfo CheckForDetailedUpdate()
        {
            throw new InvalidDeploymentException("Die Anwendung ist nicht über ClickOnce bereitgestellt.");
        }

        public void UpdateAsync()
        {
            throw new InvalidDeploymentException("Die Anwendung ist nicht über ClickOnce bereitgestellt.");
        }
    }
}
