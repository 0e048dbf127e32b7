// Stand-in for Skype4COM's Call: a placed call that stays in progress until held.
namespace SKYPE4COMLib
{
    public class Call
    {
        internal Call(string partnerHandle)
        {
            PartnerHandle = partnerHandle;
            Status = TCallStatus.clsInProgress;
        }

        public string PartnerHandle { get; }

        public TCallStatus Status { get; private set; }

        public void Hold()
        {
            Status = TCallStatus.clsLocalHold;
        }
    }
}
