namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object with a database id.
    /// </summary>
    public interface IIdObject
    {
        /// <summary>
        /// Set by the model or the data layer once the object is stored.
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// True once the object is stored in the database.
        /// </summary>
        bool IsPersisted { get; }

        /// <summary>
        /// Not (yet) stored as booked data: new, or held apart like drafts.
        /// </summary>
        bool IsDynamic { get; }
    }
}
