using BellaZo.Base.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// An open item as the object of the payment window's context functions.
    /// </summary>
    public sealed class OpenItemWrapper
    {
        public OpenItemWrapper(IOpenItemAccount openItem)
        {
            OpenItem = openItem;
        }

        public IOpenItemAccount OpenItem { get; }
    }
}
