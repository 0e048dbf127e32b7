/*
 * Collects the DATEV accounts and mappings built by one TemplateProcessor run and hands them to
 * Save. Add rejects null but does not check for duplicates; TemplateProcessor avoids duplicate
 * accounts before it adds them.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.AssistentSupporter
{
    internal class TemplateProcessorSolutionResult
        : ITemplateProcessorSolutionResult
    {
        private readonly List<IDatevAccountMapping> _accountMappings = new List<IDatevAccountMapping>();

        private readonly List<IDatevAccount> _datevAccounts = new List<IDatevAccount>();

        public void Add(IDatevAccount datevAccount)
        {
            Condition.ArgumentIsNotNull(datevAccount, nameof(datevAccount));
            
            _datevAccounts.Add(datevAccount);
        }

        public void Add(IDatevAccountMapping accountMapping)
        {
            Condition.ArgumentIsNotNull(accountMapping, nameof(accountMapping));

            _accountMappings.Add(accountMapping);
        }

        public IEnumerable<IDatevAccountMapping> GetAccountMappings()
        {
            // This returns the live list, not a copy, so later Add calls also show up in a
            // sequence obtained earlier.
            return _accountMappings;
        }

        public IEnumerable<IDatevAccountData> GetDatevAccountDatas()
        {
            // This projection is lazy: each enumeration calls GetLast again, once per stored
            // account.
            return _datevAccounts.Select(a => a.GetLast());
        }

        public IEnumerable<IDatevAccount> GetDatevAccounts()
        {
            return _datevAccounts;
        }

        public bool Success { get; set; }
    }
}
