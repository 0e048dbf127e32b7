/*
 * Adds three admin-only export filters to the accounting-circle context menu, each reporting
 * bookings whose paired reversal differs in its use of given internal account types. Each Execute
 * method looks up one or two internal account types of client "1" and passes them to
 * GetAccountingCirclesByFilter. It shows any result through the report plugin. The filter pairs
 * each non-reversal circle with the reversal named by its pairing tag and keeps the pair when the
 * ChangeFound overloads detect a difference. Those overloads cascade from null checks to booking
 * checks to per-side account lists.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.IO.Datev.FilterAccountingCircles
{
    /// <summary>
    /// Three menu entries share one CanExecute method; each is bound by name to its own Execute
    /// method and caption.
    /// </summary>
    [ContextFunction(typeof(AccountingCircle),
        Resources = typeof(Properties.Resources),
        Caption = "CaptionFilter1", CanExecute = "CanExecuteFilter1Until3", Execute = "ExecuteFilter1",
        Category = ContextFunctionCategory.Export, Rank = "Z-Filter1")]
    [ContextFunction(typeof(AccountingCircle), Resources = typeof(Properties.Resources),
        Caption = "CaptionFilter2", CanExecute = "CanExecuteFilter1Until3", Execute = "ExecuteFilter2",
        Category = ContextFunctionCategory.Export, Rank = "Z-Filter2")]
    [ContextFunction(typeof(AccountingCircle), Resources = typeof(Properties.Resources),
        Caption = "CaptionFilter3", CanExecute = "CanExecuteFilter1Until3", Execute = "ExecuteFilter3",
        Category = ContextFunctionCategory.Export, Rank = "Z-Filter3")]
    public sealed class PluginFilterAccountingCircles : Plugin
    {
        [Requirement]
        public IPluginReportAccountingCircles PluginReportAccountingCircles { private get; set; }

        [Requirement]
        public IPluginAuth PluginAuth { private get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTagging<AccountingCircle> PluginTaggingAccountingCircle { get; set; }

        public bool CanExecuteFilter1Until3(IEnumerable<AccountingCircle> accountingCircles)
        {
            // Enabled only for admins and an even count of selected circles, zero included; for
            // example, 3 selected gives 3 % 2 = 1, so the entries are disabled.
            return accountingCircles.ToArray().Length % 2 == 0 && PluginAuth.Current.IsAdmin;
        }

        public void ExecuteFilter1(IEnumerable<AccountingCircle> accountingCircles)
        {
            // Debitor Kontoart 1 200: Verdacht auf Rohertragskonto

            var circles = GetAccountingCirclesByFilter(accountingCircles,
                GetInternalAccoutTypeByNumber("1", "1-200"), null).ToArray();

            // An empty result opens no report; this includes the case where the account type
            // lookup returned null.
            if (circles.Any())
                PluginReportAccountingCircles.ShowAsync(circles, Properties.Resources.CaptionFilter1);
        }

        public void ExecuteFilter2(IEnumerable<AccountingCircle> accountingCircles)
        {
            // Kreditor Kontoart 3 260: Verdacht auf Aufwandskonto

            var circles = GetAccountingCirclesByFilter(accountingCircles,
                null, GetInternalAccoutTypeByNumber("1", "3-260")).ToArray();

            // Only the second type slot is filled here, so only changes of that type can qualify a
            // pair.
            if (circles.Any())
                PluginReportAccountingCircles.ShowAsync(circles, Properties.Resources.CaptionFilter2);
        }

        public void ExecuteFilter3(IEnumerable<AccountingCircle> accountingCircles)
        {
            // Debitor und Kreditor, Kontoart 1 200 + 3 260: Verdacht auf Roherttrags- und gleichzeitig Aufwandskonto
            
            var circles = GetAccountingCirclesByFilter(accountingCircles,
                GetInternalAccoutTypeByNumber("1", "1-200"),
                GetInternalAccoutTypeByNumber("1", "3-260")).ToArray();

            // With both types supplied, a pair is kept when either type shows a change.
            if (circles.Any())
                PluginReportAccountingCircles.ShowAsync(circles, Properties.Resources.CaptionFilter3);
        }

        private static bool ChangeFound(AccountingCircle accountingCircle, AccountingCircle cancelingCircle,
            IInternalAccountType accountTypeForKost1, IInternalAccountType accountTypeForKost2)
        {
            // `is object` skips a type slot whose lookup returned null; with both slots null, no
            // pair qualifies.
            if (accountTypeForKost1 is object &&
                ChangeFound(accountingCircle, cancelingCircle, accountTypeForKost1))
                return true;

            if (accountTypeForKost2 is object &&
                ChangeFound(accountingCircle, cancelingCircle, accountTypeForKost2))
                return true;

            return false;
        }

        private static bool ChangeFound(AccountingCircle accountingCircle, AccountingCircle cancelingCircle,
            IInternalAccountType accountType)
        {
            if (accountType == null)
                return false;

            // A change exists when exactly one of the two circles books the type at all.
            if (accountingCircle.Books(accountType) && !cancelingCircle.Books(accountType) ||
                !accountingCircle.Books(accountType) && cancelingCircle.Books(accountType))
                return true;

            // When both book the type, the debit and credit accounts are compared side by side;
            // when neither books it, there is no change.
            return accountingCircle.Books(accountType) && cancelingCircle.Books(accountType) &&
                   (ChangeFound(accountingCircle, cancelingCircle, accountType, AccountingSide.Debit) ||
                    ChangeFound(accountingCircle, cancelingCircle, accountType, AccountingSide.Credit));
        }

        private static bool ChangeFound(AccountingCircle accountingCircle, AccountingCircle cancelingCircle,
            IInternalAccountType accountType, AccountingSide accountingSide)
        {
            var dataTags = accountingCircle.GetAccounts(accountingSide).Where(a => a.Type == accountType);
            var dataTagsCanceled = cancelingCircle.GetAccounts(accountingSide).Where(a => a.Type == accountType);
            // SequenceEqual compares in order with default equality, so the same accounts listed
            // in a different order also count as a change.
            return !dataTags.SequenceEqual(dataTagsCanceled);
        }

        private IEnumerable<AccountingCircle> GetAccountingCirclesByFilter(
            IEnumerable<AccountingCircle> accountingCircles,
            IInternalAccountType accountTypeForKost1, IInternalAccountType accountTypeForKost2)
        {
            // The selection is enumerated once here and then searched for every original booking.
            var circles = accountingCircles.ToArray();
            // Tags are read once before the loop rather than once per circle.
            var tagsExcludeFromExportByPairs = GetTaggedAccountingCirclesExcludeFromExportByPairs().ToArray();
            var circlesByFilter = new List<AccountingCircle>();

            // Reversals (IdCanceled set) are never the starting point; they are reached only through
            // the tag on the booking they reverse, which counts as a cancellation too once read back
            // (its IdCanceling is set).
            foreach (var accountingCircle in circles.WhereNot(a => a.IdCanceled.HasValue))
            {
                // A tag value of "42" gives 42; a missing tag or a non-numeric value gives -1. If
                // several tags target the same circle, only the first one found is used.
                var idCanceling =
                    Int32.TryParse(
                        tagsExcludeFromExportByPairs.FirstOrDefault(t => t.Target == accountingCircle)?.Value ??
                        "-1", out var id)
                        ? id
                        : -1;

                // The partner must be in the same selection and must itself be a reversal
                // (IdCanceled > 0). Otherwise the original booking is skipped.
                var cancelingCircle = circles.FirstOrDefault(c =>
                    c.Id == idCanceling && c.IdCanceled.GetValueOrDefault(-1) > 0);

                if (cancelingCircle != null &&
                    ChangeFound(accountingCircle, cancelingCircle, accountTypeForKost1, accountTypeForKost2))
                    circlesByFilter.AddRange(new[] { cancelingCircle, accountingCircle });
            }

            return circlesByFilter;
        }

        private IInternalAccountType GetInternalAccoutTypeByNumber(string clientNumber, string internalAccountTypeNumber)
        {
            // Returns null when client "1" or the requested type number is not available; callers
            // treat null as "do not check this slot".
            var mandatoryClient = PluginModelFacade.GetAvailable<IMandatoryClient>().
                FirstOrDefault(c => c.Number == clientNumber);
            if(mandatoryClient == null) 
                return null;

            return mandatoryClient.GetAvailableInternalTypes().
                FirstOrDefault(at => at.Number == internalAccountTypeNumber);
        }

        private IEnumerable<Tag<AccountingCircle>> GetTaggedAccountingCirclesExcludeFromExportByPairs()
        {
            // The tag key pairs a booking with the Id of its reversal in the tag's Value.
            return PluginTaggingAccountingCircle.Get("Datev.ExcludeFromExportPairEqualIgnoreInternalAccounts.Tag", true).ToList();
        }
    }
}
