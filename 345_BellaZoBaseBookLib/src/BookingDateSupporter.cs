using System;
using System.Windows.Forms;

namespace BellaZo.Base.BookLib
{
    /// <summary>
    /// Unterstützt beim Erstellen von Warnmeldungen, wenn ein Datumswert
    /// in der Zukunft liegt.
    /// </summary>
    public class BookingDateSupporter
    {
        readonly DateTime _documentDate;
        readonly DateTime _periodDate;

        /// <summary>
        /// Erstellt eine neue Instanz. Wenn eines der angegebenen Datumswerte
        /// in der Zukunft liegt, dann kann eine Warnmeldung für den
        /// Benutzer erzeugt werden.
        /// </summary>
        /// <param name="periodDate">Das Datum des Perioden (Buchungsdatum)</param>
        /// <param name="documentDate">Das Datum des Dokumentes (zum Beispiel Rechnungsdatum)</param>
        public BookingDateSupporter
            (DateTime   periodDate,
             DateTime   documentDate)
        {
            _periodDate   = periodDate;
            _documentDate = documentDate;
        }

        /// <summary>
        /// Das Belegdatum liegt in der Zukunft. Ja oder nein?
        /// </summary>
        public bool IsDocumentDateInFuture
        {
            get { return IsDateInFuture(_documentDate); }
        }

        /// <summary>
        /// Das Perioden- bzw. Buchungsdatum liegt in der Zukunft. Ja oder nein?
        /// </summary>
        public bool IsPeriodDateInFuture
        {
            get { return IsDateInFuture(_periodDate); }
        }

        /// <summary>
        /// Liegt mindestens eines der angegebenen Datumswerte
        /// in der Zukunft?
        /// </summary>
        /// <returns>true, wenn IsPeriodDateInFuture oder IsDocumentDateInFuture, ansonsten false</returns>
        public bool IsAnyDateInFuture()
        {
            return IsPeriodDateInFuture
                || IsDocumentDateInFuture;
        }

        /// <summary>
        /// Fragt, ob die Buchung trotz Perioden- oder Belegdatum
        /// in der Zukunft fortgesetzt werden soll.
        /// </summary>
        /// <param name="owner">Das übergeordnete Fenster der Abfrage</param>
        /// <returns>true, wenn der Benutzer mit Ja antwortet, ansonsten false</returns>
        public bool QueryAllowAnyDateInFuture(IWin32Window owner)
        {
            // The specific reason comes first, separated by a blank line from the general
            // question.
            string text = AssignQuestionText()
                + "\n\n"
                + Properties.Resources.QuestionReallyBookingInFutureText;

            // The second button (No) is the default, so pressing Enter does not confirm a booking
            // in the future.
            return MessageBox.Show
                (owner,
                 text,
                 Properties.Resources.QuestionBookingDateInFutureCaption,
                 MessageBoxButtons.YesNo,
                 MessageBoxIcon.Exclamation,
                 MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        string AssignQuestionText()
        {
            // Each flag is read once so that every branch below works from the same result, even
            // if midnight passes while this method runs.
            bool periodInFuture   = IsPeriodDateInFuture;
            bool documentInFuture = IsDocumentDateInFuture;

            if (periodInFuture && documentInFuture)
                return Properties.Resources.QuestionPeriodAndDocumentDateInFutureText;
            if (periodInFuture)
                return Properties.Resources.QuestionPeriodDateInFutureText;
            if (documentInFuture)
                return Properties.Resources.QuestionDocumentDateInFutureText;

            // This is reached only when neither date is in the future. The question then starts
            // with the two line breaks and only the general text follows.
            return string.Empty;
        }

        static bool IsDateInFuture(DateTime date)
        {
            // A date counts as future when its day lies after today. For example, a date
            // of tomorrow 00:00 is in the future, and today 00:00 is not. A date of today that
            // carries a time of day, such as 10:30, is not treated as future, because only the
            // calendar dates are compared.
            return date.Date > DateTime.Now.Date;
        }
    }
}
