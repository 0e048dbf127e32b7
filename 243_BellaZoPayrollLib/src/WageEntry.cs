using System.Diagnostics;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib {

    /// <summary>
    /// Lohnposten im Lohnzettel. Stellt Betrag des Lohnbestandteils für den Mitarbeiter dar.
    /// Auf einen Lohnbestandteil kann im Lohnzettel auch mehrmals gebucht werden. (z.B. Überstunden in verschiedenen Halbmonaten).
    /// </summary>
    [DebuggerDisplay("Lohnposten {Id} ({Element.Name}, {Amount})")]
    public class WageEntry : UserCreatedObject {

        #region construction

        /// <summary>
        /// Unchecked arguments; Payroll.Add rejects an entry whose Payroll is another payslip.
        /// Several entries may share one element.
        /// </summary>
        public WageEntry(Payroll payroll, WageElement element, decimal amount) {
            Payroll = payroll;
            Element = element;
            Amount = amount;
        }

        #endregion

        #region properties

        /// <summary>
        /// Buchungsbetrag.
        /// </summary>
        public decimal Amount { get; private set; }

        /// <summary>
        /// Lohnbestandteil.
        /// </summary>
        public WageElement Element { get; private set; }

        /// <summary>
        /// Lohnzettel.
        /// Mehrere Lohnposten können einem Lohnzettel zugeordnet werden.
        /// </summary>
        public Payroll Payroll { get; private set; }

        /// <summary>
        /// Last wage accounting. I.e. Account of the WageElement in the Payroll of this WageEntry.
        /// </summary>
        /// <returns>Last wage accounting.</returns>
        public IMainAccount GetAccount() {
            // Delegates to the payroll, so the result is the accounting with the highest Id for
            // this element, or null when none exists.
            return Payroll.GetAccount(Element);
        }

        #endregion properties
    }
}
