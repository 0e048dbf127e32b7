/*
 * Holds the header values of a booking: accounting date, document date, document number, text and
 * memo. The constructor rejects dates with a time part and null strings. All values have private
 * setters, so they are fixed after construction. The type offers two space-joined string forms and
 * a Clone that keeps the values but assigns a new creating user.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BellaZo.Base.Lib.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Repräsentiert die kompletten Daten einer Buchung. <see cref="AccountingCircle"/> implementiert entsprechende Version von a-d.
    /// </summary>
    public class AccountingCircleData : UserCreatedObject
    {
        public AccountingCircleData(DateTime accountingDate, DateTime documentDate, string documentNumber, string text, string memo, User userCreation) : base(userCreation)
        {
             // Only midnight values pass; for example a date with 14:30 as its time fails, because
             // d.Date differs from d.
             Condition.ArgumentIs(accountingDate, d => d == d.Date, "accountingDate", "Das Buchungsdatum darf keinen Zeitanteil haben.");
            Condition.ArgumentIs(documentDate, d => d == d.Date, "documentDate", "Das Belegdatum darf keinen Zeitanteil haben.");
            // Null is rejected, but empty strings are allowed for all three texts.
            Condition.ArgumentIsNotNull(documentNumber, "documentNumber");
            Condition.ArgumentIsNotNull(text, "text");
            Condition.ArgumentIsNotNull(memo, "memo");


            AccountingDate = accountingDate;
            DocumentDate = documentDate;
            DocumentNumber = documentNumber;
            Text = text;
            Memo = memo;
        }

        [Display(Name = "DisplayNameAccountingDate", ResourceType = typeof (Resources))]
        public DateTime AccountingDate { get; private set; }

        [Display(Name = "DisplayNameDocumentDate", ResourceType = typeof (Resources))]
        public DateTime DocumentDate { get; private set; }

        [Display(Name = "DisplayNameDocumentNumber", ResourceType = typeof (Resources))]
        public string DocumentNumber { get; private set; }

        /// <summary>
        /// Die gemeinsame Buchungsinformation wird einem Vorgang zugewiesen.
        /// </summary>
        [Display(Name = "DisplayNameAccountingMemo", ResourceType = typeof (Resources))]
        public string Memo { get; private set; }

        [Display(Name = "DisplayNameAccountingText", ResourceType = typeof (Resources))]
        public string Text { get; private set; }

        /// <summary>
        /// Joins all fields with single spaces, formatting the dates with the current culture's
        /// short date pattern.
        /// </summary>
        public override string ToString()
        {
            return AccountingDate.ToShortDateString() + " " + DocumentDate.ToShortDateString() + " " + DocumentNumber +
                   " " + Text + " " + Memo;
        }

        /// <summary>
        /// Same format as ToString but stops after Text, leaving out Memo.
        /// </summary>
        public string ToStringMemoExluded()
        {
            return AccountingDate.ToShortDateString() + " " + DocumentDate.ToShortDateString() + " " + DocumentNumber +
                   " " + Text;
        }

        /// <summary>
        /// Goes through the constructor again, so the date checks rerun. Only the creating user
        /// differs from this instance.
        /// </summary>
        public AccountingCircleData Clone(User userCreation)
        {
            return new AccountingCircleData(AccountingDate, DocumentDate, DocumentNumber, Text, Memo, userCreation);
        }
    }
}
