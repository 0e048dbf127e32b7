// Stand-in for Skype4COM's Client: the stand-in client always runs.
namespace SKYPE4COMLib
{
    public class Client
    {
        public bool IsRunning => true;
    }
}
