using System;
using System.ComponentModel.DataAnnotations;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface für die Datenentität einer Berechnungsspalte.
  /// </summary>
  public interface IColumnData :
    IUserCreatedObject,
    IPackageExecutionObject,
    INumberNameDescriptionObject,
    ITagHolderObject
  {
    /// <summary>
    /// Konto:
    /// Die Ergebnisdaten anderer Auswertungen können analog zur Buchungslaufzeit nur für bestimmte Konten übernommen werden.
    /// Bei allen anderen Konten sind die Werte null. Ist der Kontenbezug zu einem bestimmten Konto ungültig sind auch alle anderen
    /// Spalten nutzlos, da eine Auswertung ein bestimmtes Konto als Bizugsobjekt benötigt.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAccount")]
    [DisplayFormat(DataFormatString = "R")]
    IAccount Account { get; }

    /// <summary>
    /// Beurteilung:
    /// Als Beurteilung werden nur sogenannte Lose-Blatt-Entwürfe betrachtet, wenn vom Benutzer eine entsprechende Beurteilung ausgewählt wurde.
    /// Die Auswahl wird in den Buchungslaufzeiteinstellungen vorgegossen.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAssessment")]
    Assessment Assessment { get; }

    /// <summary>
    /// Beginn:
    /// Ist der Beginn nicht null wird nur aus der Periode als Umrechnungsbasis gerechnet, deren Beginn größer-gleich als das hinterlegte Datum ist.
    /// Ist der Beginn größer als das Ende wird der Wert Null zurückgegeben.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameBegin")]
    [DisplayFormat(DataFormatString = "d")]
    DateTime? Begin { get; }

    /// <summary>
    /// Spalte:
    /// In der Auswertung muss eine Spalte bestimmt werden, die umgerechnet werden soll. Alle anderen
    /// Spalten bleiben außer Betracht.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameColumn")]
    IColumn Column { get; }

    /// <summary>
    /// Ende:
    /// Ist ein Wert hinterlegt wird nur bis zur Periode als Umrechnungsbasis gerechnet deren Beginn kleiner ist als das hinterlegte Datum.
    /// Ist das Ende kleiner als der Beginn wird der Wert Null zurückgegeben.
    /// </summary>
    [DisplayFormat(DataFormatString = "d")]
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameEnd")]
    DateTime? End { get; }

    /// <summary>
    /// Formel:
    /// Die konkrete Berechnungsformel. Die Buchstaben A-J dienen als Platzhalter für die Spalten in der Reihenfolge A - J.
    /// (Spalte L = Spalte A, Spalt C = Spalte B, usw.)
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameFormula")]
    string Formula { get; }

    /// <summary>
    /// Bewegungsdaten:
    /// Festleger, welche Bewegungsdaten einer Buchungslaufzeit übernommen werden sollen. Ist der Wert
    /// auf ursprüngliche Bewegungsdaten festgelegt wird bei einer Berechnung nicht auf den bisher abgelegten
    /// Werten der Auswertung gearbeitet, sondern wird der ursprüngliche Zustand der Bewegungsdaten wieder hergestellt.
    /// Alle vorher abgelegten Ergebnisdaten sind somit unwichtig, da die ursprünglichen, noch nicht umgerechneten,
    /// Bewegungsdaten übernommen und so auch abgelegt werden.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameTransactionData")]
    TransactionDataEnum TransactionData { get; }

    /// <summary>
    /// Erkennungsmerkmal:
    /// Hinsichtlich des zu berechnenden Wertes kann einer oder mehrere dieser Felder aktiviert sein:
    /// Bewegung SOLL, Bewegung HABEN, kumulierter Stand, Saldo.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameColumnType")]
    ColumnType Type { get; }
  }
}
