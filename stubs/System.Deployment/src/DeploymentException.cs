// Stand-in for ClickOnce's exceptions under Mono, written for this project from its caller (256),
// which tells them apart by type.
namespace System.Deployment.Application
{
    public class DeploymentException : SystemException
    {
        public DeploymentException(string message)
            : base(message)
        {
        }
    }

    public class InvalidDeploymentException : DeploymentException
    {
        public InvalidDeploymentException(string message)
            : base(message)
        {
        }
    }

    public class DeploymentDownloadException : DeploymentException
    {
        public DeploymentDownloadException(string message)
            : base(message)
        {
        }
    }

    public class CompatibleFrameworkMissingException : DeploymentException
    {
        public CompatibleFrameworkMissingException(string message)
            : base(message)
        {
        }
    }
}
