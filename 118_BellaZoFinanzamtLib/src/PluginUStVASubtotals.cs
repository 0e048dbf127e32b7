/*
 * Names the kinds of UStVA Kennziffer and the plugin contract that yields UStVASubtotal entries
 * for a period.
 */
namespace BellaZo.Finanzamt.Lib {
	using System;
	using System.Collections.Generic;
	using global::MelnoFen.Kernel.Interfaces;

	public enum UStVAKennzifferArt {
		NurBemessungsgrundlage,
		KombinationBemessungsgrundlageUndSteuer,
		BemessungsgrundlageBeiDoppelKennzeichen,
		SteuerBeiDoppelkennzeichen,
		NurSteuer
	}

	public interface IPluginUStVASubtotals : IPlugin {
		#region Methods

		/// <summary>
		/// Takes both a date range and a year; the interface sets no rule linking them.
		/// </summary>
		IEnumerable<UStVASubtotal> GetUStVASubtotals(DateTime begin, DateTime end, int year);

		#endregion
	}
}
