namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The tags of a tag holder in their string form, as the controls show them.
    /// </summary>
    public static class ITagHolderObjectTagsExtension
    {
        public static string TagsToString(this ITagHolderObject holder)
        {
            Condition.ArgumentIsNotNull(holder, nameof(holder));
            return NumberNameDescriptionData.TagsToString(holder.Tags);
        }
    }
}
