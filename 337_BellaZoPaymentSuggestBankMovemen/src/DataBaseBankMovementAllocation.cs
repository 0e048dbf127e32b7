/*
 * Stores, for each main account, a copied list of balances and a contact; Add fills both maps
 * under the same key and the getters read them back by that key. MainAccounts lists exactly the
 * accounts that have been added.
 */
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Payment.SuggestBankMovementAllocation
{
    public class DataBaseBankMovementAllocation
    {
        readonly Dictionary<IMainAccount, List<SimpleBalance>> _balances = new Dictionary<IMainAccount, List<SimpleBalance>>();
        readonly Dictionary<IMainAccount, Contact> _persons = new Dictionary<IMainAccount, Contact>();

        public IEnumerable<IMainAccount> MainAccounts
        {
            get { return _balances.Keys; }
        }

        public void Add(IMainAccount mainAccount, Contact person, IEnumerable<SimpleBalance> balances)
        {
            Condition.ArgumentIsNotNull(mainAccount, "mainAccount");
            Condition.ArgumentIsNotNull(balances, "balances");

            // Dictionary.Add throws on a duplicate account, and it does so here before _persons is
            // written, so both maps keep the same keys. A null person is accepted.
            _balances.Add(mainAccount, balances.ToList());
            _persons.Add(mainAccount, person);
        }

        public IEnumerable<SimpleBalance> GetBalances(IMainAccount mainAccount)
        {
            Condition.ArgumentIsNotNull(mainAccount, "mainAccount");

            // An account that was never added throws KeyNotFoundException rather than yielding an
            // empty sequence.
            return this._balances[mainAccount];
        }

        public Contact GetContact(IMainAccount mainAccount)
        {
            Condition.ArgumentIsNotNull(mainAccount, "mainAccount");

            return this._persons[mainAccount];
        }
    }
}
