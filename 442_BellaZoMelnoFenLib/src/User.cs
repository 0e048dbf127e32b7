namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A user of the application, known by the login name.
    /// </summary>
    public class User : UserDeletableObject, INumberNameDescriptionObject
    {
        public User(string login)
        {
            Condition.ArgumentIsNotNull(login, nameof(login));
            Login = login;
        }

        public string Description => string.Empty;

        public string Login { get; }

        public string Name => Login;

        public string Number => Login;

        public override string ToString() => Login;
    }
}
