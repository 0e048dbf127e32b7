namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A stored tag of a target object (e.g. an accounting circle): its kind and value; deleted
    /// tags no longer apply.
    /// </summary>
    public class Tag<T> : UserDeletableObject where T : class, IIdObject
    {
        public Tag(int targetId, string kind, string value)
        {
            Condition.ArgumentIs(kind, k => !string.IsNullOrEmpty(k), nameof(kind));
            TargetId = targetId;
            Kind = kind;
            Value = value ?? string.Empty;
        }

        public Tag(T target, string kind, string value)
            : this(target?.Id ?? 0, kind, value)
        {
            Target = target;
        }

        public string Kind { get; }

        /// <summary>
        /// The target, when the tag was made for it here; tags read from the database know only
        /// the target's id.
        /// </summary>
        public T Target { get; }

        public int TargetId { get; }

        public string Value { get; }

        public override string ToString() => Kind + Properties.Resources.TagValueSeparator + Value;
    }
}
