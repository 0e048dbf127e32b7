namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A right as the plugins define it: its path ("a/b/c"), name and description.
    /// </summary>
    public class AuthorizationType : IHistoryObject
    {
        public AuthorizationType(string path, string name, string description)
        {
            Condition.ArgumentIsNotNull(path, nameof(path));
            Path = path;
            Name = name;
            Description = description;
        }

        public string Description { get; }

        public string Name { get; }

        public string Path { get; }

        public override string ToString() => string.IsNullOrEmpty(Name) ? Path : Name;
    }
}
