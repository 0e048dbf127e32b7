namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object whose versions the history shows.
    /// </summary>
    public interface IHistoryObject
    {
    }
}
