/*
 * Builds the history of payment settings. For an IMandatoryClient, related lookups return only the
 * settings whose MandatoryClient equals it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BellaZo.Base.Lib;
using BellaZo.Payment.History;
using BellaZo.Payment.History.Properties;
using MelnoFen.History.Classes;
using BellaZo.Payment.Lib;

namespace BellaZo.Payment.History
{
	public sealed class PluginHistoryPaymentSetting : PluginHistoryDeletable<PaymentSetting>
	{
		public PluginHistoryPaymentSetting()
		{
			Caption = Resources.CaptionPaymentSetting;
			Description = Resources.DescriptionPaymentSetting;
			AccessPath = "history/payment_setting";
			AccessName = Resources.AccessCaptionPaymentSetting;
		}



		/// <summary>
		/// Any other related object, including null (the is test fails on null), falls through to
		/// the base lookup.
		/// </summary>
		protected override List<PaymentSetting> GetHandles(Object related)
		{
			if (related is IMandatoryClient)
			{
				var mandatoryClient = (IMandatoryClient)related;

				return GetHandles().Where(s => s.MandatoryClient == mandatoryClient).ToList();
			}
			else
			{
				return base.GetHandles(related);
			}
		}
	}
}
