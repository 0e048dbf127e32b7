using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BellaZo.Base.Lib;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Gibt eine GUI-Fläche frei, um den Bestandsnachweis anzusehen (Bestand, Abschreibung und Wertminderung an einem IAccount
	/// eines Bestandsnachweis-Objektes).
	/// </summary>
	public interface IPresentationAccountMonitoring
	{
        /// <summary>
        /// Assessment schemes offered for selection in the view.
        /// </summary>
        IEnumerable<Assessment> AvailableAssessmentSchemes { get; }

        /// <summary>
        /// Zur Verfügung stehende Bestandsnachweis-Objekte.
        /// </summary>
        IEnumerable<IProceeding> AvailableProceedings { get; }

		/// <summary>
		/// Zur Verfügung stehende Hauptkonten anhand des Bestandsnachweis-Objektes <see cref="SelectedProceeding"/>.
		/// </summary>
		IEnumerable<IMainAccount> AvailableAccounts { get; }


        /// <summary>
        /// Ausgewähltes Bestandsnachweis-Objekt.
        /// </summary>
        IProceeding SelectedProceeding { get; }

        /// <summary>
        /// Ausgewähltes Hauptkonto.
        /// </summary>
        IMainAccount SelectedAccount { get; }

        /// <summary>
        /// Ereignismethode, die beim Anzeigen der Ansicht der Plugin-Daten aufgerufen wird und beim Wechselnd des
        /// Hauptkontos (<see cref="SelectedAccount"/> in der Ansicht). Der Ereignis muss der Plugin die Aktualisierung der
        /// Bestanssnachweis-Ansicht bereitstellen.
        /// </summary>
        event EventHandler DemandData;
		
		/// <summary>
		/// Übergibt <paramref name="openItems"/> und <paramref name="balances"/> an die Ansicht des Bestandsnachweises.
		/// </summary>
		void Set(IEnumerable<IOpenItemAccount> openItems, IEnumerable<FullBalance> balances);

        /// <summary>
        /// Zeigt diese Bestandsnachweis-Objekte an.
        /// </summary>
        /// <param name="proceedings">Konzessionsobjekte.</param>
        /// <param name="selectThisProceeding">Dieses Konzessionsobjekt wird automatisch gewählt. Ist der Wert leer, wird das erste
        /// Element der Liste <paramref name="proceedings"/> angezeigt.</param>
        void Set(IEnumerable<IProceeding> proceedings, IProceeding selectThisProceeding);


        /// <summary>
        /// Replaces the schemes offered in the view.
        /// </summary>
        void Set(IEnumerable<Assessment> assessmentSchemes);

    }
}
