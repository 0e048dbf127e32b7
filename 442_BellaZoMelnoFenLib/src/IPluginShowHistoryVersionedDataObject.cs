using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Shows every version of a versioned object.
    /// </summary>
    public interface IPluginShowHistoryVersionedDataObject : IPlugin
    {
        void ShowChanges<TVersioned, TData>(TVersioned dataObject, string caption)
            where TVersioned : IVersionedDataObject<TData>
            where TData : class, IUserCreatedObject;
    }
}
