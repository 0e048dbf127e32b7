namespace BellaZo.MelnoFen.Lib.Interfaces
{
    /// <summary>
    /// A control that shows the tags of its object as text (the tags' string form).
    /// </summary>
    public interface IControlDisplayTags
    {
        string DisplayTags { get; set; }
    }
}
