/*
 * Holds a fixed list of accounting keys and filters it on each call, either by the current
 * mandatory client or for sub key candidates.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.IO.Datev.ManageAccountingKeys
{
    public class ViewModelManageAccountingKeys : TemplateModel
    {
        private readonly List<IAccountingKey> _accountingKeys = new List<IAccountingKey>();

        public ViewModelManageAccountingKeys(IAccountingKey[] accountingKeys, IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(accountingKeys, nameof(accountingKeys));
            Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient));

            // Copies the elements, so later changes to the passed array don't reach the list.
            _accountingKeys.AddRange(accountingKeys);

            MandatoryClient = mandatoryClient;
        }

        public IMandatoryClient MandatoryClient { get; set; }

        public IAccountingKey[] GetAccountingKeys()
        {
            // The object casts force a reference comparison, so only the same MandatoryClient
            // instance matches, read at call time.
            return _accountingKeys
                .Where(k => k.AccountContraSplitSplitZero.IsNull() || (object)k.AccountContraSplitSplitZero == (object)MandatoryClient)
                .ToArray();
        }

        public IAccountingKey[] GetCandidatesForSubKeys()
        {
            // Unlike GetAccountingKeys, ignores MandatoryClient.
            return _accountingKeys
                .Where(k => k.HasNotSubKeys && k.AccountContraSplitSplitZero.IsNull())
                .ToArray();
        }
    }
}
