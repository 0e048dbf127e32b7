namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A version of a user's data: password hash, fore and surname.
    /// </summary>
    public class UserData : UserCreatedObject
    {
        public UserData(User user, string passHash, string foreName, string surName)
        {
            Condition.ArgumentIsNotNull(user, nameof(user));
            User = user;
            PassHash = passHash;
            ForeName = foreName;
            SurName = surName;
        }

        public string ForeName { get; }

        public string PassHash { get; }

        public string SurName { get; }

        public User User { get; }
    }
}
