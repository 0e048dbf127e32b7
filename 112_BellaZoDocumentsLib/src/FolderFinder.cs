using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.Lib {
	/// <summary>Ordnersuche.</summary>
	public class FolderFinder {
		private readonly Folder _fallbackFolder;
		private readonly FolderTreeResolver _folderTreeSolver;

		/// <summary>
		/// Initialisiert die neue Instanz.
		/// </summary>
		/// <param name="folderTreeSolver">Ordnerbaumauflöser.</param>
		/// <exception cref="ArgumentException"> ist <paramref name="folderTreeSolver"/> <c>null</c> .</exception>
		public FolderFinder(FolderTreeResolver folderTreeSolver) {
			Condition.ArgumentIsNotNull(folderTreeSolver, nameof(folderTreeSolver));

			_folderTreeSolver = folderTreeSolver;
			// The fallback is the classify folder; it may be null if that token is not found, in
			// which case the search returns a result with a null folder.
			_fallbackFolder = folderTreeSolver.GetFolderByToken(Constants.FolderToClassify);
		}

		/// <summary>
		/// Initialisiert die neue Instanz mit einem vorgegebenen Fallback-Ordner.
		/// </summary>
		/// <param name="folderTreeSolver">Ordnerbaumauflöser.</param>
		/// <param name="fallbackFolder">Fallback-Folder.</param>
		/// <exception cref="ArgumentException"> ist <paramref name="folderTreeSolver"/> <c>null</c> .</exception>
		public FolderFinder(FolderTreeResolver folderTreeSolver, Folder fallbackFolder) {
			Condition.ArgumentIsNotNull(folderTreeSolver, nameof(folderTreeSolver));

			_folderTreeSolver = folderTreeSolver;
			_fallbackFolder = fallbackFolder;
		}

		/// <summary>
		/// Suchen nach einem Ordner, der den Kostenstellennummer-Schüssel des Belegs enthält.
		/// </summary>
		/// <param name="costCenterNumber">Kostenstellennummer.</param>
		/// <param name="deliveryNumber">Lieferantennummer.</param>
		/// <param name="deliveryName">Lieferantenname.</param>
		/// <returns>Ergebnis der Suche nach dem Ordner.</returns>
		public FolderFinderResult FindByCostCenterAndDelivererNumber(string costCenterNumber, string deliveryNumber, string deliveryName) {
			var token = costCenterNumber.Trim();
			// A cost center folder alone is not a match: a supplier subfolder must be found
			// beneath it, first by number, then by name.
			var found = _folderTreeSolver.GetFolderByToken(token);

			if(found != null) {
				token = deliveryNumber.Trim();
				var supplierFolder = _folderTreeSolver.GetFolderByToken(token, found);
				if(supplierFolder == null) {
					token = deliveryName.Trim();
					supplierFolder = _folderTreeSolver.GetFolderByToken(token, found);
				}

				if(supplierFolder != null) {
					return new FolderFinderResult(supplierFolder);
				}
			}
			// Null means no match for this cost center, so the caller can try the next one.
			return null;
		}

		/// <summary>
		/// Suchen nach einem Ordner, der den Kostenstellennummer-Schüssel des Belegs enthält.
		/// </summary>
		/// <param name="documentInfo">Belegstruktur.</param>
		/// <returns>Ergebnis der Suche nach dem Ordner.</returns>
		public FolderFinderResult FindByCostCenterAndDelivererNumber(DocumentInfo documentInfo) {
			Condition.ArgumentIsNotNull(documentInfo, nameof(documentInfo));
			// Only documents not yet transferred (id zero or below) may be searched.
			Condition.ArgumentIs(documentInfo, di => di.IsFromExternalDmsNotTransferred, nameof(documentInfo));

			// Cost centers are tried in stored order and the first hit wins; an empty list goes
			// straight to the fallback.
			foreach(var costCenterNumber in documentInfo.CostCenterNumbers) {
				var folderFinderResult = FindByCostCenterAndDelivererNumber(costCenterNumber, documentInfo.DelivererNumber, documentInfo.DelivererName);
				if(folderFinderResult != null) {
					return folderFinderResult;
				}
			}

			if(_fallbackFolder != null) {
				return new FolderFinderResult(_fallbackFolder) {
					IsFallbackFolder = true
				};
			}
			// Never returns null: without a fallback the result carries a null folder and
			// IsFallbackFolder stays false.
			return new FolderFinderResult(null);
		}
	}

	/// <summary>Ergebnis der Ordnersuche.</summary>
	public class FolderFinderResult {
		/// <summary>
		/// Initialisiert die neue Instanz.
		/// </summary>
		/// <param name="folder">Ordner.</param>
		public FolderFinderResult(Folder folder) {
			Folder = folder;
		}

		/// <summary>Liefert oder legt den Ordner fest.</summary>
		public Folder Folder { get; set; }

		/// <summary>Liefert oder legt den Wert fest, ob der Fallback-Ordner "Zu klassifizierende Dokumente" gefunden wurde.</summary>
		public bool IsFallbackFolder { get; set; }
	}
}
