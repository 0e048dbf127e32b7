/*
 * Groups a proceeding and assessment-schema navigator, a row-schema combo box and a
 * transaction-data choice into one control. Each child's Changed event is routed to this control's
 * OnChanged, and every selection property reads or writes the child control directly.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.GARVALIA.Lib;

namespace BellaZo.GARVALIA.AssetHistorySheet
{
    public partial class ControlSelector : ControlStandard
    {
        #region Public_events

        /// <summary>
        /// This event has no backing field; handlers are attached to and removed from the
        /// navigator's event itself.
        /// </summary>
        public event EventHandler SelectedProceedingChanged
        {
            add { _controlNavigatorProceedingAssessmentSchema.SelectedProceedingChanged += value; }
            remove { _controlNavigatorProceedingAssessmentSchema.SelectedProceedingChanged -= value; }
        }

        #endregion

        #region Constructor

        public ControlSelector()
        {
            // Must run before the subscriptions below, because the child controls are created
            // here.
            InitializeComponent();

            // A change in any of the three children surfaces as the one change notification of
            // this control.
            _controlNavigatorProceedingAssessmentSchema.Changed += (a, b) => { OnChanged(); };
            _comboBoxRowSchema.Changed += (a, b) => { OnChanged(); };
            _controlTransactionDataEnum.Changed += (a, b) => { OnChanged(); };
        }

        #endregion

        #region Public_methods

        /// <summary>
        /// Enumerable.ToArray throws ArgumentNullException if proceedings is null.
        /// </summary>
        public void Add(IEnumerable<IProceeding> proceedings)
        {
            _controlNavigatorProceedingAssessmentSchema.Add(proceedings.ToArray());
        }

        public void Add(IEnumerable<Assessment> assessmentSchemata)
        {
            _controlNavigatorProceedingAssessmentSchema.Add(assessmentSchemata.ToArray());
        }

        /// <summary>
        /// Unlike the two overloads above, this one checks for null itself, and it clears the combo
        /// box before adding the new schemata.
        /// </summary>
        public void Add(IEnumerable<IRowSchema> rowSchemata)
        {
            if (rowSchemata == null)
            {
                throw new ArgumentNullException("RowSchemata");
            }

            _comboBoxRowSchema.Clear();
            _comboBoxRowSchema.Add(rowSchemata);
        }

        #endregion

        #region Properties

        public bool IsAssessmentSchemaSelected
        {
            get { return _controlNavigatorProceedingAssessmentSchema.IsAssessmentSchemaSelected; }
        }

        public bool IsProceedingSelected
        {
            get { return _controlNavigatorProceedingAssessmentSchema.IsProceedingSelected; }
        }

        /// <summary>
        /// Relies on Selected being null when nothing is chosen.
        /// </summary>
        public bool IsRowSchemaSelected
        {
            get { return _comboBoxRowSchema.Selected != null; }
        }

        public Assessment SelectedAssessmentSchema
        {
            get { return _controlNavigatorProceedingAssessmentSchema.SelectedAssessmentSchema; }
            set { _controlNavigatorProceedingAssessmentSchema.SelectedAssessmentSchema = value; }
        }

        public IRowSchema SelectedRowSchema
        {
            // The as cast yields null when the selected item is not an IRowSchema.
            get { return _comboBoxRowSchema.Selected as IRowSchema; }
            set { _comboBoxRowSchema.Selected = value; }
        }

        public TransactionDataEnum SelectedTransactionDataBasis
        {
            get { return _controlTransactionDataEnum.Selected; }
            set { _controlTransactionDataEnum.Selected = value; }
        }

        public IProceeding SelectProceeding
        {
            get { return _controlNavigatorProceedingAssessmentSchema.SelectProceeding; }
            set { _controlNavigatorProceedingAssessmentSchema.SelectProceeding = value; }
        }

        #endregion
    }
}
