using BellaZo.Base.Lib;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Supplement attached to a parent assessment item.
	/// </summary>
	public interface IAssessmentItemSubordinate : IAssessmentItemBase
	{
		/// <summary> 
		/// Gibt an ob der gekoppelte Nachtrag ist.
		/// </summary>
		bool IsParallelClosing { get; }

		/// <summary>
		/// Gibt an ob eine eigene Vorlage für den Zinstilgungsplan angelegt ist.
		/// </summary>
		bool HasAnyOwnCompleteTemplatesAccountingDegreeInternal { get; }

		/// <summary>
		/// Gibt an ob der vorzutragende Nachtrag ist.
		/// </summary>
		bool IsAutomaticClosing(Assessment assessmentSchema);
	}
}
