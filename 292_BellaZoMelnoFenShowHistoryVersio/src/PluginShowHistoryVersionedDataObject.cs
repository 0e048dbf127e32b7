using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.ShowHistoryVersionedDataObject
{
    /// <summary>
    /// Shows every version of a versioned object in a window of its own: one row per version,
    /// the older ones struck out.
    /// </summary>
    public sealed class PluginShowHistoryVersionedDataObject : Plugin, IPluginShowHistoryVersionedDataObject
    {
        public void ShowChanges<TVersioned, TData>(TVersioned dataObject, string caption)
            where TVersioned : IVersionedDataObject<TData>
            where TData : class, IUserCreatedObject
        {
            Condition.ArgumentIsNotNull(dataObject, nameof(dataObject));

            var form = new FormHistoryVersionedDataObject { Text = caption };
            form.Set<TVersioned, TData>(dataObject);
            form.Show();
        }
    }
}
