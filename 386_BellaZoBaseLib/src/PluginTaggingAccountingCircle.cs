using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Die Merkmale der Buchungssätze (z. B. Nachverrechnung, Prüfung), gespeichert in
	/// accounting_circle_tag.
	/// </summary>
	public sealed class PluginTaggingAccountingCircle : PluginTagging<AccountingCircle>
	{
		public PluginTaggingAccountingCircle()
		{
			Config = Properties.Resources.ConfigTagAccountingCircle;
		}
	}
}
