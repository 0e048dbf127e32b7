/*
 * Plugin that builds accounting circles from assessment items for one scheme, up to an end date
 * and with a document date, using an auth plugin, a change-in-value data supplier and the model
 * facade.
 */
using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using IAccount = BellaZo.Base.Lib.IAccount;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Plugin für das Datenmodell als Quelle zur Erzeugung der anderen Buchungsdaten.
	/// </summary>
	public interface IPluginModelTransactionDataSource : IPluginTransactionDataSourceDynamicData
	{
		IPluginAuth PluginAuth { get; set; }
		IPluginChangeInValueDataSupplier PluginChangeInValueDataSupplier { get; set; }
		IPluginModelFacade PluginModelFacade { get; set; }

		/// <summary>
		/// This event and BeforeCreatingAccountingCircles come as a before and after pair around
		/// the creation of accounting circles.
		/// </summary>
		event EventHandler AfterCreatingAccountingCircles;
		event EventHandler BeforeCreatingAccountingCircles;
        /// <summary>
        /// Same signature as the supplier's AfterProcessingAssessmentItem event, so one handler can
        /// serve both.
        /// </summary>
        event EventHandler<TypedEventArgs<IAssessmentItemBase>> AfterProcessingAssessmentItem;

        IEnumerable<AccountingCircle> GetAccountingCircles(IAssessmentItemBase[] assessmentItemsBase,
			Assessment assessment,
			DateTime end, DateTime documentDate);
	}
}
