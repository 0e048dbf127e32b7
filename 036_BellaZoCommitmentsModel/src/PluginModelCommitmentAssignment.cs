/*
 * Maps accounting assignments of commitments to and from rows. The parent commitment, account
 * type, account and accounting text are the insert parameters, and each inserted or read
 * assignment is added to its parent commitment's collection.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Model
{
	public sealed class PluginModelCommitmentAssignment : PluginModel<AccountingAssignment<ICommitment>>
	{
		protected override void AfterInsert(AccountingAssignment<ICommitment> assignment)
		{
			if (!assignment.Parent.Contains(assignment))
			{
				assignment.Parent.Add(assignment);
			}
		}

		protected override void AfterSelect(AccountingAssignment<ICommitment> assignment)
		{
			assignment.Parent.Add(assignment);
		}

		public PluginModelCommitmentAssignment()
		{
			Config = Resources.ConfigCommitmentAssignment;
			AutoLoad = false;
		}

		protected override object[] ObjectToInsertParams(AccountingAssignment<ICommitment> assignment)
		{
			return new object[4] { assignment.Parent, assignment.AccountType, assignment.Account, assignment.AccountingText };
		}

		protected override AccountingAssignment<ICommitment> RowToObject()
		{
			IAccount account = Read<IAccount>(3);
			// The cast needs the concrete Commitment type, so any other ICommitment implementation
			// throws InvalidCastException here.
			Commitment commitment = (Commitment)Read<ICommitment>(1);
			// When column 3 holds no account, the assignment is built from the internal account
			// type in column 2; otherwise the account constructor is used and column 2 is not
			// read.
			if (account == null)
			{
				return new AccountingAssignment<ICommitment>(commitment, Read<IInternalAccountType>(2), ReadString(4));
			}
			return new AccountingAssignment<ICommitment>(commitment, account, ReadString(4));
		}
	}
}
