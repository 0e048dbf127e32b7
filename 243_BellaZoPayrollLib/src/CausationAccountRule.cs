using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib {

    /// <summary>
    /// Darstellung einer Regel für die Verursachungsaufteilung für einen Mitarbeiter für ein Projekt.
    /// Gehört das Projekt einem Mitarbeiter, so wird die Regel gelöscht.
    /// </summary>
    public class CausationAccountRule : UserDeletableObject {

        #region construction

        /// <summary>
        /// Rule dividing an employee's causation over projects; employee and project are required
        /// and the weighting must be nonzero.
        /// </summary>
        public CausationAccountRule(IInternalAccount employee, IInternalAccount project, decimal weighting)
            : base(employee) {
            if (employee == null) {
                throw new ArgumentNullException(nameof(employee));
            }

            if (project == null) {
                throw new ArgumentNullException(nameof(project));
            }

            if (weighting == 0m) {
                throw new ArgumentException("Gewichtung darf nicht 0 sein.");
            }
            Project = project;
            Employee = employee;
            Weighting = weighting;
            // Registers the project as a deletion guide, which is how the rule gets removed
            // together with its project as stated in the summary.
            AddImplicitDeletionGuide(project);
        }

        #endregion

        #region IWeightedAccountRule properties

        /// <summary>
        /// Mitarbeiter, für den die Regel gilt.
        /// </summary>
        public IInternalAccount Employee { get; private set; }

        /// <summary>
        /// Projekt, das der Regel zugeordnet ist.
        /// </summary>
        public IInternalAccount Project { get; private set; }

        /// <summary>
        /// Gewichtung des Projektes bezüglich Verursachung.
        /// </summary>
        public decimal Weighting { get; private set; }

        #endregion        
    }
}
