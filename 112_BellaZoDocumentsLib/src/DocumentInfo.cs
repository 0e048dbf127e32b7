using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;

namespace BellaZo.Documents.Lib {
	/// <summary>Repräsentiert die Metainformationen eines Dokumentes.</summary>
	public sealed class DocumentInfo {
		/// <summary>Liefert oder legt den Kontierungskreisverknüpfungszeitpunkt fest.</summary>
		public DateTime? AccountingCircleLinkTimeCreation { get; set; }

		/// <summary>Liefert oder legt den Kontierungskreisverknüpfungsanwender fest.</summary>
		public string AccountingCircleLinkUserCreation { get; set; }

		/// <summary>Liefert oder legt den Kontierungskreiszeitpunkt fest.</summary>
		public DateTime? AccountingCircleTimeCreation { get; set; }

		/// <summary>Liefert oder legt den Kontierungskreisanwender fest.</summary>
		public string AccountingCircleUserCreation { get; set; }

		/// <summary>Liefert oder legt das Buchungsdatum fest.</summary>
		public DateTime? AccountingDate { get; set; }

		/// <summary>Liefert oder legt einen Hinweis für die Buchend fest.</summary>
		public string AccountingHint { get; set; } = string.Empty;

		/// <summary>Liefert oder legt die automatisch erzeugte Buchungszeile fest.</summary>
		public string AccountingText { get; set; } = string.Empty;

		/// <summary>Liefert oder legt die erkannten Zusatzkontierungsinformationen fest.</summary>
		public string[] AdditionalAccountReferences { get; set; } = new string[0];

		/// <summary>Liefert oder legt den Gesamtbetrag fest.</summary>
		public decimal AmountGross { get; set; }

		/// <summary>Liefert oder legt die erkannten Kostenstellennummern fest.</summary>
		public string[] CostCenterNumbers { get; set; } = new string[0];

		/// <summary>Liefert die erste Kostenstellennummer oder einen leeren Wert als Zeichenkette.</summary>
		public string CostCenterNumber {
			// An empty array gives an empty string rather than throwing; a null array would still
			// throw.
			get { return (CostCenterNumbers.Length == 0) ? string.Empty : CostCenterNumbers.First(); }
		}

		/// <summary>Liefert oder legt das Belegdatum fest.</summary>
		public DateTime? DocumentDate { get; set; }

		/// <summary>Liefert oder legt den erkannten Hersteller/Lieferanten und auch alternativ Abnehmer/Debitor fest.</summary>
		public string DelivererName { get; set; } = string.Empty;

		/// <summary>Liefert oder legt die die erkannte Hersteller/Lieferanten/Abnehmer/Debitornummer fest.</summary>
		public string DelivererNumber { get; set; } = string.Empty;

		/// <summary>Liefert oder legt die erkannte Belegnummer fest.</summary>
		public string DocumentNumber { get; set; } = string.Empty;

		/// <summary>Liefert oder legt den Hashcode fest.</summary>
		public string Hash { get; set; } = string.Empty;

		/// <summary>Liefert oder legt die Bestellnummer fest.</summary>
		public string OrderNumber { get; set; } = string.Empty;

		/// <summary>Liefert oder setzt den Ordnerschlüssel.</summary>
		public int Folder { get; set; }

		/// <summary>Liefert oder setzt die Bedingung, ob das Dokument für die Buchungsassistenz in Frage kommt (<code>true</code>, falls genügend Metadaten vorhanden sind, ansonsten <code>false</code>).</summary>
		public bool HasSufficientMetaData {
			get {
				// A booked document always qualifies, whatever metadata is missing.
				if(IsBooked) {
					return true;
				}

				// A gross amount of exactly zero counts as missing, so zero-value documents never
				// qualify unless booked.
				if(string.IsNullOrWhiteSpace(DocumentNumber) || AmountGross == 0m || AccountingDate == null || DocumentDate == null) {
					return false;
				}

				return true;
			}
		}

		/// <summary>Liefert oder setzt den Dokumentschlüssel.</summary>
		public int Id { get; set; }

		/// <summary>Liefert oder setzt den Bezug zum externen Dms.</summary>
		public int? IdExternalDms { get; set; }

		/// <summary>Liefert oder setzt die Bedingung, ob das Dokument gebucht wurde bzw. den Buchungslauf erfolgreich verlassen hat (<code>true</code>, falls gebucht, ansonsten <code>false</code>).</summary>
		public bool IsBooked {
			get { return AccountingCircleLinkTimeCreation.HasValue; }
		}

		/// <summary>Liefert oder setzt die Bedingung, ob sich das Dokument gelöscht werden kann.</summary>
		public bool IsDeletable {
			get { return !IsFromExternalDms && !IsFromExternalDmsNotTransferred; }
		}

		/// <summary>Liefert oder setzt die Bedingung, ob sich das Dokument in Teilen editieren lässt.</summary>
		public bool IsEditable {
			get { return !IsFromExternalDms && !IsFromExternalDmsNotTransferred; }
		}

		/// <summary>Liefert oder setzt die Bedingung, ob es sich um ein Dokument aus einem externen Dms handelt.</summary>
		public bool IsFromExternalDms {
			get { return IdExternalDms.HasValue; }
		}

		/// <summary>Liefert oder setzt die Bedingung, ob es sich um ein Dokument handelt, das noch nicht von einem externen Dms `umgezogen` wurde.</summary>
		public bool IsFromExternalDmsNotTransferred {
			// Ids of zero or below mark documents not yet transferred from the external DMS,
			// independent of IdExternalDms.
			get { return Id <= 0; }
		}

		/// <summary>Liefert oder setzt die Bedingung, ob das Dokument nicht gebucht wurde, bzw. den Buchungslauf nicht erfolgreich verlassen hat (<code>true</code>, falls nicht gebucht, ansonsten <code>false</code>).</summary>
		public bool IsNotBooked {
			get { return !IsBooked; }
		}

		/// <summary>Liefert oder legt fest, ob das Dokument in der Buchhaltungsassistenz als abzulehnend abgewiesen wurde.</summary>
		public bool IsRejectedFromBooking { get; set; }

		/// <summary>
		/// Liefert den Wert <code>true</code>, wenn der Ackowledge-Mechanismus zwischen dms.exe und dmsTransferFromExernalDms.exe abgeschlossen ist, ansonsten <code>false</code>.
		/// </summary>
		/// <returns>Wert <code>true</code>, wenn der Ackowledge-Mechanismus abgeschlossen ist, ansonsten <code>false</code>.</returns>
		public bool IsTransferMetaDataFromExternalDmsCompleted() {
			// Throws for documents without an external DMS id, so callers must check
			// IsFromExternalDms first.
			Condition.IsValidOperationIf(IsFromExternalDms);

			return _transferMetaDataFromExternalDmsCompleted;
		}

		/// <summary>
		/// Legt den Ackowledge-Wert fest als Zeitsignal, dass der Mechanismus der Processbridge zwischen dms.exe und dmsTransferFromExernalDms.exe abgeschlossen ist. Siehe aussnahmsweise "Bridge Pattern" zu "GoF Design Patterns".
		/// </summary>
		public void StatusTransferredMetaDataFromExternalDmsCompleted() {
			// The flag is one-way: once set it cannot be reset on this instance.
			_transferMetaDataFromExternalDmsCompleted = true;
		}

		/// <summary>Liefert die Bedingung, ob das Dokument aus einem externen DMS zu einem Zeitpunkt übergeben wurde.</summary>
		private bool _transferMetaDataFromExternalDmsCompleted;

		/// <summary>Liefert oder legt den Dokument-Name fest.</summary>
		public string Name { get; set; }

		/// <summary>Liefert oder setzt die Größe (Bytes).</summary>
		public int Size { get; set; }

		/// <summary>Liefert oder setzt den Erstellungszeitpunkt.</summary>
		public DateTime TimeCreation { get; set; }

		/// <summary>Liefert oder setzt den Anwender des Erstellungsprozesses.</summary>
		public string UserCreation { get; set; }

		/// <summary>
		/// Ermittelt die Zeichenkette, die die zusätzlichen Konten an hängt.
		/// </summary>
		/// <remarks>
		/// Dieses Property ersetzt den <c>nullable</c> Wert bei "Equals(DocumentInfo other)", in der die Eigenschaft <c>AdditionalAccountReferences</c> direkt verwendet wird.
		/// </remarks>
		private string AdditionalAccountReferencesToString {
			// Concatenates without separator, so ["ab","c"] and ["a","bc"] both give "abc" and
			// compare equal.
			get { return AdditionalAccountReferences.Aggregate(string.Empty, string.Concat); }
		}

		/// <summary>
		/// Prüft, ob das Dokument identisch ist mit einem anderen Dokument.
		/// </summary>
		/// <param name="obj">Anderes Dokument.</param>
		/// <returns>Nimmt den Wert <code>true</code>, falls die Dokumente identisch sind, ansonsten <code>false</code>.</returns>
		public override bool Equals(object obj) {
			// null überprüfen für null-Referenz:
			if(obj is null) return false;

			// gleiche Referenz:
			if(ReferenceEquals(this, obj)) return true;

			// Typinformation:
			if(obj.GetType() != typeof(DocumentInfo)) return false;

			// Compare object contents:
			return Equals((DocumentInfo)obj);
		}

		/// <summary>
		/// Berechnet den Hashcode des Dokumentes.
		/// </summary>
		/// <returns>Hashcode des Dokumentes.</returns>
		public override int GetHashCode() {
			unchecked {
				int hashCode = (AccountingCircleLinkTimeCreation.HasValue ? AccountingCircleLinkTimeCreation.Value.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (AccountingCircleLinkUserCreation?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ (AccountingDate.HasValue ? AccountingDate.Value.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (AccountingText?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ (DocumentDate.HasValue ? DocumentDate.Value.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (DocumentNumber?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ (OrderNumber?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ AmountGross.GetHashCode();
				hashCode = (hashCode * 397) ^ (Hash?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ Id;
				hashCode = (hashCode * 397) ^ (Name?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ (AccountingHint?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ (DelivererName?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ (DelivererNumber?.GetHashCode() ?? 0);
				// This hashes the array contents, as Equals compares contents; keep both in step
				// when changing either.
				hashCode = (hashCode * 397) ^ (CostCenterNumbers?.Aggregate(0, (h, s) => (h * 397) ^ (s?.GetHashCode() ?? 0)) ?? 0);
				hashCode = (hashCode * 397) ^ AdditionalAccountReferencesToString.GetHashCode();
				hashCode = (hashCode * 397) ^ Size;
				hashCode = (hashCode * 397) ^ TimeCreation.GetHashCode();
				hashCode = (hashCode * 397) ^ (UserCreation?.GetHashCode() ?? 0);
				return hashCode;
			}
		}

		/// <summary>
		/// Liefert eine textuelle Ansicht.
		/// </summary>
		/// <returns>Textuelle Ansicht.</returns>
		public override string ToString() {
			return Name;
		}

		/// <summary>
		/// Prüft, ob das Dokument identisch ist mit einem anderen Dokument.
		/// </summary>
		/// <param name="other">Anderes Dokument.</param>
		/// <returns>Nimmt den Wert <code>true</code>, falls die Dokumente identisch sind, ansonsten <code>false</code>.</returns>
		public bool Equals(DocumentInfo other) {
			// null überprüfen für null-Referenz:
			if(other is null) return false;

			// same reference:
			if(ReferenceEquals(this, other)) return true;

			// Compare member values:
			return other.AccountingCircleLinkTimeCreation.Equals(AccountingCircleLinkTimeCreation) && Equals(other.AccountingCircleLinkUserCreation, AccountingCircleLinkUserCreation) &&
				other.AccountingDate.Equals(AccountingDate) && Equals(other.AccountingText, AccountingText) &&
				other.DocumentDate.Equals(DocumentDate) && Equals(other.DocumentNumber, DocumentNumber) && Equals(other.OrderNumber, OrderNumber) && other.AmountGross == AmountGross && other.DelivererName.Equals(DelivererName) &&
				other.DelivererNumber.Equals(DelivererNumber) && other.CostCenterNumbers.SequenceEqual(CostCenterNumbers) &&
				other.AdditionalAccountReferencesToString.Equals(AdditionalAccountReferencesToString) && Equals(other.AccountingHint, AccountingHint) && Equals(other.Hash, Hash) && other.Id == Id && Equals(other.Name, Name) &&
				other.Size == Size && other.TimeCreation.Equals(TimeCreation) && Equals(other.UserCreation, UserCreation);
		}
	}
}
