/*
 * Forwards clicks, selections and drag-and-drop in a WPF explorer view to the ViewModelExplorer
 * held in DataContext, and most handlers do nothing while there is none. The view combo box is
 * rebuilt from the view model's Enable flags on every DataContext change. A drag starts from the
 * list once the mouse has moved past the system drag distance. Drops on the list or the tree go
 * through DragAndDropHelper, which sorts them into file uploads or moves of documents and folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BellaZo.Documents.Lib.Wpf
{
	/// <summary>
	/// The plainest view of the explorer: the folder tree, the content of the chosen folder and
	/// buttons for the explorer's actions, each handed to the view model.
	/// </summary>
	public partial class ViewExplorer : UserControl
	{
		private Point _dragStart;

		public ViewExplorer()
		{
			InitializeComponent();
			// Refilling on each DataContext change keeps the combo box in step with the flags of
			// the new view model.
			DataContextChanged += (sender, e) => FillViews();
		}

		private ViewModelExplorer ViewModel => DataContext as ViewModelExplorer;

		private void Book_Click(object sender, RoutedEventArgs e) => ViewModel?.BookDocument();

		private void ComboBoxView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Tag holds the marker that FillViews stored, so the cast goes back to the same enum.
			if (ViewModel != null && _comboBoxView.SelectedItem is ComboBoxItem item)
			{
				ViewModel.VisibleDocumentMarker = (VisibleDocumentMarker)item.Tag;
			}
		}

		private void CreateFolder_Click(object sender, RoutedEventArgs e) => ViewModel?.CreateFolder("Neuer Ordner");

		private void Delete_Click(object sender, RoutedEventArgs e)
		{
			if (ViewModel == null)
			{
				return;
			}
			// A selected document is deleted only if it allows it. With nothing selected, the
			// current folder is deleted instead. A selected folder or an undeletable document does
			// nothing.
			if (_listView.SelectedItem is ViewModelDocument document && document.CanDelete())
			{
				ViewModel.DeleteDocument(document);
			}
			else if (_listView.SelectedItem == null && ViewModel.Folder != null)
			{
				ViewModel.DeleteFolder(ViewModel.Folder);
			}
		}

		private void Export_Click(object sender, RoutedEventArgs e) => ViewModel?.ExportDocuments(ViewModel.SelectedDocuments.ToList());

		private void FillViews()
		{
			// Cleared first, so a DataContext that is not a ViewModelExplorer leaves an empty
			// combo box.
			_comboBoxView.Items.Clear();
			var viewModel = ViewModel;
			if (viewModel == null)
			{
				return;
			}
			var markers = new List<VisibleDocumentMarker>();
			if (viewModel.EnableViewAllDocuments) markers.Add(VisibleDocumentMarker.All);
			if (viewModel.EnableViewDocumentsNotBooked) markers.Add(VisibleDocumentMarker.NotBooked);
			if (viewModel.EnableViewDocumentsMissingExpextedMetaData) markers.Add(VisibleDocumentMarker.MissingExpectedMetadata);
			// Archived is listed only while it is already the current marker, so it can be shown
			// but not chosen from another view.
			if (viewModel.VisibleDocumentMarker == VisibleDocumentMarker.Archived) markers.Add(VisibleDocumentMarker.Archived);
			foreach (var marker in markers)
			{
				var item = new ComboBoxItem { Content = marker.ToDisplayName(), Tag = marker };
				_comboBoxView.Items.Add(item);
				// Selecting the item that matches the current marker raises
				// ComboBoxView_SelectionChanged, which writes the same marker back.
				if (marker == viewModel.VisibleDocumentMarker)
				{
					_comboBoxView.SelectedItem = item;
				}
			}
		}

		private void ListView_Drop(object sender, DragEventArgs e)
		{
			if (ViewModel?.Folder != null && DragAndDropHelper.CanCopy(e.Data, ViewModel.Folder))
			{
				ViewModel.Upload(DragAndDropHelper.GetFiles(e.Data).ToList());
			}
		}

		private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (_listView.SelectedItem is ViewModelFolder folder)
			{
				ViewModel.Folder = folder;
			}
			else if (_listView.SelectedItem is ViewModelDocument document)
			{
				ViewModel.OpenDocument(document);
			}
		}

		private void ListView_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			// While the button is up, the start point follows the mouse, so the press position is
			// the last point recorded before the drag.
			if (e.LeftButton != MouseButtonState.Pressed)
			{
				_dragStart = e.GetPosition(null);
				return;
			}
			var distance = e.GetPosition(null) - _dragStart;
			// A drag starts once the move reaches the minimum on either axis; for example, with
			// minimums of 4, a move of (3, 5) starts a drag and (3, 3) does not.
			if (Math.Abs(distance.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(distance.Y) < SystemParameters.MinimumVerticalDragDistance)
			{
				return;
			}
			// Only view model children are dragged; a selection without any starts no drag.
			var children = _listView.SelectedItems.OfType<ViewModelChild>().ToList();
			if (children.Any())
			{
				DragDrop.DoDragDrop(_listView, DragAndDropHelper.CreateDataObject(children), DragDropEffects.Move | DragDropEffects.Link);
			}
		}

		private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (ViewModel == null)
			{
				return;
			}
			foreach (var child in ViewModel.Children)
			{
				// IsSelected mirrors the list's multi-selection on every child, while Document
				// takes only the primary selected item, and becomes null when that item is a
				// folder.
				child.IsSelected = _listView.SelectedItems.Contains(child);
			}
			ViewModel.Document = _listView.SelectedItem as ViewModelDocument;
		}

		private void Open_Click(object sender, RoutedEventArgs e)
		{
			if (ViewModel?.Document != null)
			{
				ViewModel.OpenDocument(ViewModel.Document);
			}
		}

		private void TreeView_Drop(object sender, DragEventArgs e)
		{
			// The target is the folder bound to the element under the drop point, or null when
			// that element is not bound to a folder.
			var target = (e.OriginalSource as FrameworkElement)?.DataContext as ViewModelFolder;
			if (ViewModel == null)
			{
				return;
			}
			// Files from outside are uploaded, with the target made the current folder first so
			// that Upload puts them there. Otherwise dragged children and then dragged folders are
			// tried for a move, in that order.
			if (DragAndDropHelper.CanCopy(e.Data, target))
			{
				ViewModel.Folder = target;
				ViewModel.Upload(DragAndDropHelper.GetFiles(e.Data).ToList());
			}
			else if (DragAndDropHelper.PerformMoveChildren(e.Data, target))
			{
				ViewModel.Move(DragAndDropHelper.GetChildren(e.Data), target);
			}
			else if (DragAndDropHelper.PerformMoveFolder(e.Data, target))
			{
				// Folders are cast to ViewModelChild so both kinds of move go through the same
				// Move call.
				ViewModel.Move(DragAndDropHelper.GetFolders(e.Data).Cast<ViewModelChild>().ToList(), target);
			}
		}

		private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (ViewModel != null)
			{
				ViewModel.Folder = e.NewValue as ViewModelFolder;
			}
		}

		private void Upload_Click(object sender, RoutedEventArgs e)
		{
			if (ViewModel?.Folder == null)
			{
				return;
			}
			var dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = true };
			// ShowDialog returns bool?, so comparing with true also rejects null.
			if (dialog.ShowDialog() == true)
			{
				ViewModel.Upload(dialog.FileNames.ToList());
			}
		}
	}
}
