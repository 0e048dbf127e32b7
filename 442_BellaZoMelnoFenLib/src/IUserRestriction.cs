namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Grants a user access to an object whose access is restricted (see <see cref="UserRestriction"/>).
    /// </summary>
    public interface IUserRestriction : IUserDeletableObject
    {
        IUserDeletableObject Restricted { get; }

        User User { get; }
    }
}
