namespace BellaZo.GARVALIA.Lib {
    using MelnoFen.Lib;
    using System;
    using Base.Lib;

    /// <summary>
    /// Represents the revaluation base of an <see cref="IAssessmentItemBase">assessment item</see> per 
    /// <see cref="IAssessmentSchema">assessment schema</see>.
    /// </summary>
    public class ChangeInValueBase : VersionedDataObject<ChangeInValueBaseData>, IChangeInValueBase {

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeInValueBase" /> class.
        /// </summary>
        /// <param name="link"><see cref="AssessmentItemAssessmentSchemaLink">Assessment item link</see> of <see cref="ChangeInValueBase">revaluation base</see>.</param>
        public ChangeInValueBase(AssessmentItemAssessmentSchemaLink link) {
            // The link supplies item and schema once; neither can change later.
            Condition.ArgumentIsNotNull(link, nameof(link));

            this.AssessmentItem = link.AssessmentItem;
            this.AssessmentSchema = link.AssessmentSchema;
        }

        /// <summary>Gets the amount of the <see cref="ChangeInValueBase">revaluation base</see>.</summary>
        /// <value>The amount of <see cref="ChangeInValueBase">revaluation base</see>.</value>
        public decimal Amount {
            get {
                // Each getter returns a neutral value when there is no data: zero,
                // DateTime.MinValue, null or an empty string.
                if (!this.HasData) {
                    return decimal.Zero;
                }

                // Only the latest data entry counts; earlier entries are history.
                return this.GetLast().Amount;
            }
        }

        /// <summary>Gets the associated <see cref="IAssessmentItemBase">assessment item</see> of <see cref="ChangeInValueBase">revaluation base</see>.</summary>
        /// <value>The associated assessment item of <see cref="ChangeInValueBase">revaluation base</see>.</value>
        public IAssessmentItemBase AssessmentItem {
            get;
        }

        /// <summary>Gets the associated <see cref="IAssessmentSchema">assessment schema</see> of <see cref="ChangeInValueBase">revaluation base</see>.</summary>
        /// <value>The associated assessment schema of <see cref="ChangeInValueBase">revaluation base</see>.</value>
        public Assessment AssessmentSchema {
            get;
        }

        /// <summary>
        /// Gets the begin of the <see cref="ChangeInValueBase">revaluation base</see>.
        /// </summary>
        public DateTime Begin {
            get {
                if (!this.HasData) {
                    return DateTime.MinValue;
                }

                return this.GetLast().Begin;
            }
        }

        /// <summary>Gets the used <see cref="IFunctionConfiguration">function configuration</see> of <see cref="ChangeInValueBase">revaluation base</see>.</summary>
        /// <value>The associated function configuration of <see cref="ChangeInValueBase">revaluation base</see>.</value>
        public IFunctionConfiguration FunctionConfiguration {
            get {
                if (!this.HasData) {
                    return null;
                }

                return this.GetLast().FunctionConfiguration;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString() {
            return Properties.Resources.DisplayNameAssessmentItem + ": " +
                this.AssessmentItem + " / " + Properties.Resources.DisplayNameAssessmentSchema + ": " +
                this.AssessmentSchema;
        }

        /// <summary>Gets the used <see cref="Kernel.PluginIdentifier">Plugin-Id</see> by <see cref="ChangeInValueBase" /> budgeting.</summary>
        /// <value>The used <see cref="Kernel.PluginIdentifier">Plugin-Id</see> of <see cref="ChangeInValueBase" /> budgeting.</value>
        /// <remarks>
        /// This property is taken from the <see cref="FunctionConfiguration">function configuration</see>.
        /// </remarks>
        public string PluginId {
            get {
                if (!this.HasData) {
                    return string.Empty;
                }

                // The HasData check does not cover a null FunctionConfiguration in the latest data
                // entry, which would throw here.
                return this.FunctionConfiguration.PluginId;
            }
        }

        /// <summary>Gets the rate in percent of the <see cref="ChangeInValueBase">revaluation base</see>.</summary>
        /// <value>The rate in percent of <see cref="ChangeInValueBase">revaluation base</see>.</value>
        public short RatePercentage {
            get {
                if (!this.HasData) {
                    return 0;
                }

                return this.GetLast().RatePercentage;
            }
        }

        /// <summary>
        /// Gets notice of the <see cref="ChangeInValueBase">revaluation base</see>.
        /// </summary>
        public string Notice {
            get {
                if (!this.HasData) {
                    return string.Empty;
                }

                return this.GetLast().Notice;
            }
        }

        /// <summary>
        /// Gets the periods of the <see cref="ChangeInValueBase">revaluation base</see>.
        /// </summary>
        /// <value>
        /// The periods for balancing the value.
        /// </value>
        public short Periods {
            get {
                if (!this.HasData) {
                    return 0;
                }

                return this.GetLast().Periods;
            }
        }
    }
}
