/*
 * Versioned data of a proceeding: number, name and description, flags for which optional
 * containers (break condition, parallel closing, preliminary) exist, a caption for each, and a
 * link back to the proceeding.
 */
using System.ComponentModel.DataAnnotations;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using Resources = BellaZo.GARVALIA.Lib.Properties.Resources;

namespace BellaZo.GARVALIA.Lib
{
	public interface IProceedingData : INumberNameDescriptionObject, IUserCreatedObject
	{
		/// <summary>
		/// Each Has flag pairs with a Name caption below, and IProceeding exposes both.
		/// </summary>
		[Display(Name = nameof(Resources.DisplayNameProceedingContainerBreakCondition), ResourceType = typeof(Resources))]
		bool HasContainerBreakCondition { get; }

		[Display(Name = nameof(Resources.DisplayNameProceedingContainerParallelClosing), ResourceType = typeof(Resources))]
		bool HasContainerParallelClosing { get; }

		[Display(Name = nameof(Resources.DisplayNameProceedingContainerPreliminary), ResourceType = typeof(Resources))]
		bool HasContainerPreliminary { get; }



        /// <summary>
        /// Captions are plain strings and don't depend on the Has flags above.
        /// </summary>
        [Display(Name = nameof(Resources.DisplayNameProceedingCaptionContainerParallelClosing), ResourceType = typeof(Resources))]
		string NameContainerParallelClosing { get; }

		[Display(Name = nameof(Resources.DisplayNameProceedingCaptionContainerBreakCondition), ResourceType = typeof(Resources))]
		string NameContainerBreakCondition { get; }

		[Display(Name = nameof(Resources.DisplayNameProceedingCaptionContainerPreliminary), ResourceType = typeof(Resources))]
		string NameContainerPreliminary { get; }

        /// <summary>
        /// Link back to IProceeding, whose versioned data is of this type.
        /// </summary>
        IProceeding Proceeding { get; }
	}
}
