/*
 * Stores the descriptive data of a commitment: number, name, description, accounting date, text
 * and memo, and document type, date and number. The insert slots 0 to 9 line up with read columns
 * 1 to 10, and each inserted or read record is attached to its commitment's collection.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Model
{
	public sealed class PluginModelCommitmentData : PluginModel<ICommitmentData>
	{
		protected override void AfterInsert(ICommitmentData data)
		{
			// After insert the check keeps a record from being added to its commitment twice;
			// AfterSelect adds without checking.
			if (!data.Commitment.Contains(data))
			{
				data.Commitment.Add(data);
			}
		}

		protected override void AfterSelect(ICommitmentData data)
		{
			data.Commitment.Add(data);
		}

		public PluginModelCommitmentData()
		{
			Config = Resources.ConfigCommitmentData;
			AutoLoad = false;
		}

		protected override object[] ObjectToInsertParams(ICommitmentData data)
		{
			// The text fields pass through StringExtension.LeftMax with a maximum of 22, 100 or
			// 200 per field. The commitment, dates and document type go in unchanged, and the read
			// side applies no such limit.
			return new object[10]
			{
				data.Commitment,
				StringExtension.LeftMax(data.Number, 22),
				StringExtension.LeftMax(data.Name, 100),
				StringExtension.LeftMax(data.Description, 200),
				data.AccountingDate,
				StringExtension.LeftMax(data.AccountingText, 100),
				StringExtension.LeftMax(data.AccountingMemo, 200),
				data.DocumentType,
				data.DocumentDate,
				StringExtension.LeftMax(data.DocumentNumber, 22)
			};
		}

		protected override ICommitmentData RowToObject()
		{
			ICommitment commitment = Read<ICommitment>(1);
			string number = ReadString(2);
			string name = ReadString(3);
			string description = ReadString(4);
			DateTime accountingDate = ReadDateTime(5);
			string accountingText = ReadString(6);
			string accountingMemo = ReadString(7);
			IDocumentType documentType = Read<IDocumentType>(8);
			DateTime documentDate = ReadDateTime(9);
			string documentNumber = ReadString(10);
			return new CommitmentData(commitment, number, name, description, accountingDate, accountingText, accountingMemo, documentType, documentDate, documentNumber);
		}
	}
}
