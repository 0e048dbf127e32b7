using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The tags of a tag holder by their names.
    /// </summary>
    public static class ITagHolderObjectExtension
    {
        public static bool HasTag(this ITagHolderObject holder, string name)
        {
            Condition.ArgumentIsNotNull(holder, nameof(holder));
            return holder.Tags.Any(t => t.Name == name);
        }

        public static bool HasTag(this ITagHolderObject holder, string name, string value)
        {
            Condition.ArgumentIsNotNull(holder, nameof(holder));
            return holder.Tags.Any(t => t.Name == name && t.Value == value);
        }

        /// <summary>
        /// The first tag of the name; null when the holder has none.
        /// </summary>
        public static Tag GetTag(this ITagHolderObject holder, string name)
        {
            Condition.ArgumentIsNotNull(holder, nameof(holder));
            return holder.Tags.FirstOrDefault(t => t.Name == name);
        }
    }
}
