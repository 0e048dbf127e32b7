/*
 * Bundles the inputs for booking payrolls: document type, payrolls, creating user, text and memo.
 * The constructor that takes only a document type leaves the user null and the payroll list empty,
 * so IsToPersist is false. The other constructor requires a non-null payroll sequence without null
 * elements, a document type and a user, so IsToPersist is true.
 */
using System.Collections.Generic;
using System;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Payroll.Lib {
    public class PayrollBookingParameter {

        #region construction

        public PayrollBookingParameter(IDocumentType documentNumberType) {
            if (documentNumberType == null) {
                throw new ArgumentNullException(nameof(documentNumberType));
            }
            DocumentType = documentNumberType;
            // Setting the user to null is what marks this parameter set as not to be persisted.
            UserCreation = null;
            Payrolls = new List<Payroll>();
            Text = string.Empty;
            Memo = string.Empty;
        }

        public PayrollBookingParameter(IEnumerable<Payroll> payrolls, IDocumentType documentNumberType, User userCreation) {
            if(payrolls == null) {
                throw new ArgumentNullException(nameof(payrolls));
            }
            // This check enumerates the sequence once. A lazy query passed here would run again on
            // each later read of Payrolls.
            if (payrolls.HasAnyElementIsNull()) {
                throw new ArgumentException("payrolls.HasAnyElementIsNull()", nameof(payrolls));
            }
            if (documentNumberType == null) {
                throw new ArgumentNullException(nameof(documentNumberType));
            }
            if(userCreation == null) {
                throw new ArgumentNullException(nameof(userCreation));
            }
            Payrolls = payrolls;
            DocumentType = documentNumberType;
            UserCreation = userCreation;
            Text = string.Empty;
            Memo = string.Empty;
        }

        #endregion

        #region properties

        public IEnumerable<Payroll> Payrolls { get; private set; }
        public User UserCreation { get; private set; }

        /// <summary>
        /// Depends only on UserCreation; Text and Memo do not affect it.
        /// </summary>
        public bool IsToPersist { get { return UserCreation != null; } }

        public IDocumentType DocumentType { get; private set; }

        /// <summary>
        /// Both start as empty strings, but the setters also accept null.
        /// </summary>
        public string Text { get; set; }
        public string Memo { get; set; }
        #endregion
    }
}
