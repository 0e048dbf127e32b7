/*
 * Wraps a Folder as a tree of view-models: the constructor copies the folder's fields and
 * recursively builds a child view-model for each subfolder, linking each child back through
 * Parent. Create rebuilds a Folder tree from the current view-model values, and Persist records a
 * new id and creation time and then replaces the held Folder with that rebuilt tree.
 */
namespace BellaZo.Documents.Lib
{
	using MelnoFen.Lib;
	using System;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows.Data;

	public sealed class ViewModelFolder : ViewModelChild
	{
		#region Private Fields

		private readonly ObservableCollection<ViewModelFolder> _folders = new ObservableCollection<ViewModelFolder>();

		private Folder _original;

		#endregion

		#region Public Constructors

		public ViewModelFolder(Folder folder)
		{
			_original = folder;
			// Bindings on the default view see subfolders sorted ascending by Name, whatever their
			// insertion order.
			CollectionViewSource.GetDefaultView(_folders).SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

			Init();
		}

		#endregion

		#region Public Properties

		public ObservableCollection<ViewModelFolder> Folders => _folders;
		public bool EditFolderName { get => Get<bool>(() => EditFolderName); set => Set(value, () => EditFolderName); }
		public bool IsExpanded { get => Get<bool>(() => IsExpanded); set => Set(value, () => IsExpanded); }
		public bool IsNotSpecialFolderOtherDms { get; private set; }
		public bool IsSpecialFolderOtherDms => !IsNotSpecialFolderOtherDms;
		public ViewModelFolder Parent { get => Get<ViewModelFolder>(() => Parent); set => Set(value, () => Parent); }

		#endregion

		#region Public Methods

		public Folder Create()
		{
			var result = new Folder
			{
				Id = Id,
				Name = Name,
				UserCreation = UserCreation,
				TimeCreation = TimeCreation,
				Parent = Parent?.Id,
			};

			result.Folders.AddRange(Folders.Select(f =>
			{
				var folder = f.Create();
				// Each rebuilt child points at the rebuilt parent's Id.
				folder.Parent = result.Id;
				return folder;
			}));
			return result;
		}

		public void Persist(int id, DateTime timeCreation)
		{
			Id = id;
			TimeCreation = timeCreation;

			// Init is not rerun, so the view-model keeps its values and only the held snapshot
			// changes.
			_original = Create();
		}

		#endregion

		#region Private Methods

		private void Init()
		{
			Id = _original.Id;
			Name = _original.Name;
			IsNotSpecialFolderOtherDms = _original.IsNotSpecialFolderOtherDms;
			UserCreation = _original.UserCreation;
			TimeCreation = _original.TimeCreation;
			// Clearing first ensures Folders holds only the snapshot's subfolders.
			Folders.Clear();
			Folders.AddRange(_original.Folders.Select(d => new ViewModelFolder(d)
			{
				Parent = this,
			}));
		}

		#endregion
	}
}
