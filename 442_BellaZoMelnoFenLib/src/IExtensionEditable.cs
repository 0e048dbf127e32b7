namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A page that edits an object and can drop its edits (Reset sets the page back to the
    /// object's stored values), as one of a group of pages telling its state (status text and
    /// progress) like every IExtensionStatus.
    /// </summary>
    public interface IExtensionEditable : IExtensionStatus, IExtensionContext
    {
        void Reset();
    }
}
