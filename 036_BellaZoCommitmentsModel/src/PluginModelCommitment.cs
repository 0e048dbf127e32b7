/*
 * Maps commitment rows to Commitment objects built from their type, with the type as the only
 * insert parameter. Each inserted or read commitment is attached to its type's collection, and its
 * dependent update loads commitment data, positions and commitment accounting assignments.
 */
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Model
{
	public sealed class PluginModelCommitment : PluginModelDeletable<ICommitment>
	{
		protected override void AfterInsert(ICommitment commitment)
		{
			if (!commitment.Type.Contains(commitment))
			{
				commitment.Type.Add(commitment);
			}
		}

		protected override void AfterSelect(ICommitment commitment)
		{
			// On select the commitment is added without the duplicate check that AfterInsert uses.
			commitment.Type.Add(commitment);
		}

		public PluginModelCommitment()
		{
			Config = Resources.ConfigCommitment;
			AutoLoad = false;
		}

		protected override object[] ObjectToInsertParams(ICommitment commitment)
		{
			return new object[1] { commitment.Type };
		}

		protected override ICommitment RowToObject()
		{
			return new Commitment(Read<ICommitmentType>(1));
		}

		protected override void UpdateDependedData()
		{
			Load<ICommitmentData>();
			Load<IPosition>();
			Load<AccountingAssignment<ICommitment>>();
		}
	}
}
