using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Condition = BellaZo.MelnoFen.Lib.Condition;

namespace BellaZo.Documents.Lib {
	/// <summary>Hilfsklasse zur Behandlung von Drag- und Dropvorgängen.</summary>
	public static class DragAndDropHelper {
		/// <summary>Informationsdokument-ID ist noch nicht vorhanden, Eintragsmarkierung.</summary>
		public const string TAG_ID_DOCUMENT_INFO = "IdDocumentInfo:";

		/// <summary>Informationsdokument-Eintragstrennzeichen.</summary>
		public const char ID_DOCUMENT_INFO_SEPARATOR = '#';

		/// <summary>
		/// Ermittelt, ob eine Datei kopiert werden kann.
		/// </summary>
		/// <param name="data">Datenobjekt.</param>
		/// <param name="target">Ziel.</param>
		/// <returns><code>true</code>, wenn eine Datei kopiert werden kann, ansonsten <code>false</code>.</returns>
		public static bool CanCopy(IDataObject data, ViewModelFolder target) {
			Condition.ArgumentIsNotNull(data, nameof(data));

			// A file drop is accepted on any non-null folder; the root (null) is refused.
			return HasFiles(data) && target != null;
		}

		/// <summary>
		/// Ermittelt, ob ein Ordner verschoben werden kann.
		/// </summary>
		/// <param name="source">Ursprung.</param>
		/// <param name="target">Ziel.</param>
		/// <returns><code>true</code>, wenn ein Ordner verschoben werden kann, ansonsten <code>false</code>.</returns>
		public static bool CanMove(List<ViewModelFolder> source, ViewModelFolder target) {
			Condition.ArgumentIsNotNull(source, nameof(source));

			List<int> targetPredecessors = new List<int>();
			// Walks from the target up to the root, collecting the target's own id and every
			// ancestor id.
			for(var vm = target; vm != null; vm = vm.Parent) {
				targetPredecessors.Add(vm.Id);
			}

			// A source can be neither the target itself, nor already a direct child of it, nor any
			// ancestor of it (or the target), since that would move a folder into its own subtree.
			// With a null target the ancestor list stays empty, so only sources already at root
			// level are rejected.
			return source.All(s => s != target && s.Parent != target && !targetPredecessors.Contains(s.Id));
		}

		/// <summary>
		/// Ermittelt, ob der Inhalt des Datenobjektes verschoben werden kann.
		/// </summary>
		/// <param name="data">Datenobjekt.</param>
		/// <param name="target">Ziel.</param>
		/// <returns><code>true</code>, wenn der Inhalt des Datenobjektes verschoben werden kann, ansonsten <code>false</code>.</returns>
		public static bool CanMove(IDataObject data, ViewModelFolder target) {
			// Folder lists are checked before child lists, so a data object carrying both is
			// judged only by its folders.
			if(HasFolders(data)) return CanMove(GetFolders(data), target);
			if(HasChildren(data)) return CanMove(GetChildren(data), target);
			return false;
		}

		/// <summary>
		/// Ermittelt, ob ein Eintrag verschoben werden kann.
		/// </summary>
		/// <param name="source">Ursprung.</param>
		/// <param name="target">Ziel.</param>
		/// <returns><code>true</code>, wenn ein Eintrag verschoben werden kann, ansonsten <code>false</code>.</returns>
		public static bool CanMove(List<ViewModelChild> source, ViewModelFolder target) {
			Condition.ArgumentIsNotNull(source, nameof(source));

			var viewModelDocuments = source.OfType<ViewModelDocument>().ToList();
			var viewModelFolders = source.OfType<ViewModelFolder>().ToList();

			// An empty list is never movable; a mixed list must pass the document rule and the
			// folder rule separately, and a group that is empty is skipped.
			return source.Any() && (viewModelDocuments.None() || CanMove(viewModelDocuments, target)) && (viewModelFolders.None() || CanMove(viewModelFolders, target));
		}

		/// <summary>
		/// Ermittelt, ob ein Dokument verschoben werden kann.
		/// </summary>
		/// <param name="source">Ursprung.</param>
		/// <param name="target">Ziel.</param>
		/// <returns><code>true</code>, wenn ein Dokument verschoben werden kann, ansonsten <code>false</code>.</returns>
		public static bool CanMove(List<ViewModelDocument> source, ViewModelFolder target) {
			Condition.ArgumentIsNotNull(source, nameof(source));

			//
			// Dokumente dürfen nicht in andere externe DMS verschoben werden.
			// Dokumente dürfen auch nicht in den Wurzelknoten (target.Id == 0) externe DMS verschoben werden, da Dokumente aus externen DMS immer in einem Ordner stecken sollten.
			//
			return target != null && (source.Select(vm => vm.Folder).Distinct().Skip(1).Any() || source.Select(vm => vm.Folder).Distinct().SingleOrDefault() != target.Id);
		}

		/// <summary>
		/// Erzeugt ein Datenobjekt für einen Ordner.
		/// </summary>
		/// <param name="folder">Ordner.</param>
		/// <returns>Datenobjekt.</returns>
		public static DataObject CreateDataObject(ViewModelFolder folder) {
			return new DataObject(typeof(List<ViewModelFolder>), new List<ViewModelFolder>() { folder });
		}

		/// <summary>
		/// Erzeugt ein Datenobjekt für einen Eintrag.
		/// </summary>
		/// <param name="children">Einträge (<see cref="ViewModelChild"/>).</param>
		/// <returns>Datenobjekt.</returns>
		public static DataObject CreateDataObject(List<ViewModelChild> children) {
			var result = new DataObject(typeof(List<ViewModelChild>), children);

			if(IsSingleNotBookedDocumentToDrag(children)) {
				var document = (ViewModelDocument)children.Single();
				// Adds a text payload so a single unbooked document can also be dropped on targets
				// that read plain text, formatted as the tag, the document id, the separator, then
				// the external id or the word null, e.g. "IdDocumentInfo:42#null" or
				// "IdDocumentInfo:42#7".
				result.SetText($"{TAG_ID_DOCUMENT_INFO}{document.Id}{ID_DOCUMENT_INFO_SEPARATOR}{(document.IdExternalDms.HasValue ? document.IdExternalDms.Value.ToString() : "null")}");
			}
			return result;
		}

		/// <summary>
		/// Ermittelt, ob genau ein nicht verbuchtes Dokument zum Ziehen bereitsteht.
		/// </summary>
		/// <param name="children">Einträge.</param>
		/// <returns><code>true</code>, falls genau ein nicht verbuchtes Dokument zum Ziehen bereitsteht, ansonsten <code>false</code>.</returns>
		public static bool IsSingleNotBookedDocumentToDrag(List<ViewModelChild> children) {
			// Unbooked means no accounting circle link time is set; this is the same check as
			// DocumentInfo.IsBooked.
			return children.IsSingle() && children.Single() is ViewModelDocument vmd && !vmd.AccountingCircleLinkTimeCreation.HasValue;
		}

		/// <summary>
		/// Liefert die Einträge aus dem Datenobjekt.
		/// </summary>
		/// <param name="data">Datenobjekt.</param>
		/// <returns>Einträge.</returns>
		public static List<ViewModelChild> GetChildren(IDataObject data) {
			return (List<ViewModelChild>)data.GetData(typeof(List<ViewModelChild>));
		}

		/// <summary>
		/// Liefert die Dateien aus dem Datenobjekt.
		/// </summary>
		/// <param name="data">Datenobjekt.</param>
		/// <returns>Dateien.</returns>
		public static string[] GetFiles(IDataObject data) {
			return (string[])data.GetData(DataFormats.FileDrop);
		}

		/// <summary>
		/// Liefert die Ordner aus dem Datenobjekt.
		/// </summary>
		/// <param name="data">Datenobjekt.</param>
		/// <returns>Ordner.</returns>
		public static List<ViewModelFolder> GetFolders(IDataObject data) {
			return (List<ViewModelFolder>)data.GetData(typeof(List<ViewModelFolder>));
		}

		/// <summary>
		/// Ermittelt, ob das Datenobjekt Einträge bereit hält.
		/// </summary>
		/// <param name="data">Datenobjekt.</param>
		/// <returns><code>true</code>, falls das Datenobjekt Einträge bereit hält, ansonsten <code>false</code>.</returns>
		public static bool HasChildren(IDataObject data) {
			return data.GetDataPresent(typeof(List<ViewModelChild>));
		}

		/// <summary>
		/// Ermittelt, ob das Datenobjekt Dateien bereit hält.
		/// </summary>
		/// <param name="data">Datenobjekt.</param>
		/// <returns><code>true</code>, falls das Datenobjekt Dateien bereit hält, ansonsten <code>false</code>.</returns>
		public static bool HasFiles(IDataObject data) {
			return data.GetDataPresent(DataFormats.FileDrop);
		}

		/// <summary>
		/// Ermittelt, ob das Datenobjekt Ordner bereit hält.
		/// </summary>
		/// <param name="data">Datenobjekt.</param>
		/// <returns><code>true</code>, falls das Datenobjekt Ordner bereit hält, ansonsten <code>false</code>.</returns>
		public static bool HasFolders(IDataObject data) {
			return data.GetDataPresent(typeof(List<ViewModelFolder>));
		}

		/// <summary>
		/// Führt die Verschiebung von Einträgen durch.
		/// </summary>
		/// <param name="data">Datenobjekt.</param>
		/// <param name="target">Ziel.</param>
		/// <returns><code>true</code>, wenn Einträge verschoben wurden, ansonsten <code>false</code>.</returns>
		public static bool PerformMoveChildren(IDataObject data, ViewModelFolder target) {
			if(HasChildren(data)) {
				var children = GetChildren(data);
				// The move rules are checked again at drop time because the drag-over check may be
				// stale; the return value reports only the user's answer, the move itself happens
				// in the caller.
				if(CanMove(children, target)) {
					return askMoveChildren(children, target);
				}
			}
			return false;
		}

		/// <summary>
		/// Führt die Verschiebung von Ordnern durch.
		/// </summary>
		/// <param name="data">Datenobjekt.</param>
		/// <param name="target">Ziel.</param>
		/// <returns><code>true</code>, wenn Ordner verschoben wurden, ansonsten <code>false</code>.</returns>
		public static bool PerformMoveFolder(IDataObject data, ViewModelFolder target) {
			if(HasFolders(data)) {
				var folders = GetFolders(data);
				if(CanMove(folders, target)) {
					return askMoveFolders(folders, target);
				}
			}
			return false;
		}

		/// <summary>
		/// Fragt Anwender nach Verschiebung des Inhaltes des Datenobjektes.
		/// </summary>
		/// <param name="source">Ursprungsordner.</param>
		/// <param name="target">Ziel.</param>
		/// <returns><code>true</code>, wenn Anwender Verschiebung des Inhaltes des Datenobjektes bestätigte, ansonsten <code>false</code>.</returns>
		private static bool askMoveChildren(IEnumerable<ViewModelChild> source, ViewModelFolder target) {
			string question = string.Empty;
			var caption = string.Empty;
			var viewModelDocuments = source.OfType<ViewModelDocument>().ToList();
			var viewModelFolders = source.OfType<ViewModelFolder>().ToList();

			// A selection with only folders uses the folder dialog, which can also phrase a move
			// to the root.
			if(viewModelDocuments.None()) {
				return askMoveFolders(viewModelFolders, target);
			}

			if(viewModelFolders.None() && viewModelDocuments.IsSingle()) {
				question = string.Format(Properties.Resources.QuestionMoveSingleDocumentText, getListText(viewModelDocuments), getNameText(target));
				caption = Properties.Resources.QuestionMoveSingleDocumentCaption;
			} else if(viewModelFolders.None() && viewModelDocuments.AreMultiple()) {
				question = string.Format(Properties.Resources.QuestionMoveMultipleDocumentsText, viewModelDocuments.Count, getListText(viewModelDocuments), getNameText(target));
				caption = Properties.Resources.QuestionMoveMultipleDocumentsCaption;
			} else if(viewModelFolders.IsSingle() && viewModelDocuments.IsSingle()) {
				question = string.Format(Properties.Resources.QuestionMoveSingleFolderAndSingleDocumentText, getListText(viewModelFolders), getListText(viewModelDocuments), getNameText(target));
				caption = Properties.Resources.QuestionMoveSingleFolderAndSingleDocumentCaption;
			} else if(viewModelFolders.IsSingle() && viewModelDocuments.AreMultiple()) {
				question = string.Format(Properties.Resources.QuestionMoveSingleFolderAndMultipleDocumentsText, getListText(viewModelFolders), viewModelDocuments.Count, getListText(viewModelDocuments), getNameText(target));
				caption = Properties.Resources.QuestionMoveSingleFolderAndMultipleDocumentsCaption;
			} else if(viewModelFolders.AreMultiple() && viewModelDocuments.IsSingle()) {
				question = string.Format(Properties.Resources.QuestionMoveMultipleFoldersAndSingleDocumentText, viewModelFolders.Count, getListText(viewModelFolders), getListText(viewModelDocuments), getNameText(target));
				caption = Properties.Resources.QuestionMoveMultipleFoldersAndSingleDocumentCaption;
			} else if(viewModelFolders.AreMultiple() && viewModelDocuments.AreMultiple()) {
				question = string.Format(Properties.Resources.QuestionMoveMultipleFoldersAndMultipleDocumentsText, viewModelFolders.Count, getListText(viewModelFolders), viewModelDocuments.Count, getListText(viewModelDocuments), getNameText(target));
				caption = Properties.Resources.QuestionMoveMultipleFoldersAndMultipleDocumentsCaption;
			}
			// If no branch matched, the dialog shows empty text; callers only reach here with a
			// non-empty selection.
			return MessageBox.Show(question, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
		}

		/// <summary>
		/// Fragt Anwender nach Verschiebung des Inhaltes des Datenobjektes.
		/// </summary>
		/// <param name="source">Ursprungsordner.</param>
		/// <param name="target">Ziel.</param>
		/// <returns><code>true</code>, wenn Anwender Verschiebung des Inhaltes des Datenobjektes bestätigte, ansonsten <code>false</code>.</returns>
		private static bool askMoveFolders(IEnumerable<ViewModelFolder> source, ViewModelFolder target) {
			string question = string.Empty;
			var caption = Properties.Resources.QuestionMoveFolderCaption;

			if(source.IsSingle() && target == null) {
				question = string.Format(Properties.Resources.QuestionMoveSingleFolderRootText, getListText(source));
			} else if(source.IsSingle() && target != null) {
				question = string.Format(Properties.Resources.QuestionMoveSingleFolderText, getListText(source), getNameText(target));
			} else if(source.AreMultiple() && target == null) {
				question = string.Format(Properties.Resources.QuestionMoveMultipleFolderRootText, source.Count(), getListText(source));
			} else if(source.AreMultiple() && target != null) {
				question = string.Format(Properties.Resources.QuestionMoveMultipleFolderText, source.Count(), getListText(source), getNameText(target));
			}
			return MessageBox.Show(question, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
		}

		/// <summary>
		/// Ermittelt die Listenansicht eines Ordners.
		/// </summary>
		/// <param name="source">Ordner.</param>
		/// <returns>Listenansicht.</returns>
		private static string getListText(IEnumerable<ViewModelChild> source) {
			// Joins names with the delimiter plus a line break, and with the last-delimiter text
			// before the final name, e.g. three names become one line each.
			return source.Select(getNameText).Concat(Properties.Resources.ListDelimiter + System.Environment.NewLine, Properties.Resources.ListDelimiterLast);
		}

		/// <summary>
		/// Ermittelt die Namensansicht.
		/// </summary>
		/// <param name="vm">Viewmodel.</param>
		/// <returns>Namensansicht.</returns>
		private static string getNameText(ViewModelChild vm) {
			return string.Format(Properties.Resources.NameWrapper, vm.Name);
		}
	}
}
