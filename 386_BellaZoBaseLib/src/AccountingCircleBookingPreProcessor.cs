/*
 * Decides which of the given accounting circles may be booked by running
 * AccountingCircleBookingValidator over them, and returns all, only the allowed ones, or none.
 * Process first forces DenyAllIfError to true when exactly one circle is passed. It then passes
 * everything through, rejects everything with an OK or Yes/No message box, or asks the user
 * whether to book just the allowed subset. Captions and message texts are built from resources and
 * the optional CallerName. An optional reportNotBookable callback receives the rejected circles
 * together with a caption.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Entscheidet, ob eine oder mehrere AccountingCircle gebucht werden dürfen. Sie liefert alle, die gebucht werden dürfen.
    /// <para>Wenn DenyAllIfError true ist, dann wird im Fehlerfall gar keine Booking zugelassen.</para>
    /// <para>
    /// Wird eine einzelne AccountingCircle übergeben, wird im Fehlerfall, egal welcher Art, DenyAll auf true gesetzt.
    /// </para>
    /// </summary>
    public class AccountingCircleBookingPreProcessor
    {
        /// <summary>
        /// When non-empty, this is placed in front of both the message-box caption and the report
        /// caption.
        /// </summary>
        public string CallerName { get; set; } = String.Empty;

        /// <summary>
        /// The defaults reject the whole batch on any error and show a message box to the user.
        /// </summary>
        public AccountingCircleBookingPreProcessor()
        {
            DenyAllIfError = true;
            MessageErrorCaption = Resources.MessageCaptionBookingPreprocessor;
            ShowMessageIfError = true;
        }

      
        public bool AllowBookInLockedPeriod { get; set; }

        public bool AllowDynamicOpenItems { get; set; }

        public bool DenyAllIfError { get; set; }

        public bool Draft { get; set; }

        public string MessageErrorCaption { get; set; }

        public string MessageErrorQuestion { get; set; }

        public string MessageTextDenyAll { get; set; }

        public bool ShowMessageIfError { get; set; }

        public IEnumerable<AccountingCircle> Process(AccountingCircle[] accountingCircles)
        {
            Condition.ArgumentIsNotNull(accountingCircles, "accountingCircles");
            Condition.ArgumentsAreNotNull(accountingCircles, "accountingCircles");

            return Process(accountingCircles, null);
        }

        public IEnumerable<AccountingCircle> Process(AccountingCircle[] accountingCircles, Action<IEnumerable<AccountingCircle>, string> reportNotBookable)
        {
            Condition.ArgumentIsNotNull(accountingCircles, "accountingCircles");
            Condition.ArgumentsAreNotNull(accountingCircles, "accountingCircles");

            // A single circle is always treated as all-or-nothing. The result is stored back into
            // the property, so later calls on the same instance also deny all.
            DenyAllIfError = (DenyAllIfError || accountingCircles.IsSingle());

            var validator = new AccountingCircleBookingValidator(AllowDynamicOpenItems, AllowBookInLockedPeriod);
            var validatorResult = validator.Validate(accountingCircles.ToList());

            // If nothing was rejected, the caller's own array is returned unchanged and no dialog
            // is shown.
            if (validatorResult.AllowAllToBook)
            {
                return accountingCircles;
            }

            // Built before branching because both the deny-all path and the question path show
            // this text. It picks the deny-all or the question wording from DenyAllIfError as set
            // above.
            var questionText = this.GetMessageText(validatorResult);

            // This branch needs an error and deny-all together. Otherwise execution falls through
            // to the question path.
            if (validatorResult.IsAnyError && DenyAllIfError)
            {
                if (ShowMessageIfError)
                {
                    // Without a callback, only an OK box is shown. With one, a Yes/No box offers
                    // the report, and Yes invokes the callback with the rejected circles.
                    if (reportNotBookable == null)
                    {
                        MessageBoxScrollable.Show(questionText, this.GetCaptionErrorMessageOrQuestion(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else if (MessageBoxScrollable.Show(GetQuestionTextReportErrors(questionText), this.GetCaptionErrorMessageOrQuestion(), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        reportNotBookable(validatorResult.NotAllowedToBook, this.GetCaptionReportAccountingCirclesDetails());
                    }
                }

                return new AccountingCircle[0];
            }

            // With messages off, the allowed subset is returned silently. Ask defaults to No
            // (Button2), so just confirming the dialog rejects everything.
            if (!ShowMessageIfError || Ask(questionText))
            {
                return validatorResult.AllowToBook;
            }

            // Reached only when the user declined. The callback is then invoked directly, without
            // a second question.
            if (ShowMessageIfError && reportNotBookable != null)
            {
                reportNotBookable(validatorResult.NotAllowedToBook, this.GetCaptionReportAccountingCirclesDetails());
            }

            return new AccountingCircle[0];
        }

        private bool Ask(string question)
        {
            return MessageBoxScrollable.Show(question, this.GetCaptionErrorMessageOrQuestion(), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) ==
                   DialogResult.Yes;
        }

        /// <summary>
        /// Example: CallerName "Import" gives "Import " followed by MessageErrorCaption.
        /// </summary>
        private string GetCaptionErrorMessageOrQuestion()
        {
            if (String.IsNullOrEmpty(CallerName))
            {
                return MessageErrorCaption;
            }
            return CallerName + " " + MessageErrorCaption;
        }

        /// <summary>
        /// Liefert den Anzeigetext im Fall dass es nicht gebuchte Buchungen gibt.
        /// </summary>
        private string GetCaptionReportAccountingCirclesDetails()
        {
            if (String.IsNullOrEmpty(CallerName))
            {
                return Resources.CaptionDetailsNotBookableAccountingCircles;
            }
            return CallerName + ": " + Resources.CaptionDetailsNotBookableAccountingCircles;

        }

      
        /// <summary>
        /// Fills MessageErrorQuestion and MessageTextDenyAll from resources only while they are
        /// empty, choosing the Draft variants if Draft is set. Once filled, later changes to Draft
        /// no longer affect them.
        /// </summary>
        private string GetMessageText(AccountingCircleBookingValidatorResult validatorResult)
        {
            if (String.IsNullOrEmpty(MessageErrorQuestion))
            {
                MessageErrorQuestion = Draft ? Resources.MessageQuestionBookingPreprocessorAnyErrorDraft : Resources.MessageQuestionBookingPreprocessorAnyError;
            }
            if (String.IsNullOrEmpty(MessageTextDenyAll))
            {
                MessageTextDenyAll = Draft ? Resources.MessageTextBookingPreprocessorDenyAllDraft : Resources.MessageTextBookingPreprocessorDenyAll;
            }
            return AccountingCircleBookingValidatorMessageBuilder.NotAllowToBookToString(validatorResult) + (DenyAllIfError ? MessageTextDenyAll : MessageErrorQuestion);
        }


        /// <summary>
        /// Appends a blank line and then the question whether the not-bookable circles should be
        /// reported.
        /// </summary>
        private static string GetQuestionTextReportErrors(string baseText)
        {
            return baseText + Environment.NewLine + Environment.NewLine + Resources.QuestionTextReprotNotBookableAccountingCircles;
        }
    }
     
}
