/*
 * Names the expense account for a wage element within a personnel group. All three references must
 * be non-null. Each of them is registered with AddImplicitDeletionGuide, as BillingAccountRule
 * does for its project.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib {

    /// <summary>
    /// Regel, das Konto für einen spezifischen Lohnbestandteil.
    /// </summary>
    public class WageExpenseAccountRule : UserDeletableObject {

        #region construction

        public WageExpenseAccountRule(WageElement element, IInternalAccount personnelGroup, IMainAccount expenseAccount) {
            if(element == null) {
                throw new ArgumentNullException(nameof(element));
            }
            if(personnelGroup == null) {
                throw new ArgumentNullException(nameof(personnelGroup));
            }
            if(expenseAccount == null) {
                throw new ArgumentNullException(nameof(expenseAccount));
            }

            Element = element;
            PersonnelGroup = personnelGroup;
            ExpenseAccount = expenseAccount;
            // The guides are registered only after all null checks pass, so a rejected rule
            // registers none.
            AddImplicitDeletionGuide(element);
            AddImplicitDeletionGuide(personnelGroup);
            AddImplicitDeletionGuide(expenseAccount);
        }

        #endregion

        #region properties

        /// <summary>
        /// Element, ExpenseAccount and PersonnelGroup are set only in the constructor.
        /// </summary>
        public WageElement Element { get; private set; }

        public IMainAccount ExpenseAccount { get; private set; }

        public IInternalAccount PersonnelGroup { get; private set; }

        #endregion
    }
}
