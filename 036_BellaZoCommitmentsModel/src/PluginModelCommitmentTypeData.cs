/*
 * Stores the data of a commitment type: number, name, description, account type, accounting side
 * and a second account type for positions. Each record is attached to its type's collection, with
 * the duplicate check only after insert.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Model
{
	public sealed class PluginModelCommitmentTypeData : PluginModel<ICommitmentTypeData>
	{
		protected override void AfterInsert(ICommitmentTypeData commitmentTypeData)
		{
			if (!commitmentTypeData.Type.Contains(commitmentTypeData))
			{
				commitmentTypeData.Type.Add(commitmentTypeData);
			}
		}

		protected override void AfterSelect(ICommitmentTypeData commitmentTypeData)
		{
			commitmentTypeData.Type.Add(commitmentTypeData);
		}

		public PluginModelCommitmentTypeData()
		{
			Config = Resources.ConfigCommitmentTypeData;
			AutoLoad = false;
		}

		protected override object[] ObjectToInsertParams(ICommitmentTypeData data)
		{
			// The seven slots match read columns 1 to 7; number, name and description go through
			// LeftMax with limits of 22, 100 and 200.
			return new object[7]
			{
				data.Type,
				StringExtension.LeftMax(data.Number, 22),
				StringExtension.LeftMax(data.Name, 100),
				StringExtension.LeftMax(data.Description, 200),
				data.AccountType,
				data.AccountingSide,
				data.AccountTypePositions
			};
		}

		protected override ICommitmentTypeData RowToObject()
		{
			ICommitmentType type = Read<ICommitmentType>(1);
			// Column 2 is written from data.Number; here it is read into text and passed as the
			// constructor's second argument.
			string text = ReadString(2);
			string name = ReadString(3);
			string description = ReadString(4);
			IAccountType accountType = Read<IAccountType>(5);
			// The accounting side is read back with ReadEnum, and column 7 holds the account type
			// used for positions.
			AccountingSide accountingSide = ReadEnum<AccountingSide>(6);
			IAccountType accountTypePositions = Read<IAccountType>(7);
			return new CommitmentTypeData(type, text, name, description, accountType, accountingSide, accountTypePositions);
		}
	}
}
