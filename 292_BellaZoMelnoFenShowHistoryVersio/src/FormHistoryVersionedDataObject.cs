/*
 * A form that hosts the history grid control and passes a versioned object to it, keeping the same
 * type arguments, so the control builds one row per version.
 */
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.ShowHistoryVersionedDataObject
{
    public partial class FormHistoryVersionedDataObject : FormStandard
    {
        public FormHistoryVersionedDataObject()
        {
            InitializeComponent();
        }

        public void Set<TVersioned, TData>(TVersioned dataObject)
            where TVersioned : IVersionedDataObject<TData>
            where TData : class, IUserCreatedObject
        {
            _controlModifications.Set<TVersioned, TData>(dataObject);
        }
    }
}
