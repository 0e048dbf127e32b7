/*
 * Registers a history plugin for IBankingContact entries. It sets only caption, description,
 * access path and access name, and overrides no base behavior.
 */
using BellaZo.Payment.History;
using BellaZo.Payment.History.Properties;
using MelnoFen.History.Classes;
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;

namespace BellaZo.Payment.History
{
	public sealed class PluginHistoryBankingContactFinTs : PluginHistoryDeletable<IBankingContact>
	{
		public PluginHistoryBankingContactFinTs()
		{
			Caption = Resources.CaptionBankingContactFinTs;
			Description = Resources.DescriptionBankingContactFinTs;
			AccessPath = "history/banking_contact_fints";
			AccessName = Resources.AccessCaptionBankingContactFinTs;
		}
	}
}
