using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Hilfsplugin zur Erzeugung eines Bestandsnachweis-Objekts. Verfügt über Properties, die vor Aufruf angepasst werden können.
	/// </summary>
	public interface IPluginProceedingCreator : IPlugin
	{
		/// Auswahl der Buchungseinheit (optional).
		IAccountingUnit AccountingUnit { get; set; }

		/// Auswahl des Belegtyps (optional).
		IDocumentType DocumentType { get; set; }

		/// Mit der Property einen anderen Namen für die Übernahme in die Konzession vergeben.
		string ProceedingName { get; set; }

		/// Mit der Property eine andere Nummer für die Übernahme in die Konzession vergeben.
		string ProceedingNumber { get; set; }

		/// Mit der Property eine andere Beschreibung für die Übernahme in die Konzession vergeben.
		string ProceedingDescription { get; set; }

		/// Erzeugt ein Bestandsnachweis-Objekt.
		IProceeding Create(IMainAccount accountDepreciation);

		/// <summary>
		/// Creates the internal account for the asset history sheet in the given proceeding.
		/// </summary>
		IInternalAccount CreateAccountAssetHistorySheet(string number, string name, IProceeding proceeding);

		/// <summary>
		/// Creates the monitored main account in the given proceeding.
		/// </summary>
		IMainAccount CreateAccountMonitoring(string number, string name, IProceeding proceeding);
	}
}
