namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A stored tag of a target object (e.g. an accounting circle): its kind and value; deleted
    /// tags no longer apply.
    /// </summary>
    public class Tag<T> : UserDeletableObject, INumberNameDescriptionObject where T : class, IIdObject
    {
        private string _userFriendlyDescription;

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
        public T Target { get; set; }

        public int TargetId { get; }

        public string Value { get; }

        /// <summary>
        /// The tag as the user reads it: the description of its kind (given by the tag's
        /// provider), else kind and value.
        /// </summary>
        public string UserFriendlyDescription
        {
            get { return _userFriendlyDescription ?? ToString(); }
            set { _userFriendlyDescription = value; }
        }

        string INumberNameDescriptionObject.Description => UserFriendlyDescription;

        string INumberNameDescriptionObject.Name => ToString();

        string INumberNameDescriptionObject.Number => Id.ToString();

        public override string ToString() => Kind + Properties.Resources.TagValueSeparator + Value;
    }
}
