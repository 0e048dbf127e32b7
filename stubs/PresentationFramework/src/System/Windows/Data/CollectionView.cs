// Stand-in for WPF's CollectionView (PresentationFramework) under Mono, which has no WPF: a view
// over a collection with its position, sort descriptions and filter kept, the items in the
// collection's own order.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace System.Windows.Data
{
    public class CollectionView : ICollectionView
    {
        private readonly IEnumerable _source;
        private readonly SortDescriptionCollection _sortDescriptions = new SortDescriptionCollection();

        public CollectionView(IEnumerable collection)
        {
            _source = collection ?? throw new ArgumentNullException(nameof(collection));
            if (_source is INotifyCollectionChanged changing)
            {
                changing.CollectionChanged += (sender, e) => CollectionChanged?.Invoke(this, e);
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event EventHandler CurrentChanged;
        public event CurrentChangingEventHandler CurrentChanging;

        public bool CanFilter => true;
        public bool CanGroup => false;
        /// <summary>
        /// True here, although WPF's plain CollectionView reports false and gives an empty
        /// SortDescriptions; the sort descriptions here are only kept, never applied.
        /// </summary>
        public bool CanSort => true;
        public CultureInfo Culture { get; set; }
        public object CurrentItem => IsCurrentInView ? _source.Cast<object>().ElementAt(CurrentPosition) : null;
        public int CurrentPosition { get; private set; } = -1;
        public Predicate<object> Filter { get; set; }
        public ObservableCollection<GroupDescription> GroupDescriptions { get; } = new ObservableCollection<GroupDescription>();
        public ReadOnlyObservableCollection<object> Groups => null;
        public bool IsCurrentAfterLast => CurrentPosition >= Count;
        public bool IsCurrentBeforeFirst => CurrentPosition < 0;
        public bool IsEmpty => Count == 0;
        public SortDescriptionCollection SortDescriptions => _sortDescriptions;
        public IEnumerable SourceCollection => _source;

        private int Count => _source.Cast<object>().Count();
        private bool IsCurrentInView => CurrentPosition >= 0 && CurrentPosition < Count;

        public bool Contains(object item) => _source.Cast<object>().Contains(item);

        /// <summary>
        /// Disposing does nothing, whereas WPF's deferral refreshes the view when it is disposed.
        /// </summary>
        public IDisposable DeferRefresh() => new Deferral();

        public IEnumerator GetEnumerator() => _source.Cast<object>().Where(o => Filter == null || Filter(o)).GetEnumerator();

        public bool MoveCurrentTo(object item) => MoveCurrentToPosition(_source.Cast<object>().ToList().IndexOf(item));
        public bool MoveCurrentToFirst() => MoveCurrentToPosition(0);
        public bool MoveCurrentToLast() => MoveCurrentToPosition(Count - 1);
        public bool MoveCurrentToNext() => MoveCurrentToPosition(CurrentPosition + 1);
        public bool MoveCurrentToPrevious() => MoveCurrentToPosition(CurrentPosition - 1);

        /// <summary>
        /// Clamps the position to -1..Count where WPF throws for one outside that range; Count and
        /// CurrentItem here ignore Filter.
        /// </summary>
        public bool MoveCurrentToPosition(int position)
        {
            var args = new CurrentChangingEventArgs();
            CurrentChanging?.Invoke(this, args);
            if (args.Cancel)
            {
                return false;
            }
            CurrentPosition = Math.Max(-1, Math.Min(Count, position));
            CurrentChanged?.Invoke(this, EventArgs.Empty);
            return IsCurrentInView;
        }

        public void Refresh() => CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

        private sealed class Deferral : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
