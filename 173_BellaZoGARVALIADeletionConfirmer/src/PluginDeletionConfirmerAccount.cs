/*
 * Decides whether accounts may be deleted by searching every available proceeding for references
 * to them. CanDelete passes the accounts to a loop that asks, per account, whether it is
 * configured in a proceeding and whether it is the main account of an assessment item, subordinate
 * items included. The first account with either reference stops the loop and yields a refusal
 * whose message depends on the reason and on whether several accounts were passed. Otherwise
 * deletion is allowed. Each check fetches the available proceedings again.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.DeletionConfirmerAccount.Properties;


namespace BellaZo.GARVALIA.DeletionConfirmerAccount
{
    /// <summary>
    /// Plugin to check if account may be deleted.
    /// </summary>
    public sealed class PluginDeletionConfirmerAccount : TemplatePluginDeletionConfirmer<IAccount>
    {
        #region [Abstract Methods]

        public override DeletionConfirmationResult CanDelete(params IAccount[] accounts)
        {
            return CheckNotUsedInProceeding(accounts);
        }
        #endregion
        #region [Private Helpers]

        /// <summary>
        /// The flags hold the results of the last account checked, and the break makes that the
        /// first blocking account. With an empty array the loop never runs, so deletion is allowed.
        /// </summary>
        DeletionConfirmationResult CheckNotUsedInProceeding(IAccount[] accounts)
        {
            bool bConfigured = false;
            bool bLinked = false;

            foreach (IAccount account in accounts)
            {
                // Both checks run for each account, even when the first already blocks deletion.
                bConfigured = ConfiguredInProceeding(account);
                bLinked = LinkedWithAssessmentItem(account);

                if (bConfigured || bLinked)
                    break;
            }
            
            // Example: for two accounts where only the second is linked, bConfigured is false and
            // bLinked is true, so the message is the text for several linked accounts.
            if (bConfigured || bLinked)
                return new DeletionConfirmationResult(accounts) { CanDelete = false, Message = GetMessageText(bConfigured, bLinked, accounts.AreMultiple()) };
            else
                return new DeletionConfirmationResult(accounts) { CanDelete = true };
        }
        bool ConfiguredInProceeding(IAccount account)
        {
            // The list is fetched before the type is checked, so an open-item account still
            // triggers the lookup.
            IEnumerable<IProceeding> availableProceedings = GetAvailableProceedings();

            // An account that is neither a main nor an internal type (an open item) is never
            // configured in a proceeding.
            if (account.Type.IsMainType())
                return availableProceedings.Any(p => IsAssignedAsAccountContra(account, p) || IsAssignedAsAccountContraDifference(account, p));
            else if (account.Type.IsInternalType())
                return availableProceedings.Any(p => IsAssignedAsAccountDegreeInternal(account, p));
            else
                return false;
        }
        IEnumerable<IProceeding> GetAvailableProceedings()
        {
            // ToList fixes the sequence, so the later Any calls enumerate a list rather than
            // repeating the lookup.
            return PluginModelFacade.GetAvailable<IProceeding>().ToList();
        }
        /// <summary>
        /// Configured takes precedence over linked. The empty string is only reached when neither
        /// flag is set, and the caller never asks for a message in that case.
        /// </summary>
        static string GetMessageText(bool configured, bool linked, bool areMultiple)
        {
            if (configured && areMultiple)
                return Resources.TextMultipleNotDeletableBecauseConfigured;
            if (configured)
                return Resources.TextSingleNotDeletableBecauseConfigured;
            if (linked && areMultiple)
                return Resources.TextMultipleNotDeletableBecauseLinked;
            if (linked)
                return Resources.TextSingleNotDeletableBecauseLinked;
            return string.Empty;
        }
        /// <summary>
        /// Because both operands are typed as the interface, == compares references.
        /// </summary>
        static bool IsAssignedAsAccountContra(IAccount account, IProceeding proceeding)
        {
            return proceeding
                .GetAvailableAccountConfigurations()
                .Any(ac => ac.AccountContra == account);
        }
        static bool IsAssignedAsAccountContraDifference(IAccount account, IProceeding proceeding)
        {
            return proceeding
                .GetAvailableAccountConfigurations()
                .Any(ac => ac.AccountContraDifference == account);
        }
        static bool IsAssignedAsAccountDegreeInternal(IAccount account, IProceeding proceeding)
        {
            // Contains uses the elements' equality, unlike the == checks above.
            return proceeding
                .GetAvailableInternalAccounts()
                .Contains(account);
        }
        bool LinkedWithAssessmentItem(IAccount account)
        {
            return GetAvailableProceedings()
                .Any(p => LinkedWithAssessmentItem(account, p));
        }
        static bool LinkedWithAssessmentItem(IAccount account, IProceeding proceeding)
        {
            return proceeding.GetAvailableAssessmentItemsSubordinateIncluded().Any(ai => ai.MainAccount == account);
        }
        #endregion
    }
}
