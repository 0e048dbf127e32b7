using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Payroll.Lib {

    /// <summary>
    /// Lohnkontierung, die Zuordnung eine Sachkontos zu einem Lohnbestandteil in einem Lohnzettel.
    /// </summary>
    public class WageAccounting : UserCreatedObject {

        #region construction

        /// <summary>
        /// No argument checks here; Payroll.Add(WageAccounting) enforces that payroll is the target
        /// and that the element has a wage entry in it.
        /// </summary>
        public WageAccounting(Payroll payroll, WageElement element, IMainAccount account) {
            Element = element;
            Payroll = payroll;
            Account = account;
        }

        #endregion construction

        #region properties

        /// <summary>
        /// Sachkonto, welches dem Lohnbestandteil im Lohnzettel zugeordnet wird.
        /// </summary>
        public IMainAccount Account { get; private set; }

        /// <summary>
        /// Lohnbestandteil.
        /// </summary>
        public WageElement Element { get; private set; }

        /// <summary>
        /// Lohnzettel.
        /// </summary>
        public Payroll Payroll { get; private set; }
        #endregion
    }
}
