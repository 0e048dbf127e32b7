namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An extension that runs a task, which may or may not be cancelled while it runs.
    /// </summary>
    public interface ICancableExtension : IExtension
    {
        bool IsRunning { get; }

        bool CanCancel();
    }
}
