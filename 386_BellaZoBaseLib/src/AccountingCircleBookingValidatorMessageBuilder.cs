/*
 * Builds the text shown when a booking validation refuses to book some accounting circles. The
 * public entry point starts from a common message. It then adds one paragraph for each kind of
 * failure the validator result reports, in a fixed order: already booked, not well formed,
 * finished date, locked date, locked accounts. Each private helper picks a singular resource text
 * when exactly one circle is affected and a count-formatted text otherwise. The not-well-formed
 * and locked-account helpers also append per-item detail.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;
using System.Text;

namespace BellaZo.Base.Lib
{
    public static class AccountingCircleBookingValidatorMessageBuilder
    {
        /// <summary>
        /// Uses the library's default resource text as the common message.
        /// </summary>
        public static string NotAllowToBookToString(AccountingCircleBookingValidatorResult validatorResult)
        {
            return NotAllowToBookToString(validatorResult, Properties.Resources.ErrorTextAccountingCircleBookingValidator);
        }

        /// <summary>
        /// Returns an empty string when every circle may be booked, so callers can test the result
        /// for emptiness instead of checking the result again.
        /// </summary>
        public static string NotAllowToBookToString(AccountingCircleBookingValidatorResult validatorResult, string commonMessage)
        {
            Condition.ArgumentIsNotNull(validatorResult, "validatorResult");
            Condition.ArgumentIsNotNull(commonMessage, "commonMessage");

            if (validatorResult.AllowAllToBook)
            {
                return string.Empty;
            }

            // The common message is followed by two line breaks, which leaves one blank line
            // before the first failure paragraph.
            var message = new StringBuilder(commonMessage);
            message.AppendLine();
            message.AppendLine();

            if (validatorResult.AnyAlreadyBooked)
            {
                message.AppendLine(GetMessageTextAlreadyBooked(validatorResult));
            }

            if (validatorResult.AnyNotWellformed)
            {
                message.AppendLine(GetMessageTextNotWellformed(validatorResult));
            }

            if (validatorResult.AnyInjuresDateFinished)
            {
                message.AppendLine(GetMessageTextinjuresDateFinished(validatorResult));
            }

            if (validatorResult.AnyInjuresDateLocked)
            {
                message.AppendLine(GetMessageTextInjuresDateLocked(validatorResult));
            }

            if (validatorResult.AnyInjuresLockedAccounts)
            {
                message.AppendLine(GetMessageTextInjuresLockedAccounts(validatorResult));
            }

            // Each paragraph already ends with a line break from AppendLine, so this adds one
            // trailing blank line after the last paragraph.
            message.AppendLine();
            return message.ToString();
        }

        /// <summary>
        /// With a count of 1 the fixed singular text is returned. Any other count, for example 3,
        /// is inserted into the plural format string. The caller only gets here when
        /// AnyAlreadyBooked is set.
        /// </summary>
        private static string GetMessageTextAlreadyBooked(AccountingCircleBookingValidatorResult validatorResult)
        {
            var numberOfAccountingCircles = validatorResult.AlreadyBooked.Count;

            if (numberOfAccountingCircles != 1)
            {
                return string.Format(Properties.Resources.ErrorTextNumberOfAccountingCirclesAlreadyBooked, numberOfAccountingCircles);
            }

            return Properties.Resources.ErrorTextAccountingCircleAlreadyBooked;
        }

        /// <summary>
        /// Uses the same singular or plural choice as the already-booked text, keyed on the
        /// InjuresDateFinished count.
        /// </summary>
        private static string GetMessageTextinjuresDateFinished(AccountingCircleBookingValidatorResult validatorResult)
        {
            var numberOfAccountingCircles = validatorResult.InjuresDateFinished.Count;

            if (numberOfAccountingCircles != 1)
            {
                return string.Format(Properties.Resources.ErrorTextNumberOfAccountingCirclesInjuresDateFinished, numberOfAccountingCircles);
            }

            return Properties.Resources.ErrorTextAccountingCircleInjuresDateFinised;
        }

        private static string GetMessageTextInjuresDateLocked(AccountingCircleBookingValidatorResult validatorResult)
        {
            var numberOfAccountingCircles = validatorResult.InjuresDateLocked.Count;

            if (numberOfAccountingCircles != 1)
            {
                return string.Format(Properties.Resources.ErrorTextNumberOfAccountingCirclesInjuresDateLocked, numberOfAccountingCircles);
            }

            return Properties.Resources.ErrorTextAccountingCircleInjuresDateLocked;
        }

        private static string GetMessageTextInjuresLockedAccounts(AccountingCircleBookingValidatorResult validatorResult)
        {
            var numberOfAccountingCircles = validatorResult.InjuresLockedAccounts.Count;
            // The header follows the usual singular or plural rule. The locked accounts themselves
            // come from GetLockedAccounts on the result, not from the InjuresLockedAccounts
            // collection that was counted.
            var text = new StringBuilder(
                numberOfAccountingCircles == 1 ?
                Properties.Resources.ErrorTextAccountingCircleInjuresLockedAccounts :
                string.Format(Properties.Resources.ErrorTextNumberOfAccountingCirclesInjuresLockedAccounts, numberOfAccountingCircles));

            foreach (IAccount account in validatorResult.GetLockedAccounts())
            {
                // Each account goes on its own line below the header, so the paragraph has no
                // trailing line break of its own; AppendLine in the caller adds it.
                text.AppendLine();
                text.Append(account.ToStringRpic());
            }

            return text.ToString();
        }

        private static string GetMessageTextNotWellformed(AccountingCircleBookingValidatorResult validatorResult)
        {            
            var notWellFormed = validatorResult.NotWellFormed;

            // Only a single malformed circle gets a detailed reason, appended on the next line
            // after the header. With several, only their number is reported.
            if (notWellFormed.IsSingle())
            {
                return Properties.Resources.ErrorTextAccountingCircleNotWellformed + Environment.NewLine + validatorResult.GetErrorNotWellformed(notWellFormed.Single());
            }

            return string.Format(Properties.Resources.ErrorTextNumberOfAccountingCirclesNotWellformed, notWellFormed.Count);            
        }
    }
}
