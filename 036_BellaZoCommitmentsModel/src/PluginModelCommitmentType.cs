/*
 * Loads commitment types, which have no columns of their own: inserts pass no parameters and each
 * row becomes a new CommitmentType. It is the only model in these files set to load automatically,
 * and its dependent update loads type data and commitments.
 */
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Model
{
	public sealed class PluginModelCommitmentType : PluginModelDeletable<ICommitmentType>
	{
		public PluginModelCommitmentType()
		{
			Config = Resources.ConfigCommitmentType;
			AutoLoad = true;
		}

		protected override object[] ObjectToInsertParams(ICommitmentType commitmentType)
		{
			return new object[0];
		}

		protected override ICommitmentType RowToObject()
		{
			return new CommitmentType();
		}

		protected override void UpdateDependedData()
		{
			Load<ICommitmentTypeData>();
			Load<ICommitment>();
		}
	}
}
