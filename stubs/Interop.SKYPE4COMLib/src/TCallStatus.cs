// Stand-in for Skype4COM's call states, the two the stand-in uses.
namespace SKYPE4COMLib
{
    public enum TCallStatus
    {
        clsInProgress = 5,
        clsLocalHold = 8
    }
}
