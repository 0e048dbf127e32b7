namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A page of a group of pages whose edits can be dropped (Reset), telling its state (status
    /// text and progress) like every IExtensionStatus.
    /// </summary>
    public interface IExtensionEditable : IExtensionStatus
    {
        void Reset();
    }
}
