/*
 * Configures deletable assessments, allowing deletion only when the predicate's argument, unboxed
 * as long, is 0, and reloads assessment data after changes.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelAssessment : PluginModelDeletable<Assessment>
	{
		public PluginModelAssessment()
		{
			Config = Resources.ConfigAssessment;
			AutoLoad = true;
			AllowDeletePredicate = obj => (long)obj == 0;
		}

		protected override void UpdateDependedData()
		{
			Load<AssessmentData>();
		}
    }
}
