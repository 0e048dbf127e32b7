namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// What a new tag of a target object is to hold: the target, the kind of tag and its value.
    /// </summary>
    public class TagParams<T> : IPackageExecutionObject
    {
        public string Kind { get; set; }

        public T Target { get; set; }

        public string Value { get; set; }
    }
}
