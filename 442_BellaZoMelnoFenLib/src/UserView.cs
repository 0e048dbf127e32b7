namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A named view of a window that a user saved (columns, filters, ...); a Description holding
    /// "[autosave]" marks a view that is saved whenever it is left.
    /// </summary>
    public sealed class UserView
    {
        public UserView(string name, string description)
        {
            Condition.ArgumentIsNotNull(name, nameof(name));

            Name = name;
            Description = description ?? string.Empty;
        }

        public string Description { get; }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
