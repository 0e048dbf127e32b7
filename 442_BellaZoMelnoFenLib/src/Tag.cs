using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A tag of a description: a name with an optional value. Tags are equal by name and value.
    /// </summary>
    public class Tag : IEquatable<Tag>
    {
        public Tag(string name, string value = null)
        {
            Condition.ArgumentIs(name, n => !string.IsNullOrEmpty(n), nameof(name));
            Name = name;
            Value = value;
        }

        public bool HasValue => Value != null;

        /// <summary>
        /// The format in which a value of the tag is asked for.
        /// </summary>
        public TagFormat RequestedFormat { get; set; }

        public string Name { get; }

        public string Value { get; }

        public bool IsDateFormatPossible() => HasValue && DateTime.TryParse(Value, out _);

        public bool IsNumericFormatPossible() => HasValue && decimal.TryParse(Value, out _);

        public bool Equals(Tag other) => other != null && Name == other.Name && Value == other.Value;

        public override bool Equals(object obj) => Equals(obj as Tag);

        public override int GetHashCode() => Name.GetHashCode() ^ (Value?.GetHashCode() ?? 0);

        public override string ToString() => HasValue ? Name + Properties.Resources.TagValueSeparator + Value : Name;
    }
}
