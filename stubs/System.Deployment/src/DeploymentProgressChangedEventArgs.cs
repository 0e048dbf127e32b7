// Stand-in for ClickOnce's update progress under Mono, written for this project from its caller
// (256). The state values are those of the net48 reference assembly that 256 is compiled against.
using System.ComponentModel;

namespace System.Deployment.Application
{
    public enum DeploymentProgressState
    {
        DownloadingDeploymentInformation = 0,
        DownloadingApplicationInformation = 1,
        DownloadingApplicationFiles = 2
    }

    public delegate void DeploymentProgressChangedEventHandler(object sender, DeploymentProgressChangedEventArgs e);

    public class DeploymentProgressChangedEventArgs : ProgressChangedEventArgs
    {
        internal DeploymentProgressChangedEventArgs(int progressPercentage, long bytesCompleted, long bytesTotal, DeploymentProgressState state)
            : base(progressPercentage, null)
        {
            BytesCompleted = bytesCompleted;
            BytesTotal = bytesTotal;
            State = state;
        }

        public long BytesCompleted { get; }

        public long BytesTotal { get; }

        public DeploymentProgressState State { get; }
    }
}
