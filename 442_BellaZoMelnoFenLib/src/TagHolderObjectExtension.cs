namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The tags of a tag holder as text, as a page shows them for editing.
    /// </summary>
    public static class TagHolderObjectExtension
    {
        public static string TagsToString(this ITagHolderObject tagHolderObject)
        {
            Condition.ArgumentIsNotNull(tagHolderObject, nameof(tagHolderObject));
            return NumberNameDescriptionData.TagsToString(tagHolderObject.Tags);
        }
    }
}
