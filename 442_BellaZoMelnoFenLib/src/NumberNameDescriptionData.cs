using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib.Properties;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Number, name and description of an object. Where tags are allowed, the description may end
    /// with the tag token and its separator followed by the tags ("Merkmal 1=100;Merkmal 2"); they
    /// are cut from the description and read as <see cref="Tags"/>.
    /// </summary>
    public partial class NumberNameDescriptionData : UserCreatedObject, INumberNameDescriptionObject, ITagHolderObject
    {
        private readonly List<Tag> _tags = new List<Tag>();

        public NumberNameDescriptionData(string number, string name, string description)
            : this(number, name, description, false, false)
        {
        }

        /// <param name="allowTags">whether the object has tags at all</param>
        /// <param name="createTags">whether the tags are read from the description</param>
        public NumberNameDescriptionData(string number, string name, string description, bool allowTags, bool createTags)
        {
            Condition.ArgumentIsNotNull(number, nameof(number));
            Condition.ArgumentIsNotNull(name, nameof(name));
            Condition.ArgumentIsNotNull(description, nameof(description));

            Number = number;
            Name = name;
            Description = description;
            AllowTags = allowTags;

            var start = description.IndexOf(Resources.TagToken + Resources.TagTokenSeparator, StringComparison.Ordinal);
            if (allowTags && createTags && start >= 0)
            {
                Description = description.Substring(0, start);
                _tags.AddRange(CreateTags(description.Substring(start + Resources.TagToken.Length + Resources.TagTokenSeparator.Length)));
            }
        }

        public bool AllowTags { get; }

        public bool AnyTag => _tags.Any();

        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.DisplayNameDescription))]
        public string Description { get; private set; }

        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.DisplayNameName))]
        public string Name { get; }

        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.DisplayNameNumber))]
        public string Number { get; }

        public IEnumerable<Tag> Tags => _tags.AsReadOnly();

        /// <summary>
        /// Reads tags separated by the tag separator, each a name with an optional value after
        /// the value separator; empty entries are skipped.
        /// </summary>
        /// <summary>
        /// Takes the tags out of the description (after the tag token), as a data read from the
        /// database does when it is created; a data without tags, or one whose tags are already
        /// taken out, stays as it is.
        /// </summary>
        public void CreateTags()
        {
            var start = Description.IndexOf(Resources.TagToken + Resources.TagTokenSeparator, StringComparison.Ordinal);
            if (!AllowTags || start < 0)
            {
                return;
            }
            _tags.AddRange(CreateTags(Description.Substring(start + Resources.TagToken.Length + Resources.TagTokenSeparator.Length)));
            Description = Description.Substring(0, start);
        }

        public static IEnumerable<Tag> CreateTags(string tags)
        {
            if (string.IsNullOrWhiteSpace(tags))
            {
                return Enumerable.Empty<Tag>();
            }

            return tags
                .Split(new[] { Resources.TagSeparator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => t.Trim())
                .Where(t => t.Length > 0)
                .Select(t =>
                {
                    var index = t.IndexOf(Resources.TagValueSeparator, StringComparison.Ordinal);
                    return index < 0
                        ? new Tag(t)
                        : new Tag(t.Substring(0, index).Trim(), t.Substring(index + Resources.TagValueSeparator.Length).Trim());
                })
                .ToList();
        }

        /// <summary>
        /// The tags as text, as <see cref="CreateTags"/> reads it.
        /// </summary>
        public static string TagsToString(IEnumerable<Tag> tags)
        {
            Condition.ArgumentIsNotNull(tags, nameof(tags));
            return tags.Select(t => t.ToString()).Concat(Resources.TagSeparator);
        }

        public bool HasTag(string name)
        {
            Condition.ArgumentIs(name, n => !string.IsNullOrEmpty(n), nameof(name));
            return AllowTags && _tags.Any(t => t.Name == name);
        }

        public bool HasTag(string name, string value)
        {
            Condition.ArgumentIs(name, n => !string.IsNullOrEmpty(n), nameof(name));
            Condition.ArgumentIsNotNull(value, nameof(value));
            return AllowTags && _tags.Any(t => t.Name == name && t.Value == value);
        }

        public override string ToString() => Name;
    }
}
