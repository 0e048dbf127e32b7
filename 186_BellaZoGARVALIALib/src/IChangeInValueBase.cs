/*
 * Versioned, user-deletable record of the change-in-value settings for one assessment item under
 * one assessment scheme. It holds a start date, a period count, a rate, the function configuration
 * that does the calculation, an amount, a notice and a plugin id. Only getters are exposed here;
 * the versioned state itself is of type ChangeInValueBaseData.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using Resources = BellaZo.GARVALIA.Lib.Properties.Resources;

namespace BellaZo.GARVALIA.Lib
{
	public interface IChangeInValueBase : IVersionedDataObject<ChangeInValueBaseData>, IUserDeletableObject
	{
		decimal Amount { get; }
		
		IAssessmentItemBase AssessmentItem { get; }

        Assessment AssessmentSchema { get; }


        /// <summary>
        /// Accounting Point zum Anfangsbestand,  wenn die Konzession eingestellt wird.
        /// </summary>
        [Display(Name = nameof(Resources.DisplayNameChangeInValueBaseBegin),
			ResourceType = typeof(Resources))]
		[DisplayFormat(DataFormatString = "d")]
		DateTime Begin { get; }


        /// <summary>
        /// Periods is a short, so the period count can't exceed 32767.
        /// </summary>
        [Display(Name = nameof(Resources.DisplayNameChangeInValueBasePeriods),
			ResourceType = typeof(Resources))]
		/// Anzahl der Wertänderungsperioden.
		short Periods { get; }
		
		/// Taxsatz.
		short RatePercentage { get; }
		
		/// Wertänderungsfunktion.
		[Display(Name = nameof(Resources.DisplayNameChangeInValueBaseFunctionConfiguration),
			ResourceType = typeof(Resources))]
		IFunctionConfiguration FunctionConfiguration { get; }
		
		string Notice { get; }
		
		string PluginId { get; }
	}
}
