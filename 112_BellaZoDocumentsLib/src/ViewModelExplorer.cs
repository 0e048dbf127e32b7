using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// The explorer of the documents: the folder tree, the content of the chosen folder and what
	/// the user asks for, handed on as Demand* events (the program connects every new explorer
	/// through ViewModelCreated). The view calls the methods; the Enable* values tell it what the
	/// user may do.
	/// </summary>
	public sealed class ViewModelExplorer : TemplateModel
	{
		private readonly ObservableCollection<ViewModelChild> _children = new ObservableCollection<ViewModelChild>();
		private readonly ObservableCollection<ViewModelFolder> _folders = new ObservableCollection<ViewModelFolder>();

		/// <summary>
		/// Raised by every new explorer, at the end of its construction.
		/// </summary>
		public static event EventHandler ViewModelCreated;

		/// <summary>
		/// The marker given shows that view from the start (None leaves the choice to the
		/// program, by the user's rights).
		/// </summary>
		public ViewModelExplorer(VisibleDocumentMarker dropDownVisible = VisibleDocumentMarker.None)
		{
			Filter = string.Empty;
			AcceptOnlyDocumentsNotOlderThan = -1;
			EnableEdit = true;
			VisibleDocumentMarker = dropDownVisible;
			ViewModelCreated?.Invoke(this, EventArgs.Empty);
		}

		public event EventHandler<TypedEventArgs<ViewModelFolder>> DemandDocuments;
		public event EventHandler<TypedEventArgs<Tuple<ViewModelFolder, List<string>>>> DemandSave;
		public event EventHandler<TypedEventArgs<ViewModelFolder>> DemandDeleteFolder;
		public event EventHandler<TypedEventArgs<ViewModelDocument>> DemandDeleteDocument;
		public event EventHandler<TypedEventArgs<ViewModelDocument>> DemandOpenDocument;
		public event EventHandler<TypedEventArgs<ViewModelFolder>> DemandCreateFolder;
		public event EventHandler<TypedEventArgs<List<ViewModelFolder>>> DemandUpdateFolder;
		public event EventHandler<TypedEventArgs<List<ViewModelDocument>>> DemandUpdateDocuments;
		public event EventHandler DemandUpdateDocumentInfos;
		public event EventHandler<TypedEventArgs<ViewModelDocument>> DemandDeleteLink;
		public event EventHandler DemandBookDocument;
		public event EventHandler DemandBookDocumentResolveDraft;
		public event EventHandler DemandShowAccountingCircle;
		public event EventHandler DemandTrackAccountingCircle;
		public event EventHandler<TypedEventArgs<List<ViewModelDocument>>> DemandExportDocuments;
		public event EventHandler DemandReadFolders;
		public event EventHandler DemandLinkDocumentsToAccountingCircles;
		public event EventHandler<TypedEventArgs<List<ViewModelDocument>>> DemandTransferDocumentsFromExternalDms;

		/// <summary>
		/// Documents older than this number of days are left out; negative for no limit.
		/// </summary>
		public int AcceptOnlyDocumentsNotOlderThan
		{
			get { return Get(() => AcceptOnlyDocumentsNotOlderThan); }
			set { if (Set(value, () => AcceptOnlyDocumentsNotOlderThan)) OnDemandReadFolders(); }
		}

		/// <summary>
		/// The subfolders and documents of the chosen folder.
		/// </summary>
		public ObservableCollection<ViewModelChild> Children => _children;

		public IAccountingUnit DefaultAccountingUnit
		{
			get { return Get(() => DefaultAccountingUnit); }
			set { Set(value, () => DefaultAccountingUnit); }
		}

		/// <summary>
		/// The chosen document.
		/// </summary>
		public ViewModelDocument Document
		{
			get { return Get(() => Document); }
			set { Set(value, () => Document); }
		}

		public IEnumerable<ViewModelDocument> Documents => _children.OfType<ViewModelDocument>().ToList();

		public bool EnableBook { get { return Get(() => EnableBook); } set { Set(value, () => EnableBook); } }
		public bool EnableEdit { get { return Get(() => EnableEdit); } set { Set(value, () => EnableEdit); } }
		public bool EnableFullManageDocuments { get { return Get(() => EnableFullManageDocuments); } set { Set(value, () => EnableFullManageDocuments); } }
		public bool EnableLinkDocumentAccountingCircle { get { return Get(() => EnableLinkDocumentAccountingCircle); } set { Set(value, () => EnableLinkDocumentAccountingCircle); } }
		public bool EnableLinkDocumentsAccountingCirclesOnFolder { get { return Get(() => EnableLinkDocumentsAccountingCirclesOnFolder); } set { Set(value, () => EnableLinkDocumentsAccountingCirclesOnFolder); } }
		public bool EnableShowAccountingCircle { get { return Get(() => EnableShowAccountingCircle); } set { Set(value, () => EnableShowAccountingCircle); } }
		public bool EnableShowDocument { get { return Get(() => EnableShowDocument); } set { Set(value, () => EnableShowDocument); } }
		public bool EnableUnlinkDocumentAccountingCircle { get { return Get(() => EnableUnlinkDocumentAccountingCircle); } set { Set(value, () => EnableUnlinkDocumentAccountingCircle); } }
		public bool EnableViewAllDocuments { get { return Get(() => EnableViewAllDocuments); } set { Set(value, () => EnableViewAllDocuments); } }
		public bool EnableViewDocumentsMissingExpextedMetaData { get { return Get(() => EnableViewDocumentsMissingExpextedMetaData); } set { Set(value, () => EnableViewDocumentsMissingExpextedMetaData); } }
		public bool EnableViewDocumentsNotBooked { get { return Get(() => EnableViewDocumentsNotBooked); } set { Set(value, () => EnableViewDocumentsNotBooked); } }

		/// <summary>
		/// The filter text (see DocumentInfoFolderFilter).
		/// </summary>
		public string Filter
		{
			get { return Get(() => Filter); }
			set { if (Set(value ?? string.Empty, () => Filter)) OnDemandReadFolders(); }
		}

		/// <summary>
		/// The chosen folder; choosing one shows its subfolders and asks for its documents.
		/// </summary>
		public ViewModelFolder Folder
		{
			get { return Get(() => Folder); }
			set
			{
				if (!Set(value, () => Folder))
				{
					return;
				}
				Document = null;
				_children.Clear();
				if (value != null)
				{
					foreach (var folder in value.Folders)
					{
						_children.Add(folder);
					}
					DemandDocuments?.Invoke(this, new TypedEventArgs<ViewModelFolder>(value));
				}
			}
		}

		public ObservableCollection<ViewModelFolder> Folders => _folders;

		public FolderTreeResolver FolderTreeSolver
		{
			get { return Get(() => FolderTreeSolver); }
			set { Set(value, () => FolderTreeSolver); }
		}

		/// <summary>
		/// Whether deleted links refresh the documents shown (off while this explorer deletes one
		/// itself).
		/// </summary>
		public bool ObserveLinkDeletion
		{
			get { return Get(() => ObserveLinkDeletion); }
			set { Set(value, () => ObserveLinkDeletion); }
		}

		public IEnumerable<ViewModelDocument> SelectedDocuments => Documents.Where(d => d.IsSelected).ToList();

		public VisibleDocumentMarker VisibleDocumentMarker
		{
			get { return Get(() => VisibleDocumentMarker); }
			set { if (Set(value, () => VisibleDocumentMarker)) OnDemandReadFolders(); }
		}

		public void BookDocument() => DemandBookDocument?.Invoke(this, EventArgs.Empty);

		public void BookDocumentResolveDraft() => DemandBookDocumentResolveDraft?.Invoke(this, EventArgs.Empty);

		/// <summary>
		/// A new folder below the chosen one (at the top without one).
		/// </summary>
		public ViewModelFolder CreateFolder(string name)
		{
			Condition.ArgumentIs(name, n => !string.IsNullOrWhiteSpace(n), nameof(name));

			var parent = Folder;
			var folder = new ViewModelFolder(new Folder { Name = name, Parent = parent?.Id }) { Parent = parent };
			if (parent == null)
			{
				_folders.Add(folder);
			}
			else
			{
				parent.Folders.Add(folder);
				_children.Insert(parent.Folders.Count - 1, folder);
			}
			DemandCreateFolder?.Invoke(this, new TypedEventArgs<ViewModelFolder>(folder));
			return folder;
		}

		public void DeleteDocument(ViewModelDocument document)
		{
			Condition.ArgumentIsNotNull(document, nameof(document));
			Condition.IsValidOperationIf(document.CanDelete());

			_children.Remove(document);
			if (Document == document)
			{
				Document = null;
			}
			DemandDeleteDocument?.Invoke(this, new TypedEventArgs<ViewModelDocument>(document));
		}

		/// <summary>
		/// Takes the folder out of the tree; a folder that can't be deleted comes back
		/// (DeletionImpossible).
		/// </summary>
		public void DeleteFolder(ViewModelFolder folder)
		{
			Condition.ArgumentIsNotNull(folder, nameof(folder));

			RemoveFromTree(folder);
			DemandDeleteFolder?.Invoke(this, new TypedEventArgs<ViewModelFolder>(folder));
		}

		public void DeleteLink(ViewModelDocument document) => DemandDeleteLink?.Invoke(this, new TypedEventArgs<ViewModelDocument>(document));

		/// <summary>
		/// Puts a folder back that couldn't be deleted.
		/// </summary>
		public void DeletionImpossible(ViewModelFolder folder)
		{
			if (folder.Parent == null)
			{
				_folders.Add(folder);
			}
			else
			{
				folder.Parent.Folders.Add(folder);
				if (Folder == folder.Parent)
				{
					_children.Insert(folder.Parent.Folders.Count - 1, folder);
				}
			}
			OnPropertyChanged(nameof(DeletionImpossible));
		}

		public void ExportDocuments(List<ViewModelDocument> documents) => DemandExportDocuments?.Invoke(this, new TypedEventArgs<List<ViewModelDocument>>(documents));

		public void LinkDocumentsToAccountingCircles() => DemandLinkDocumentsToAccountingCircles?.Invoke(this, EventArgs.Empty);

		/// <summary>
		/// Moves documents and folders (dropped in the view) into the target folder (folders also
		/// to the top, target null).
		/// </summary>
		public void Move(List<ViewModelChild> children, ViewModelFolder target)
		{
			var documents = children.OfType<ViewModelDocument>().ToList();
			var folders = children.OfType<ViewModelFolder>().ToList();
			if (documents.Any())
			{
				documents.ForEach(d =>
				{
					d.Folder = target.Id;
					_children.Remove(d);
				});
				UpdateDocuments(documents);
			}
			if (folders.Any())
			{
				foreach (var folder in folders)
				{
					RemoveFromTree(folder);
					folder.Parent = target;
					if (target == null)
					{
						_folders.Add(folder);
					}
					else
					{
						target.Folders.Add(folder);
					}
				}
				UpdateFolders(folders);
			}
		}

		public void OpenDocument(ViewModelDocument document) => DemandOpenDocument?.Invoke(this, new TypedEventArgs<ViewModelDocument>(document));

		public void ReadFolders() => DemandReadFolders?.Invoke(this, EventArgs.Empty);

		public void RenameFolder(ViewModelFolder folder, string name)
		{
			folder.Name = name;
			UpdateFolders(new List<ViewModelFolder> { folder });
		}

		/// <summary>
		/// Shows the documents read for the chosen folder, after its subfolders.
		/// </summary>
		public void SetCurrentDocuments(List<ViewModelDocument> documents)
		{
			Condition.ArgumentIsNotNull(documents, nameof(documents));

			Document = null;
			foreach (var document in Documents)
			{
				_children.Remove(document);
			}
			foreach (var document in documents)
			{
				_children.Add(document);
			}
			OnPropertyChanged("ChildrenAdded");
			if (Folder != null && Folder.IsSpecialFolderOtherDms && documents.Any())
			{
				DemandUpdateDocumentInfos?.Invoke(this, EventArgs.Empty);
			}
		}

		public void ShowAccountingCircle() => DemandShowAccountingCircle?.Invoke(this, EventArgs.Empty);

		public void TrackAccountingCircle() => DemandTrackAccountingCircle?.Invoke(this, EventArgs.Empty);

		public void TransferDocumentsFromExternalDms(List<ViewModelDocument> documents) => DemandTransferDocumentsFromExternalDms?.Invoke(this, new TypedEventArgs<List<ViewModelDocument>>(documents));

		/// <summary>
		/// Saves the changed data of the documents.
		/// </summary>
		public void UpdateDocuments(List<ViewModelDocument> documents) => DemandUpdateDocuments?.Invoke(this, new TypedEventArgs<List<ViewModelDocument>>(documents));

		/// <summary>
		/// Stores the files (dropped or chosen in the view) as documents of the chosen folder.
		/// </summary>
		public void Upload(List<string> files)
		{
			Condition.IsValidOperationIf(Folder != null);
			DemandSave?.Invoke(this, new TypedEventArgs<Tuple<ViewModelFolder, List<string>>>(Tuple.Create(Folder, files)));
		}

		public void UpdateFolders(List<ViewModelFolder> folders) => DemandUpdateFolder?.Invoke(this, new TypedEventArgs<List<ViewModelFolder>>(folders));

		private void OnDemandReadFolders() => DemandReadFolders?.Invoke(this, EventArgs.Empty);

		private void RemoveFromTree(ViewModelFolder folder)
		{
			if (folder.Parent == null)
			{
				_folders.Remove(folder);
			}
			else
			{
				folder.Parent.Folders.Remove(folder);
			}
			_children.Remove(folder);
			if (Folder == folder)
			{
				Folder = null;
			}
		}
	}
}
