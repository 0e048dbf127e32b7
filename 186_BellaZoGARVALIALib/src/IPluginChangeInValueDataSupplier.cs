/*
 * Plugin that turns a batch of assessment items into raw change-in-value rows for one scheme up to
 * an end date, with a balances supplier and a model facade as dependencies.
 */
using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Plugin, das aus Bestandsnachweis-Objekten die rohen Wertänderungsdaten erzeugt.
	/// </summary>
	public interface IPluginChangeInValueDataSupplier : IPlugin
	{
		[Requirement] IPluginBalancesSupplier PluginBalancesSupplier { get; set; }
		[Requirement] IPluginModelFacade PluginModelFacade { get; set; }

        event EventHandler<TypedEventArgs<IPluginChangeInValueDataSupplier>> BeforeStart;
        event EventHandler<TypedEventArgs<IAssessmentItemBase>> AfterProcessingAssessmentItem;      
        
        /// <summary>
        /// The items come in as an array, so the whole batch goes through one call, with end as the
        /// cutoff date.
        /// </summary>
        IEnumerable<ChangeInValueDataItem> CreateRawData(IAssessmentItem[] assessmentItems, Assessment assessmentSchema,
            DateTime end);
    }
}
