namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A page that edits an object and can drop its edits: Reset sets the page back to the
    /// object's stored values.
    /// </summary>
    public interface IExtensionEditable : IExtensionContext
    {
        void Reset();
    }
}
