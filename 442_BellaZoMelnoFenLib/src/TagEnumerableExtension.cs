using System.Collections.Generic;

namespace BellaZo.MelnoFen.Lib
{
    public static class TagEnumerableExtension
    {
        /// <summary>
        /// The tags as text, as a description holds them after its tag token.
        /// </summary>
        public static string TagsToString(this IEnumerable<Tag> tags) => NumberNameDescriptionData.TagsToString(tags);
    }
}
