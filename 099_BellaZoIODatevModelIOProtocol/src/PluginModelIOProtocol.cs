/*
 * Maps protocol records to and from database rows for the plugin model. One method turns a
 * protocol into an ordered array of insert parameters, and the other rebuilds a protocol from the
 * current row.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.ModelIOProtocol.Properties;
using BellaZo.Base.Lib;

namespace BellaZo.IO.Datev.ModelIOProtocol
{
	public sealed class PluginModelIOProtocol : PluginModel<
		IIOProtocol
		>
	{
		public PluginModelIOProtocol()
		{
			Namespace = "BellaZo.IO.Datev.Model.DatevIOProtocol";
			Config = Resources.Config;
			AutoLoad = false;
		}

		protected override object[] ObjectToInsertParams(IIOProtocol protocol)
		{
			// The element order is the column layout: RowToObject reads these values back by
			// position, so reordering here breaks loading.
			return new object[]
			{
				protocol.FileName,
				protocol.RawData,
				protocol.Hash,
				protocol.IOType,
				protocol.FormatType,
				protocol.Text,
				protocol.JsonNotProcessed,
				protocol.IdFirstTag,
				protocol.IdLastTag,
				protocol.ParentProtocol,
				protocol.MandatoryClient
			};
		}

		protected override IIOProtocol RowToObject()
		{
			// Columns 1–11 follow the insert order; columns 7–9 are set through the initializer
			// because the constructor does not take them.
			return new IOProtocol(
				ReadString(1),
				ReadString(2),
				ReadString(3),
				ReadEnum<IOType>(4),
				ReadEnum<FormatType>(5),
				ReadString(6),
				Read<IIOProtocol>(10),
				Read < IMandatoryClient>(11))
			{
				JsonNotProcessed = ReadString(7),
				IdFirstTag = ReadInt(8),
				IdLastTag = ReadInt(9)
			};
		}
	}
}
