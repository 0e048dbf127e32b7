/*
 * Records an amount booked to a project within a payroll. The constructor checks nothing, so a
 * null payroll or project and any amount are accepted. Payroll.Add still rejects a causation whose
 * Payroll is a different payroll.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib {

    public class Causation : UserDeletableObject {

        #region construction

        public Causation(Payroll payroll, IInternalAccount project, decimal amount) {
            Payroll = payroll;
            Project = project;
            Amount = amount;
        }

        #endregion

        #region properties

        /// <summary>
        /// Betrag-/Aufwandsbuchung.
        /// </summary>
        public decimal Amount { get; private set; }

        public Payroll Payroll { get; private set; }

        /// <summary>
        /// Projekt, dem der Aufwand durch diese Buchung zugeordnet wird.
        /// </summary>
        public IInternalAccount Project { get; private set; }

        #endregion        
    }
}
