/*
 * Keeps an account's payment terms in a private list that callers change only through Add and
 * Remove.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Base.Lib
{
    public abstract class TermOfPaymentAccount : Account, ITermOfPaymentAccount
    {
        protected TermOfPaymentAccount(AccountClass accountClass)
            : base(accountClass)
        {

        }
        public void Add(TermOfPayment term)
        {
            Condition.ArgumentIsNotNull(term, "term");

            // Duplicates are not checked; the same term can be added twice.
            _terms.Add(term);
        }
        public IEnumerable<TermOfPayment> GetAvailableTerms()
        {
            return _terms.Available();
        }
        public IEnumerable<TermOfPayment> GetTerms()
        {
            // Returns the list itself typed as a sequence, so it reflects later Add and Remove
            // calls.
            return _terms.AsEnumerable();
        }
        public void Remove(TermOfPayment term)
        {
            _terms.Remove(term);
        }

        private readonly List<TermOfPayment> _terms = new List<TermOfPayment>();
    }
}
