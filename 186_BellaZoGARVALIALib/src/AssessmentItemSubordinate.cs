/*
 * Models an assessment item that sits under a parent item and, per assessment schema, takes its
 * revaluation data either from its own change-in-value base or from the parent's. Most getters
 * check HasChangeInValueBase and fall back to the parent cast to IAssessmentItemBase, while the
 * last period end and the start amount always come from the parent. IsAutomaticClosing decides
 * whether periods and rate are derived from this item's own base or taken from the parent, and it
 * needs both items to have a base with the same plugin id.
 */
namespace BellaZo.GARVALIA.Lib {
    using Base.Lib;
    using MelnoFen.Lib;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents an Subordinate assessment item (a subordinate assessment item is not e.g. <see cref="IInventoryCard"/> or <see cref="ISpecialItem"/>).
    /// </summary>
    public class AssessmentItemSubordinate : AssessmentItemBase, IAssessmentItemSubordinate {

        /// <summary>
        /// Initializes a new instance of the <see cref="AssessmentItemSubordinate"/> class.
        /// </summary>
        /// <param name="proceeding">The proceeding.</param>
        /// <param name="parent">The parent assessment item this <see cref="IAssessmentItemSubordinate"/> belongs to</param>
        /// <param name="mainAccount">The managing account this instance will be associated with.</param>
        /// <param name="containerType">Specialization of assessment item.</param>
        /// <exception cref="System.ArgumentNullException">
        /// The parameter <paramref name="parent" />, <paramref name="mainAccount"/>, <paramref name="containerType"/> is null.
        /// </exception>
        public AssessmentItemSubordinate(IProceeding proceeding, IAssessmentItem parent,
            IMainAccount mainAccount, ContainerType containerType)
            : base(proceeding, parent, mainAccount, containerType) {
            // Rejects any container type for which IsSubordinate is false; this runs after the
            // base constructor. The message is the resource caption and message followed by the
            // parameter name.
            Condition.ArgumentIs(containerType, (ct) => ct.IsSubordinate(),
                Properties.Resources.CaptionAssessmentItemSubordinate + ": " + Properties.Resources.MessageContainerTypeInvalid + "containerType");
            // Every fallback below dereferences this field, so the parent must be set for any of
            // them to work.
            this.ParentAssessmentItem = parent;
            this.IsExclusiveAssessmentItem = false;
        }

        /// <summary>
        /// Returns a value indicating whether this instance has any own exclusive {@link ITemplateAccountingDegreeInternal EAIEs}
        /// with definite amount of investment.
        /// </summary>
        public bool HasAnyOwnCompleteTemplatesAccountingDegreeInternal {
            // Looks only at this item's own templates, not the parent's;
            // GetCompleteTemplatesAccountingDegreeInternal uses it to decide whether to fall back.
            get {
                return GetAllTemplatesAccountingDegreeInternal().Any((template) => template.IsComplete);
            }
        }

        public bool IsParallelClosing {
            get {
                return this.ContainerType == ContainerType.ParallelClosing;
            }
        }

        /// <summary>
        /// Reports the parent assessment item as this object's parent for IUserDeletableObject.
        /// </summary>
        public override IUserDeletableObject Parent {
            get {
                return this.ParentAssessmentItem;
            }
        }

        /// <summary>
        /// Returns the own base when this schema has one, otherwise the parent's base for the same
        /// schema.
        /// </summary>
        public override IChangeInValueBase GetChangeInValueBase(Assessment assessmentSchema) {
            if (HasChangeInValueBase(assessmentSchema)) {
                return this.ChangeInValueBase[assessmentSchema];
            }
            else {
                return ((IAssessmentItemBase)this.ParentAssessmentItem).GetChangeInValueBase(assessmentSchema);
            }
        }

        /// <summary>
        /// With an own base, the first period ends on the last day of the month of that base's
        /// begin, so a begin in mid-month ends the first period at that month's end; without one
        /// the parent's value is used.
        /// </summary>
        public override DateTime GetChangeInValueFirstPeriodEnd(Assessment assessmentSchema) {
            if (HasChangeInValueBase(assessmentSchema)) {
                return GetChangeInValueBegin(assessmentSchema).LastDayOfMonth();
            }
            else {
                return ((IAssessmentItemBase)this.ParentAssessmentItem).GetChangeInValueFirstPeriodEnd(assessmentSchema);
            }
        }

        /// <summary>
        /// Returns null as soon as the parent lacks a base for the schema, even if this item has
        /// its own; only after that check does the own-or-parent choice apply.
        /// </summary>
        public override IFunctionConfiguration GetChangeInValueFunctionConfiguration(Assessment assessmentSchema) {
            if (!((IAssessmentItemBase)this.ParentAssessmentItem).HasChangeInValueBase(assessmentSchema)) {
                return null;
            }

            if (HasChangeInValueBase(assessmentSchema)) {
                return GetChangeInValueBase(assessmentSchema).FunctionConfiguration;
            }
            else {
                return ((IAssessmentItemBase)this.ParentAssessmentItem).GetChangeInValueFunctionConfiguration(assessmentSchema);
            }
        }

        /// <summary>
        /// GetChangeInValuePeriods also uses this parent value as the end of its month count.
        /// </summary>
        public override DateTime GetChangeInValueLastPeriodEnd(Assessment assessmentSchema) {
            return ((IAssessmentItemBase)this.ParentAssessmentItem).GetChangeInValueLastPeriodEnd(assessmentSchema);
        }

        /// <summary>
        /// The count is derived only under automatic closing: months from this item's own begin to
        /// the parent's last period end, narrowed to short. Otherwise the parent's count is taken
        /// unchanged.
        /// </summary>
        public override short GetChangeInValuePeriods(Assessment assessmentSchema) {
            if (!IsAutomaticClosing(assessmentSchema)) {
                return ((IAssessmentItemBase)this.ParentAssessmentItem).GetChangeInValuePeriods(assessmentSchema);
            }

            DateTime begin = GetChangeInValueBegin(assessmentSchema);
            DateTime end = ((IAssessmentItemBase)this.ParentAssessmentItem).GetChangeInValueLastPeriodEnd(assessmentSchema);
            return (short)begin.NumberOfMonth(end);
        }

        /// <summary>
        /// Automatic closing uses the rate on this item's own base; in every other case, including
        /// no own base, the parent's rate is used.
        /// </summary>
        public override short GetChangeInValueRatePercentage(Assessment assessmentSchema) {
            if (!IsAutomaticClosing(assessmentSchema)) {
                return ((IAssessmentItemBase)this.ParentAssessmentItem).GetChangeInValueRatePercentage(assessmentSchema);
            }
            else {
                return GetChangeInValueBase(assessmentSchema).RatePercentage;
            }
        }

        public override decimal GetChangeInValueAmountStart(Assessment assessmentSchema) {
            return ((IAssessmentItemBase)this.ParentAssessmentItem).GetChangeInValueAmountStart(assessmentSchema);
        }

        public override DateTime GetChangeInValueBegin(Assessment assessmentSchema) {
            if (!HasChangeInValueBase(assessmentSchema)) {
                return ((IAssessmentItemBase)this.ParentAssessmentItem).GetChangeInValueBegin(assessmentSchema);
            }
            else {
                return GetChangeInValueBase(assessmentSchema).Begin;
            }
        }

        /// <summary>
        /// Yields all <see cref="ITemplateAccountingDegreeInternal"/> with definite amount of investment.
        /// </summary>
        /// <returns>
        /// All complete <see cref="ITemplateAccountingDegreeInternal"/>.
        /// </returns>
        public override IEnumerable<ITemplateAccountingDegreeInternal> GetCompleteTemplatesAccountingDegreeInternal() {
            // Own complete templates are used as a whole. Only when none of this item's templates
            // is complete are the parent's complete templates returned, so the two sets are never
            // mixed.
            if (!HasAnyOwnCompleteTemplatesAccountingDegreeInternal) {
                return ((IAssessmentItemBase)this.ParentAssessmentItem).GetAllTemplatesAccountingDegreeInternal().Where((template) => template.IsComplete);
            }

            return GetAllTemplatesAccountingDegreeInternal().Where((template) => template.IsComplete);
        }

        /// <summary>
        /// True only when both the parent and this item have a base for the schema and both
        /// function configurations have the same PluginId. Because both bases exist, the call on
        /// this item returns its own configuration, not the parent's.
        /// </summary>
        public bool IsAutomaticClosing(Assessment assessmentSchema) {
            if (!((IAssessmentItemBase)this.ParentAssessmentItem).HasChangeInValueBase(assessmentSchema) || !HasChangeInValueBase(assessmentSchema)) {
                        return false;
            }

            return ((IAssessmentItemBase)this.ParentAssessmentItem).GetChangeInValueFunctionConfiguration(assessmentSchema).PluginId == GetChangeInValueFunctionConfiguration(assessmentSchema).PluginId;
        }
    }
}
