using System;
using System.Collections.Generic;

namespace BellaZo.Documents.Lib {
	/// <summary>Repräsentiert einen Ordner im dms-Ordnerbaum.</summary>
	public sealed class Folder {
		/// <summary>Ordnerliste.</summary>
		private readonly List<Folder> _folders = new List<Folder>();

		/// <summary>Liefert die Ordnerliste, enthält immer eine Liste (kann aber leer sein).</summary>
		public List<Folder> Folders {
			get { return _folders; }
		}

		/// <summary>Liefert oder setzt den Ordnerschlüssel.</summary>
		public int Id { get; set; }

		/// <summary>Liefert oder legt den Ordnerbezeichnung fest.</summary>
		public string Name { get; set; }

		/// <summary>Liefert oder legt den Ordnerschlüssel des übergeordneten Ordners fest.</summary>
		public int? Parent { get; set; }

		/// <summary>
		/// Liefert die Bedingung, ob ein Ordner für die Buchungsassistenz in Frage kommt.
		/// <see cref="Constants.TokenSkipFolderProcessForBookNext"/> wird ausgelesen.
		/// </summary>
		public bool ProcessForBookNext {
			// Excluded are folders whose name contains the classify or rejected folder names
			// case-insensitively, or the skip token with exact case.
			get { return !Name.ToLower().Contains(Constants.FolderToClassify.ToLower()) && !Name.ToLower().Contains(Constants.FolderRejectedFromBookNext.ToLower()) && !Name.Contains(Constants.TokenSkipFolderProcessForBookNext); }
		}

		/// <summary>Liefert oder setzt den Erstellungszeitpunkt.</summary>
		public DateTime TimeCreation { get; set; }

		/// <summary>Liefert oder setzt den Anwender des Erstellungsprozesses.</summary>
		public string UserCreation { get; set; }

		/// <summary>
		/// Erstellt eine (tiefe) Kopie des Ordnerbaumes.
		/// </summary>
		/// <returns>Tiefe Kopie des Ordnerbaumes.</returns>
		public Folder Clone() {
			// Subfolders are cloned recursively so that changes to the copy never reach the
			// original tree.
			var result = new Folder() {
				Id = Id,
				Name = Name,
				Parent = Parent,
				TimeCreation = TimeCreation,
				UserCreation = UserCreation
			};
			foreach(var subFolder in _folders) {
				result.Folders.Add(subFolder.Clone());
			}
			return result;
		}

		/// <summary>
		/// Liefert den Wert <code>true</code>, wenn es sich um einen echten Ordner handelt, ansonsten <code>false</code> (Ordnerattrappen anderer Dms müssen ausgeblendet werden).
		/// </summary>
		/// <remarks>Die Prüfung beruht auf der Eigenschaft <see cref="Id"/> größer 0.</remarks>
		public bool IsNotSpecialFolderOtherDms {
			// Folders with id zero or below are placeholders from other DMS, so the root id 0 also
			// counts as one.
			get { return Id > 0; }
		}

		/// <summary>
		/// Liefert den Wert <code>true</code>, wenn es sich um eine Ordnerattrappe anderer Dms handelt, ansonsten <code>false</code>.
		/// </summary>
		/// <remarks>Die Prüfung beruht auf den negierten Wert von <see cref="IsNotSpecialFolderOtherDms"/>.</remarks>
		public bool IsSpecialFolderOtherDms {
			get { return !IsNotSpecialFolderOtherDms; }
		}
	}
}
