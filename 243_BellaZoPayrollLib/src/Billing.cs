/*
 * Holds one weighted link between a payroll and a project. The constructor rejects a null payroll
 * or project and a zero weighting, and no value changes after construction. Payroll keeps these
 * links and uses the one with the highest Id per project.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib {

    public class Billing : UserDeletableObject {

        #region construction

        public Billing(Payroll payroll, IInternalAccount project, decimal weighting) {
            if (payroll == null) {
                throw new ArgumentNullException(nameof(payroll));
            }

            if (project == null) {
                throw new ArgumentNullException(nameof(project));
            }

            // Only exactly zero is rejected; negative weightings pass.
            if (weighting == 0m) {
                throw new ArgumentException("Gewichtung darf nicht 0 sein.");
            }
            Payroll = payroll;
            Project = project;
            Weighting = weighting;
        }

        #endregion

        #region IWeightedAccountRule properties

        public Payroll Payroll { get; private set; }

        public IInternalAccount Project { get; private set; }

        /// <inheritdoc/>
        public decimal Weighting { get; private set; }

        #endregion        
    }
}
