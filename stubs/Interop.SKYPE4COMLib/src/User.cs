// Stand-in for Skype4COM's User (the current user's profile): no Skype credit.
namespace SKYPE4COMLib
{
    public class User
    {
        public int Balance => 0;
    }
}
