namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the stored objects: the model sets the id once the object is stored or read.
    /// </summary>
    public abstract class IdObject : IIdObject
    {
        public int Id { get; set; }

        /// <summary>
        /// Not (yet) stored as booked data: new, or held apart like drafts (negative ids).
        /// </summary>
        public bool IsDynamic => !IsPersisted;

        public bool IsPersisted => Id > 0;
    }
}
