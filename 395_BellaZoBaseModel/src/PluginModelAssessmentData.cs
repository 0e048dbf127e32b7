/*
 * Maps assessment data rows (assessment, number, name and description) to objects and back, with
 * the insert parameter order matching read columns 1 to 4. After an insert, the data is attached
 * to its assessment once and tags are created. After a select, it is attached without creating
 * tags.
 */
using System;

using BellaZo.Base.Lib;
using BellaZo.Base.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelAssessmentData : PluginModel<AssessmentData>
	{
		public PluginModelAssessmentData()
		{
			Config = Resources.ConfigAssessmentData;
			AutoLoad = false;
		}

		protected override void AfterInsert(AssessmentData data)
		{
			if(!data.Assessment.Data.Contains(data))
			{
				data.Assessment.Add(data);
			}

			data.CreateTags();
		}

		protected override void AfterSelect(AssessmentData data)
		{
			data.Assessment.Add(data);
		}

		protected override object[] ObjectToInsertParams(AssessmentData data)
		{
			return new object[]
			{
				data.Assessment,
				data.Number.LeftMax(22),
				data.Name.LeftMax(100),
				data.Description.LeftMax(200)
			};
		}

		protected override AssessmentData RowToObject()
		{
			return new AssessmentData
			(
				Read<Assessment>(1),
				ReadString(2),
				ReadString(3),
				ReadString(4),
				true, true
			);
		}
	}
}
