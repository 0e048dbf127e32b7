/*
 * Decides how one accounting circle relates to a template or draft circle by comparing the main
 * accounts they book, the internal accounts of given types per side with equal counts, and the
 * ratio between their amounts. ResolveDraft and ResolveDraftPartially first check that the
 * argument is a non-null draft, identified only by its source id. They then combine account
 * coverage, equal sign of amounts and the ratio difference computed by GetAmountDifference.
 * WriteTo copies the circle's header fields into an editing control.
 */
namespace BellaZo.Base.Lib
{
    using System;
    using System.Linq;
    using MelnoFen.Lib;

    public static partial class AccountingCircleExtension
    {
        /// <summary>
        /// Every given internal account type must match on both debit and credit; an empty array
        /// yields true, since All over no elements is true.
        /// </summary>
        public static bool BooksRequiredInternalAccountsFromTemplate(this AccountingCircle accountingCircle, AccountingCircle template, IInternalAccountType[] matchRequired)
        {
            return matchRequired.All(at => BooksRequiredInternalAccountFromTemplate(accountingCircle, template, at));
        }

        public static decimal GetAmountDifferenceToTemplate(this AccountingCircle accountingCircle, AccountingCircle template)
        {
            // The result is a relative distance from a 1:1 ratio, not an absolute amount; the
            // callers in this file only reach it when the template amount is nonzero.
            return GetAmountDifference(accountingCircle.Amount, template.Amount);
        }

        public static bool IsDraft(this AccountingCircle accountingCircle)
        {
            // Draft status rests solely on the source id equalling this fixed identifier.
            return accountingCircle.Source.Id == "8A13CC12-307A-4935-BAB0-5AE676B97DE3";
        }

        /// <summary>
        /// True when this circle books every main account of the draft, has the same sign of
        /// amount, and its amount matches the draft's exactly in ratio.
        /// </summary>
        /// <summary>
        /// True when this circle books every main account that the template books.
        /// </summary>
        public static bool BooksAllMainAccountsFromTemplate(this AccountingCircle accountingCircle, AccountingCircle template)
        {
            // Materialised once so that each of the template's main accounts is checked against
            // the same list with Contains, which uses the accounts' equality.
            var booked = accountingCircle.GetMainAccounts().ToList();
            return template.GetMainAccounts().All(booked.Contains);
        }

        public static bool ResolveDraft(this AccountingCircle accountingCircle, AccountingCircle draft)
        {
            Validate(draft);

            // The guard avoids dividing by zero, but a zero draft amount still fails the sign test
            // below, because the product is then 0.
            var balanceLeftInDraft = draft.Amount != 0 ? accountingCircle.GetAmountDifferenceToTemplate(draft) : 0;

            // All three must hold: this circle books every main account of the draft, both amounts
            // have the same sign, and the ratio is exactly 1, e.g. 100 against 100 gives factor 1
            // and difference 0.
            return accountingCircle.BooksAllMainAccountsFromTemplate(draft)
                && (accountingCircle.Amount * draft.Amount > 0)
                && balanceLeftInDraft == 0;
        }

        public static bool ResolveDraftPartially(this AccountingCircle accountingCircle, AccountingCircle draft)
        {
            Validate(draft);

            var balanceLeftInDraft = draft.Amount != 0 ? accountingCircle.GetAmountDifferenceToTemplate(draft) : 0;

            // Coverage is reversed here: the draft must book all of this circle's main accounts.
            // The difference must lie strictly between 0 and 1, so with a draft of 100 the amounts
            // 40 (0.6) and 150 (0.5) resolve it partially, while 100 (0) and 250 (1.5) do not.
            return draft.BooksAllMainAccountsFromTemplate(accountingCircle)
                && (accountingCircle.Amount * draft.Amount > 0)
                && balanceLeftInDraft > 0 && balanceLeftInDraft < 1;
        }

        public static void WriteTo(this AccountingCircle accountingCircle, Controls.ControlAccountingCircle control)
        {
            // A circle without a mandatory client leaves the control's current client in place.
            if (accountingCircle.MandatoryClient != null)
            {
                control.MandatoryClient = accountingCircle.MandatoryClient;
            }

            control.Assessment = accountingCircle.Assessment;
            control.AccountingDate = accountingCircle.AccountingDate;
            control.DocumentDate = accountingCircle.DocumentDate;
            control.DocumentNumber = accountingCircle.DocumentNumber;
            control.DocumentType = accountingCircle.DocumentType;
            control.Text = accountingCircle.Text;
            control.Memo = accountingCircle.Memo;
            control.AccountingHint = accountingCircle.AccountingHint;
        }

        private static bool BooksRequiredInternalAccountFromTemplate(AccountingCircle toValidate, AccountingCircle template, IInternalAccountType matchRequired)
        {
            // Debit and credit are checked separately, and both must pass.
            return BooksRequiredInternalAccountFromTemplate(toValidate, template, matchRequired, AccountingSide.Debit)
                && BooksRequiredInternalAccountFromTemplate(toValidate, template, matchRequired, AccountingSide.Credit);
        }

        private static bool BooksRequiredInternalAccountFromTemplate(AccountingCircle toValidate, AccountingCircle template, IInternalAccountType matchRequired, AccountingSide accountingSide)
        {
            // Groups the template's internal accounts of the required type by the account itself,
            // so each group's count is how often that account appears on this side.
            var requiredAccountings = template.GetAccountingRows()
                .SelectMany(r => r.GetInternalAccounts(accountingSide).Where(a => a.Type == matchRequired))
                .GroupBy(a => a)
                .ToArray();

            // If the template books no such account on this side, there is nothing to require.
            if (requiredAccountings.None())
            {
                return true;
            }

            // Each required account must appear in the checked circle exactly as often as in the
            // template, so both more and fewer occurrences fail. Accounts that the template does
            // not book are not checked.
            if (requiredAccountings.Any(requiredAccounting => !toValidate.GetAccountingRows()
                    .SelectMany(r => r.GetInternalAccounts(accountingSide).Where(a => a.Type == matchRequired))
                    .GroupBy(a => a)
                    .ToArray()
                    .Any(gr => gr.Key == requiredAccounting.Key && gr.Count() == requiredAccounting.Count())))
            {
                return false;
            }

            return true;
        }

        private static decimal GetAmountDifference(decimal booked, decimal expected)
        {
            // Measures the distance of the ratio from 1 in either direction, e.g. 80/100 gives 0.2
            // and 120/100 gives 0.2.
            var factor = booked / expected;

            if (factor <= 1)
            {
                return 1 - factor;
            }
            return factor - 1;
        }

        private static void Validate(AccountingCircle draft)
        {
            Condition.ArgumentIsNotNull<AccountingCircle>(draft, "draft");
            // The draft must be non-null and carry the draft source id.
            Condition.ArgumentIs<AccountingCircle>(draft, dr => IsDraft(dr), "draft", "");
        }
    }
}
