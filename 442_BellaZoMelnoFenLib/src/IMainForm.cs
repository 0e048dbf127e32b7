namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Marks the application's main window (the MDI container).
    /// </summary>
    public interface IMainForm
    {
    }
}
