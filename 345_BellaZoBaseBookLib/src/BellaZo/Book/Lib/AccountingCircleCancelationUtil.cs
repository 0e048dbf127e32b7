/*
 * Builds cancellation counterparts for accounting circles and splits a batch by whether it can be
 * cancelled automatically. Both split methods run the same booking validator, so the two results
 * are complementary: persisted cancellations that the validator allows are moved from the
 * automatic set to the non-automatic one.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Book.Lib
{
    public static class AccountingCircleCancelationUtil
    {
        public static IEnumerable<AccountingCircle> CreateCancelationCircles(IEnumerable<AccountingCircle> autoCircles,
            string cancelationSuffix, User currentUser)
        {
            // One options object serves every circle in the loop; Text and Memo are overwritten on
            // each pass before CreateFrom is called.
            AccountingCircleCreationOptions options = new AccountingCircleCreationOptions(currentUser)
            {
                EnforceCancellation = true
            };

            List<AccountingCircle> result = new List<AccountingCircle>();

            foreach (AccountingCircle autoCircle in autoCircles)
            {
                // Text is capped at 100 characters, Memo at 600.
                options.Text = GetCancellationText(autoCircle.Text, cancelationSuffix, 100);
                options.Memo = GetCancellationText(autoCircle.Memo, cancelationSuffix, 600);
                result.Add(AccountingCircleCreator.CreateFrom(autoCircle, options));
            }

            return result;
        }

        public static IEnumerable<AccountingCircle> GetAutomaticCancelableAccountingCircles(
            AccountingCircle[] accountingCircles, bool isGrantedBookInLockedPeriod)
        {
            return new AccountingCircleBookingValidator(false, isGrantedBookInLockedPeriod)
                .Validate(accountingCircles.ToList()).AllowToBook
                .Where(c => !(c.IsPersisted && c.IsCancelation));
        }

        public static IEnumerable<AccountingCircle> GetNotAutomaticCancelableAccountingCircles(
            AccountingCircle[] accountingCircles, bool isGrantedBookInLockedPeriod)
        {
            AccountingCircleBookingValidatorResult result =
                new AccountingCircleBookingValidator(false, isGrantedBookInLockedPeriod)
                    .Validate(accountingCircles.ToList());
            return result.NotAllowedToBook.Concat(
                result.AllowToBook.Where(c => c.IsPersisted && c.IsCancelation));
        }

        public static string GetCancellationText(string text, string cancelationTextPrefix, int maxLength)
        {
            // Example: prefix "Storno" and text "Rent" give "Storno Rent", then LeftMax applies
            // maxLength; a null text leaves only the prefix and a space.
            return (cancelationTextPrefix + " " + text).LeftMax(maxLength);
        }
    }
}
