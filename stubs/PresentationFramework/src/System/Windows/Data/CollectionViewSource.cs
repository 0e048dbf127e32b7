// Stand-in for WPF's CollectionViewSource (PresentationFramework) under Mono, which has no WPF:
// only GetDefaultView, with a plain view over the collection that keeps its sort descriptions
// and sorts nothing (no WPF view shows it here).
using System.Collections;
using System.Runtime.CompilerServices;

namespace System.Windows.Data
{
    public class CollectionViewSource
    {
        private static readonly ConditionalWeakTable<object, CollectionView> _views = new ConditionalWeakTable<object, CollectionView>();

        /// <summary>
        /// The one view of the collection (made at the first call).
        /// </summary>
        public static System.ComponentModel.ICollectionView GetDefaultView(object source)
        {
            if (source == null)
            {
                return null;
            }
            return _views.GetValue(source, s => new CollectionView((IEnumerable)s));
        }
    }
}
