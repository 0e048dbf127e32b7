/*
 * Stores the figures of a position: quantity, resolved quantity, amount, amount type and text.
 * Each record is attached to its position's collection, with a duplicate check after insert and
 * none after select.
 */
using System;
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Model
{
	public sealed class PluginModelPositionData : PluginModel<IPositionData>
	{
		protected override void AfterInsert(IPositionData data)
		{
			if (!data.Position.Contains(data))
			{
				data.Position.Add(data);
			}
		}

		protected override void AfterSelect(IPositionData data)
		{
			data.Position.Add(data);
		}

		public PluginModelPositionData()
		{
			Config = Resources.ConfigPositionData;
			AutoLoad = false;
		}

		protected override object[] ObjectToInsertParams(IPositionData data)
		{
			// No field passes through LeftMax here, so Text is written at its full length.
			return new object[6] { data.Position, data.Quantity, data.ResolvedQuantity, data.Amount, data.AmountType, data.Text };
		}

		protected override IPositionData RowToObject()
		{
			IPosition position = Read<IPosition>(1);
			// Columns 2 to 6 follow the insert order: both quantities as int, the amount as
			// decimal, the amount type as an enum, then the text.
			int quantity = ReadInt(2);
			int resolvedQuantity = ReadInt(3);
			decimal amount = ReadDecimal(4);
			AmountType amountType = ReadEnum<AmountType>(5);
			string text = ReadString(6);
			return new PositionData(position, quantity, resolvedQuantity, amount, amountType, text);
		}
	}
}
