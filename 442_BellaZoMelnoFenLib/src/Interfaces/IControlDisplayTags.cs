namespace BellaZo.MelnoFen.Lib.Interfaces
{
    /// <summary>
    /// A control that shows the tags of its object as text (see <see cref="NumberNameDescriptionData.TagsToString"/>).
    /// </summary>
    public interface IControlDisplayTags
    {
        string DisplayTags { get; set; }
    }
}
