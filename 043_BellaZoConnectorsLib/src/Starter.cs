/*
 * Chooses how a communication entry is opened, by its type. Mail, Skype, web, Facebook and Xing
 * each have their own starter, and every other type falls back to copying the value to the
 * clipboard. The base Start does nothing.
 */
namespace BellaZo.Connectors.Lib
{
    public class Starter
    {
        public virtual void Start(ViewModelCommunication communication)
        {
        }

        public static Starter GetCommunicationStarter(CommunicationType type)
        {
            switch (type)
            {
                case CommunicationType.Mail:
                    return new StarterMail();
                case CommunicationType.Skype:
                    return new StarterSkypeCall();
                case CommunicationType.Web:
                    return new StarterWeb();
                case CommunicationType.Facebook:
                    return new StarterFacebook();
                case CommunicationType.Xing:
                    return new StarterXing();
                default:
                    return new StarterClipboard();
            }
        }
    }
}
