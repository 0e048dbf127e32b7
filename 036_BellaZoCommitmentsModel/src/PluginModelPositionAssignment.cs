/*
 * Maps accounting assignments of positions to and from rows. The parent position, account type,
 * account and accounting text are the insert parameters, and each inserted or read assignment is
 * added to its parent position's collection.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Model
{
	public sealed class PluginModelPositionAssignment : PluginModel<AccountingAssignment<Position>>
	{
		protected override void AfterInsert(AccountingAssignment<Position> assignment)
		{
			if (!assignment.Parent.Contains(assignment))
			{
				assignment.Parent.Add(assignment);
			}
		}

		protected override void AfterSelect(AccountingAssignment<Position> assignment)
		{
			assignment.Parent.Add(assignment);
		}

		public PluginModelPositionAssignment()
		{
			Config = Resources.ConfigPositionAssignment;
			AutoLoad = false;
		}

		protected override object[] ObjectToInsertParams(AccountingAssignment<Position> assignment)
		{
			return new object[4] { assignment.Parent, assignment.AccountType, assignment.Account, assignment.AccountingText };
		}

		protected override AccountingAssignment<Position> RowToObject()
		{
			IAccount account = Read<IAccount>(3);
			// The read position is cast to the concrete Position, so any other IPosition
			// implementation throws InvalidCastException.
			Position position = (Position)Read<IPosition>(1);
			// A missing account in column 3 selects the constructor that takes the internal
			// account type from column 2; otherwise column 2 is skipped.
			if (account == null)
			{
				return new AccountingAssignment<Position>(position, Read<IInternalAccountType>(2), ReadString(4));
			}
			return new AccountingAssignment<Position>(position, account, ReadString(4));
		}
	}
}
