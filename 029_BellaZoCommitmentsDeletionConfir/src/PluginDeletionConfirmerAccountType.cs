/*
 * Decides whether account types may be deleted by refusing deletion when any available commitment
 * type refers to one of them. CanDelete passes the whole array to one check, which wraps the same
 * array in a DeletionConfirmationResult and, on refusal, attaches a single or multiple message
 * resource.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Commitments.DeletionConfirmerAccountType.Properties;
using BellaZo.Commitments.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.DeletionConfirmerAccountType
{
    public sealed class PluginDeletionConfirmerAccountType : TemplatePluginDeletionConfirmer<IAccountType>
    {
        public override DeletionConfirmationResult CanDelete(params IAccountType[] accountTypes)
        {
            return CheckNotUsedInCommitmentType(accountTypes);
        }

        private DeletionConfirmationResult CheckNotUsedInCommitmentType(IAccountType[] accountTypes)
        {
            if (IsUsedInCommitmentType(accountTypes))
                return new DeletionConfirmationResult(accountTypes)
                {
                    CanDelete = false,
                    Message = accountTypes.AreMultiple() ? Resources.TextMultipleNotDeletableBecauseUsed : Resources.TextSingleNotDeletableBecauseUsed,
                };

            return new DeletionConfirmationResult(accountTypes)
            {
                CanDelete = true,
            };
        }

        private bool IsUsedInCommitmentType(IEnumerable<IAccountType> accountTypes)
        {
            // An account type counts as used when it is either the AccountType or the
            // AccountTypePositions of any available commitment type. An empty input array never
            // matches, so it is reported as deletable.
            return PluginModelFacade.GetAvailable<ICommitmentType>().Any(ct1 => accountTypes.Any(ct2 => ct1.AccountType == ct2 || ct1.AccountTypePositions == ct2));
        }
    }
}
