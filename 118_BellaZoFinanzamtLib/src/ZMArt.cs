/*
 * Kinds of ZM entry; ZMXmlWriter writes the enum name as umsatz_art.
 */
namespace BellaZo.Finanzamt.Lib {

	public enum ZMArt {
		Warenlieferung,
		Sonstige
	}
}
