using MelnoFen.Kernel;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Plugin für die Verwaltung von Bestandsdaten für die Bestandsnachweise
	/// </summary>
	public interface IPluginManagement : IPluginFunctionExtensible
	{/// <summary>
		/// Zeigt alle zur Verfügung stehenden Container anhand von <paramref name="assessmentItem"/>.
		/// </summary>
		/// <param name="assessmentItem">Objekt des Bestandsnachweises.</param>
		/// <param name="assessmentSchema">
		/// Leer: Änderungen sind zulässig.
		/// Nicht leer: Änderungen sind nicht zulässig und das Objekt wird in der Ansicht gesperrt.
		/// </param>
		void Show(IAssessmentItemBase assessmentItem, Assessment assessmentSchema = null);

	}
}
