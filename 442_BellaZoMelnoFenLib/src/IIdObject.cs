namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object with a database id.
    /// </summary>
    public interface IIdObject
    {
        int Id { get; }

        /// <summary>
        /// True once the object is stored in the database.
        /// </summary>
        bool IsPersisted { get; }
    }
}
