/*
 * Decides whether an assessment may be booked, either for an accounting circle or for a set of
 * accounts that share one client. Both Check overloads start from an Ok result stamped with the
 * solution name and return it unchanged when there is no assessment. Otherwise they load the
 * client's proceedings through PluginModelFacade and look for each account in the three account
 * lists a proceeding exposes. A failed circle check only asks the user to continue, while a failed
 * account check returns a veto with a composed message.
 */
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;
using System.Text;

namespace BellaZo.GARVALIA.PluginBookVeto
{
    public sealed class PluginBookVeto : Plugin, IPluginBookVeto
    {
        /// <summary>
        /// GetProceedings reads this property, so it has to be assigned before either Check runs
        /// with a non-null assessment.
        /// </summary>
        [global::MelnoFen.Kernel.Attributes.Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public BookVetoResult Check(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");
            var result = GetInitializedBookVetoResult(BookVetoResultEnum.Ok);
            if (accountingCircle.Assessment == null)
                return result;
            // Materialised once, because HasAnyConfiguredAccount walks the array up to three times
            // for each proceeding.
            var accounts = accountingCircle.GetAccounts().ToArray();

            // One configured account in any proceeding of the client is enough to pass.
            // noProceedingConfigured is true when no proceeding passes that test, and that case
            // only asks the user.
            var noProceedingConfigured = GetProceedings(accountingCircle.MandatoryClient).None(p => HasAnyConfiguredAccount(p, accounts));
            if (!noProceedingConfigured)
                return result;
            result.Result = BookVetoResultEnum.AskToContinue;
            result.MessageText = string.Format(Properties.Resources.MessageTextMissingReleatedAccountsAskToContinue, accountingCircle.Assessment);
            return result;
        }

        public BookVetoResult Check(IAccount[] accounts, Assessment assessment)
        {
            Condition.ArgumentIsNotNull(accounts, "accounts");
            Condition.ArgumentsAreNotEmpty(accounts, "accounts", "");
            // Proceedings are looked up only for the first account's client, so every other
            // account must belong to that same client.
            Condition.ArgumentsAre(accounts, a => a.MandatoryClient == accounts.First().MandatoryClient, "accounts", "");

            var result = GetInitializedBookVetoResult(BookVetoResultEnum.Ok);
            if (assessment == null)
                return result;
            // This check is stricter than the circle check: a single proceeding must cover every
            // account. noProceedingConfigured is true when no proceeding passes that test, and
            // that case is refused outright.
            var noProceedingConfigured = GetProceedings(accounts.First().MandatoryClient).None(p => accounts.All(a => IsConfiguredAccount(p, a)));
            // Example: accounts A and B, where proceeding P1 covers only A and P2 covers only B.
            // The circle check passes, but here no single proceeding covers both, so the result is
            // a veto.
            if (!noProceedingConfigured)
                return result;

            result.Result = BookVetoResultEnum.Veto;
            // Both the Veto result and this flag are set on refusal.
            result.BookAssessmentNotAllowed = true;
            var sb = new StringBuilder();
            sb.AppendLine(string.Format(Properties.Resources.MessageTextPartAssessment, assessment));
            // A single account is named in the message, while several get a generic plural line. A
            // blank line then separates the not-allowed text.
            sb.AppendLine(accounts.IsSingle() ? string.Format(Properties.Resources.MessageTextPartValidateAccount, accounts.Single()) : Properties.Resources.MessageTextPartValidateAccounts);
            sb.AppendLine();
            sb.AppendLine(Properties.Resources.MessageTextPartAssessmentNotAllowed);
            result.MessageText = sb.ToString();

            return result;
        }

        private static BookVetoResult GetInitializedBookVetoResult(BookVetoResultEnum bookVetoResult)
        {
            // The solution name comes from the Lib resources, not this project's own.
            return new BookVetoResult { SolutionName = Lib.Properties.Resources.SolutionName, Result = bookVetoResult };
        }

        private System.Collections.Generic.IEnumerable<IProceeding> GetProceedings(IMandatoryClient mandatoryClient)
        {
            // A client with no proceedings yields an empty sequence, so None is true and both
            // checks fail.
            return PluginModelFacade.GetAvailable<IProceeding>().Where(p => p.MandatoryClient == mandatoryClient);
        }

        private static bool HasAnyConfiguredAccount(IProceeding proceeding, IAccount[] accounts)
        {
            // Accounts are compared by reference, so only the same account instances
            // count, not accounts that merely compare equal.
            return accounts.Any(a1 => proceeding.GetMainAccountsAvailableAccountConfigurations().Any(a2 => a2 == a1))
                   || accounts.Any(a1 => proceeding.GetAvailableInternalAccounts().Any(a2 => a2 == a1))
                   || accounts.Any(a1 => proceeding.GetAccountsAvailableAssessmentItems().Any(a2 => a2 == a1));
        }

        private static bool IsConfiguredAccount(IProceeding proceeding, IAccount account)
        {
            // The lists are queried in order and stop at the first match, so later lists are read
            // only when the earlier ones lack the account.
            return proceeding.GetMainAccountsAvailableAccountConfigurations().Any(a => a == account)
                   || proceeding.GetAvailableInternalAccounts().Any(a => a == account)
                   || proceeding.GetAccountsAvailableAssessmentItems().Any(a => a == account);
        }
    }
}
