/*
 * Maps position rows to Position objects built from their commitment. The commitment is the only
 * insert parameter, and each inserted or read position is added to that commitment's collection.
 */
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Model
{
	public sealed class PluginModelPosition : PluginModelDeletable<IPosition>
	{
		protected override void AfterInsert(IPosition position)
		{
			if (!position.Commitment.Contains(position))
			{
				position.Commitment.Add(position);
			}
		}

		protected override void AfterSelect(IPosition position)
		{
			position.Commitment.Add(position);
		}

		public PluginModelPosition()
		{
			Config = Resources.ConfigPosition;
			AutoLoad = false;
		}

		protected override object[] ObjectToInsertParams(IPosition position)
		{
			return new object[1] { position.Commitment };
		}

		protected override IPosition RowToObject()
		{
			return new Position(Read<ICommitment>(1));
		}

		protected override void UpdateDependedData()
		{
			// Loading positions also loads their data and their accounting assignments, which are
			// keyed on the concrete Position type.
			Load<IPositionData>();
			Load<AccountingAssignment<Position>>();
		}
	}
}
