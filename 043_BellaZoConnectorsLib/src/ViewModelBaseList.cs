/*
 * Maintains an editable, observable list of child view models that stand for items of type T, and
 * tracks removed items and items moved in from another list so that edits can be committed with
 * Fix or rolled back with Reset. Adds and removes on Existing go through
 * ExistingCollectionChanged, which sets the parent, hooks or unhooks the item's PropertyChanged
 * and starts or stops each registered assistant, then refreshes defaults, modified and valid
 * state. Property changes on items reach vm_PropertyChanged, which runs the same refreshes plus
 * visibility. Create projects the current items back to T in list order.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;
using System.Windows.Controls;
using BellaZo.MelnoFen.Lib;

#endregion

namespace BellaZo.Connectors.Lib
	{
	public abstract class ViewModelBaseList<T, TViewModel> : ViewModel
		where TViewModel : ViewModelBase<T>, new()
		where T : class
		{
		#region private fields
		private bool _isVisible;
		private readonly List<Assistant<TViewModel>> _assistants = new List<Assistant<TViewModel>>();
		private readonly ObservableCollection<TViewModel> _existing = new ObservableCollection<TViewModel>();
		/// <summary>
		/// Items brought over from another list by Move since the last Fix; Reset takes them out
		/// again and Fix just forgets them.
		/// </summary>
		private readonly List<TViewModel> _movedIn = new List<TViewModel>();
		/// <summary>
		/// Removed items that had an Original, kept so that Reset can restore them and
		/// GetIsModified still reports a change after the list shrinks.
		/// </summary>
		private readonly List<TViewModel> _removed = new List<TViewModel>();
		#endregion

		#region construction
		protected ViewModelBaseList()
			{
			// The handler is hooked before any item is added, so items a derived constructor adds
			// also get their parent, handlers and assistants.
			_existing.CollectionChanged += ExistingCollectionChanged;
			}
		#endregion

		#region public properties
		public ObservableCollection<TViewModel> Existing
			{
			get { return _existing; }
			}

		public bool IsVisible
			{
			get { return _isVisible; }
			set
				{
				if (_isVisible != value)
					{
					_isVisible = value;
					OnPropertyChanged("IsVisible");
					}
				}
			}
		#endregion

		#region public methods
		public void Add()
			{
			// The new entry copies this list's editing and style state so it matches its siblings;
			// Init lets derived lists preset it before it joins the collection.
			var vm = new TViewModel { IsEditable = IsEditable, ComplexStyle = ComplexStyle, Parent = this };

			Init(vm);

			Add(vm);
			}

		public void Add(Assistant<TViewModel> assistant)
			{
			_assistants.Add(assistant);

			// An assistant added later still starts on every item already present, iterating over
			// a snapshot.
			_existing.ToList().ForEach(assistant.StartAssisting);
			}

		public IEnumerable<T> Create()
			{
			return _existing.Select(vm => vm.Create());
			}

		public override void Fix()
			{
			// Removals become final here, so assistants stop on the removed items before the
			// pending lists are cleared.
			_removed.ForEach(vm =>
								{
									_assistants.ForEach(c => c.StopAssisting(vm));
								});

			_removed.Clear();
			_movedIn.Clear();

			_existing.ToList().ForEach(vm => { vm.Fix(); });

			IsModified = false;
			}

		public override bool IsMatch(string filter)
			{
			return Existing.Any(vm => vm.IsMatch(filter));
			}

		public void Move(TViewModel vmSource, TViewModel target)
			{
			// A source from another list is first detached there, then appended here and recorded
			// in _movedIn. The index is taken before the source is removed: for [A,B,C], moving C
			// onto A gives index 0 and [C,A,B], while moving A onto C gives index 2, [B,C] after
			// removal, and then [B,C,A].
			if (!ReferenceEquals(vmSource.Parent, target.Parent))
				{
				((ViewModelBaseList<T, TViewModel>)vmSource.Parent).Remove(vmSource);

				vmSource.Parent = this;

				_movedIn.Add(vmSource);

				Add(vmSource);
				}

			var index = _existing.IndexOf(target);

			_existing.Remove(vmSource);

			_existing.Insert(index, vmSource);

			UpdatePositions();

			UpdateIsModified();
			}

		public void Remove(TViewModel vm)
			{
			_assistants.ForEach(c => c.StopAssisting(vm));

			vm.PropertyChanged -= vm_PropertyChanged;

			_existing.Remove(vm);

			// Only items with an Original are remembered, so deleting a freshly added entry leaves
			// no pending change.
			if (vm.Original != null)
				{
				_removed.Add(vm);
				}

			UpdatePositions();

			UpdateIsModified();
			}

		public override void Reset()
			{
			// Moved-in items are removed first. Remove does not change _movedIn, so the loop is
			// stable, but it can add them to _removed, which is why Except filters them out again
			// below.
			foreach (var vm in _movedIn)
				{
				Remove(vm);
				}

			var reset = _existing.Concat(_removed).Except(_movedIn).ToList();

			_removed.Clear();
			_movedIn.Clear();

			reset.ForEach(vm => { vm.Reset(); });

			// Each remaining item is taken out and re-added in order of the Position it has after
			// its own Reset. Items without an Original are dropped.
			var ordered = reset.OrderBy(vm => { return vm.Position; });

			foreach (var vm in ordered)
				{
				_existing.Remove(vm);

				if (vm.Original != null)
					{
					Add(vm);
					}
				}
			}

		#endregion

		#region protected methods
		protected void Add(TViewModel vm)
			{
			vm.Parent = this;

			_existing.Add(vm);
			}

		protected override bool GetIsModified()
			{
			// A pending removal counts as a modification even when every remaining item is
			// unchanged.
			return _existing.Any(c => c.IsModified) || _removed.Any();
			}

		protected override bool GetIsValid()
			{
			return _existing.All(vm => vm.IsValid);
			}

		protected virtual void Init(TViewModel vm)
			{ /* base does nothing */ }

		protected override void OnPropertyChanged(string propertyName)
			{
			base.OnPropertyChanged(propertyName);

			// Every property change, not only IsEditable, re-evaluates visibility. Setting
			// IsVisible re-enters here, but the unchanged value ends that recursion.
			if (propertyName == "IsEditable")
				{
				_existing.ToList().ForEach(vm => vm.IsEditable = IsEditable);
				}
			UpdateIsVisible();
			}

		protected virtual void UpdateDefaults()
			{
			var first = _existing.FirstOrDefault();

			// The first item becomes the default and all others are cleared. An empty list changes
			// nothing.
			if (first != null)
				{
				first.Default = true;

				_existing.Skip(1).ToList().ForEach(vm => { vm.Default = false; });
				}
			}

		protected void UpdatePositions()
			{
			var position = 0;

			foreach (var vm in _existing)
				{
				// Positions become 0..n-1 in the current collection order.
				vm.Position = position++;
				}
			}

		protected void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
			{
			UpdateDefaults();

			UpdateIsModified();

			UpdateIsVisible();

			UpdateIsValid();
			}
		#endregion

		#region private methods
		private void ExistingCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
			{
			switch (e.Action)
				{
				case NotifyCollectionChangedAction.Add:

					// Only the first new or old item is handled, which covers the single-item
					// events raised by Add, Insert and Remove.
					var vm = (TViewModel)e.NewItems[0];
					vm.Parent = this;
					vm.PropertyChanged += vm_PropertyChanged;
					_assistants.ForEach(a => a.StartAssisting((TViewModel)e.NewItems[0]));

					break;

				case NotifyCollectionChangedAction.Remove:

					((TViewModel)e.OldItems[0]).PropertyChanged -= vm_PropertyChanged;
					_assistants.ForEach(a => a.StopAssisting((TViewModel)e.OldItems[0]));

					break;
				}

			UpdateDefaults();
			UpdateIsModified();
			UpdateIsValid();
			}

		private void UpdateIsVisible()
			{
			IsVisible = Existing.Any();
			}
		#endregion
		}
	}
