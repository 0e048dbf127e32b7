namespace BellaZo.GARVALIA.Lib {
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents possible ways to view execution of assessment items.
    /// </summary>
    /// <remarks>
    /// These values are at disposal for the generation of reports.
    /// </remarks>
    public enum AssessmentItemView {
        /// <summary>
        /// Views <see cref="IFundAccount">fund accounts</see> with today's asset value <br />
        /// <br />
        /// see also <see cref="IAssessmentItem.GetAmountAssetToday"/>.
        /// </summary>
        [Display(Name = "AssessmentItemDisplayAssetValueToday", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        FundAccountsWithAssetValueToday = 1,

        /// <summary>
        /// Views spezial items with definite amount of <see cref="IDegreeInternal">degree internal</see> and with a today's asset value <br />
        /// <br />
        /// see also <see cref="IAssessmentItem.GetAmountDegreeInternalToday" />, <see cref="IAssessmentItem.GetAmountAssetToday"/>.
        /// </summary>
        [Display(Name = "AssessmentItemDisplayAccountDegreeInternalAndAssetValueToday", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        SpecialItemsWithDefiniteDegreeInternalAndAssetValueToday = 2,

        /// <summary>
        /// Views assessment items with today's asset value <br />
        /// <br />
        /// see also <see cref="IAssessmentItem.GetAmountAssetToday" />.
        /// </summary>
        [Display(Name = "AssessmentItemDisplayAssetValueToday", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        AssessmentItemsWithAssetValueToday = 10,

        /// <summary>
        /// Views assessment items with <see cref="IDegreeInternal">degrees internal</see> today <br />
        /// <br />
        /// see also <see cref="IAssessmentItem.GetAmountDegreeInternalToday"/>.
        /// </summary>
        [Display(Name = "AssessmentItemDisplayAccountDegreeInternalToday", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        AssessmentItemsWithDefiniteDegreeInternalToday = 11,

        /// <summary>
        /// This member has no display attribute, so no resource caption is attached to it.
        /// </summary>
        AssessmentItemsWithDefiniteAssetValueToday = 12,

        /// <summary>
        /// Views assessment items with fully complete asset and degree internal today <br />
        /// <br />
        /// see also <see cref="IAssessmentItem.GetAmountAssetToday" />, <see cref="IAssessmentItem.GetAmountDegreeInternalToday" />.
        /// </summary>
        [Display(Name = "AssessmentItemDisplayAssetValueAndAccountDegreeInternalToday", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        AssessmentItemsWithDefiniteAssetValueAndDefiniteDegreeInternalToday = 13,

        /// <summary>
        /// Views <see cref="IInventoryCard">inventory cards</see> with definite asset value today <br />
        /// <br />
        /// see also <see cref="IInventoryCard.Balance.FinalBalance" />
        /// </summary>
        [Display(Name = "AssessmentItemDisplayAssetValueToday", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        InventoryCardsWithDefiniteAssetValueToday = 21,

        /// <summary>
        /// Views <see cref="IAssessmentItemSubordinate">assessment items subordinates</see> with definite asset value today <br />
        /// <br />
        /// see also <see cref="IAssessmentItemSubordinate.Balance.FinalBalance" />, 
        /// <see cref="AssessmentItemView.SpecialItemsWithAssetValueOnPeriodBegin"/>.
        /// </summary>
        [Display(Name = "AssessmentItemDisplayAssetValueToday", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        SpecialItemsWithAssetValueToday = 31,

        /// <summary>
        /// Views all <see cref="IAssessmentItemSubordinate">assessment items subordinates</see> with definite asset value at period begin <br />
        /// (e.g. <see cref="IAssessmentItemSubordinate.ChangeInValueBase.Begin"/> = 01.07.2014 and current date 20.08.2014 the asset 
        /// value is showing at the 30.06.2014.) <br />
        /// <br />
        /// see also <see cref="AssessmentItemView.SpecialItemsWithAssetValueToday"/>.
        /// </summary>
        [Display(Name = "AssessmentItemDisplayAssetValueFrom", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        SpecialItemsWithAssetValueOnPeriodBegin = 32,

        /// <summary>
        /// This member has no display attribute or description.
        /// </summary>
        SpecialItemsWithAssetValueToday2 = 41,

        /// <summary>
        /// This member has no display attribute or description.
        /// </summary>
        SpecialItemsWithAssetValueAtBeginOfPeriod2 = 51,

        /// <summary>
        /// Views (standard) investment depreciation.
        /// </summary>  
        [Display(Name = "AssessmentItemDisplayAmountCalculationBasis", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        AssessmentItemsWithAmountCalculationBasis = 61,

        /// <summary>
        /// The views that the management window's tool strip offers (ToolStripAssessmentItemView).
        /// </summary>
        AllInInventory = 71,

        WithAssetValueOnPeriodEnd = 72,

        WithSpecialItemsInInventory = 73,

        RetirementsInPeriod = 74,

        All = 99
    }

    /// <summary>
    /// Helpers for deciding which rows a view shows.
    /// </summary>
    public static class AssessmentItemViewExtension {
        /// <summary>
        /// Only the period-begin view of special items lists subordinate items; every other view,
        /// including SpecialItemsWithAssetValueToday, returns false.
        /// </summary>
        public static bool ShowAssessmentItemsSubordinate(this AssessmentItemView assessmentItemView) {
            return assessmentItemView == AssessmentItemView.SpecialItemsWithAssetValueOnPeriodBegin;
        }
    }
}
