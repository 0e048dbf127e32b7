/*
 * Describes one transaction data source with its caption, parsed GUID and plugin, for listing by a
 * plugin.
 */
using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public class TransactionDataSourceInformation
	{
		public TransactionDataSourceInformation(string guid, string caption, IPluginTransactionDataSource source)
		{
			Condition.ArgumentIs(caption, c => !string.IsNullOrEmpty(caption), nameof(caption), "");
			Condition.ArgumentIs(guid, id => !string.IsNullOrEmpty(guid), nameof(guid), "");
			Condition.ArgumentIsNotNull(source, nameof(source));

			Guid result = Guid.Empty;
			// result is written only by TryParse inside this predicate.
			Condition.ArgumentIs(guid, id => Guid.TryParse(guid, out result), nameof(guid), "");
			Caption = caption;
			Guid = result;
			Source = source;
		}

		public string Caption { get; }

		public Guid Guid { get; }

		public string GuidToString
		{
			get
			{
				// "D" gives 36 hyphenated characters, shown here in uppercase.
				return Guid.ToString("D").ToUpper();
			}
		}

		public IPluginTransactionDataSource Source { get; }
	}
}
