/*
 * Builds the booking set for a document that is not yet linked to one and hands it, with a message
 * text, to the SendResult callback. The data comes in through the Receive delegates, so every
 * delegate must be assigned before CreateAccountingCircle runs. Among the already booked documents
 * of the same folder, a template document is chosen whose linked booking set books no locked main
 * account. If draft resolution is on, a draft can replace that template or be found alongside it.
 * The chosen set is rebuilt for the document and its amount is fitted to the document's gross
 * amount; with no template at all, an empty set with one data entry is sent.
 */
using BellaZo.Base.Lib;
using BellaZo.Book.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BellaZo.Documents.Lib
{
    /// <summary>
    /// Erstellt einen Buchungskreis zu einem Beleg. Ein Buchungskreis enthält 
    /// alle Informationen, um eine Buchung zu erzeugen.
    /// </summary>
    public sealed partial class DocumentAccountingCircleBuilder
    {
        /// <summary>
        /// Loads a stored booking set by the id taken from a link; the result is read without a
        /// null check.
        /// </summary>
        public Func<int, AccountingCircle> ReceiveAccountingCircle;
        public Func<IAccountingUnit> ReceiveDefaultAccountingUnit;
        public Func<IDocumentType> ReceiveDefaultDocumentType;
        /// <summary>
        /// Returns the documents of a folder id; only documents in the folder of the processed
        /// document are considered as templates.
        /// </summary>
        public Func<int, DocumentInfo[]> ReceiveDocuments;
        /// <summary>
        /// Supplies the candidate drafts; it is enumerated once into an array for each
        /// CreateAccountingCircle call.
        /// </summary>
        public Func<IEnumerable<AccountingCircle>> ReceiveDrafts;
        /// <summary>
        /// Supplies all document-to-booking-set links; a document with a link counts as booked and
        /// is never given a new set.
        /// </summary>
        public Func<List<AccountingCircleLink>> ReceiveLinks;
        /// <summary>
        /// Receives the document, the built booking set, the collected message text and the matched
        /// draft, which is null if no draft was found.
        /// </summary>
        public Action<DocumentInfo, AccountingCircle, string, AccountingCircle> SendResult;

        /// <summary>
        /// Used by IsInLastTimeEqual: a booked document on day 0 is still within range for a
        /// document dated day 399, but not for one dated day 400.
        /// </summary>
        private const int _LAST_TIME_EQUAL_DAYS = 400;
        /// <summary>
        /// Days before the document within which a booked document of sufficiently similar amount
        /// counts as a template.
        /// </summary>
        private const int _LAST_TIME_SUFFICIENT_DAYS = 100;
        /// <summary>
        /// User passed to every booking set and creation option built here.
        /// </summary>
        private readonly User _current;
        /// <summary>
        /// When true, drafts are searched in CreateAccountingCircle, and GetTemplateToBook may set
        /// the default document type.
        /// </summary>
        private readonly bool _resolveDraft;

        /// <summary>
        /// Scale 1 on the integer 9 gives 0.9, the lowest min/max amount ratio that
        /// IsSufficientAmountMatch accepts.
        /// </summary>
        private static readonly decimal _PERCENTAGE_SUFFICIENT_AMOUNT_MATCH = new decimal(9, 0, 0, false, 1);

        /// <summary>
        /// Der Konstruktor.
        /// </summary>
        /// <param name="current"></param>
        public DocumentAccountingCircleBuilder(User current) :
            this(current, false)
        { }

        /// <summary>
        /// Der Konstruktor
        /// </summary>
        /// <param name="current"></param>
        /// <param name="resolveDraft"></param>
        public DocumentAccountingCircleBuilder(User current, bool resolveDraft)
        {
            // A user is required because every created booking set and creation option carries it.
            Condition.ArgumentIsNotNull(current, "current");

            _current = current;
            _resolveDraft = resolveDraft;
            // Draft search failures are reported in the message unless a caller sets this to true.
            SilentLocateDraft = false;
        }

        /// <summary>
        /// Gibt an, ob eine Meldung angezeigt wird, falls der Buchungskreis nicht ermittelt wurde.
        /// </summary>
        public bool SilentLocateDraft
        {
            get;
            set;
        }

        /// <summary>
        /// Passt den Betrag des Buchungs-kreises an.
        /// </summary>
        /// <remarks>
        /// Mit diesem Verfahren werden alle Mengen auf den angepassten Betrag gesetzt.
        /// </remarks>
        /// <param name="accountingCircle">der Buchungskreis</param>
        /// <param name="amount">der neue Betrag</param>
        /// <param name="defaultAccountingUnit">die Standard-Mengeneinheit</param>
        /// <param name="message">die Meldung</param>
        public static void AdjustAmount(AccountingCircle accountingCircle, decimal amount, IAccountingUnit defaultAccountingUnit, StringBuilder message)
        {
            // An already matching amount leaves rows, quantities and units untouched and adds no
            // message.
            if (accountingCircle.Amount == amount)
            {
                return;
            }

            // A zero document amount keeps the template amounts; the quantity and unit reset at
            // the end is skipped as well.
            if (amount == decimal.Zero)
            {
                message.AppendLine(Properties.Resources.MessageAmountFromTemplate);
                return;
            }

            // With one row, that row simply takes the whole amount.
            if (accountingCircle.GetAccountingRows().IsSingle())
            {
                AccountingCircleRow accountingRow = accountingCircle.GetAccountingRows().Single();

                if (accountingRow.Amount != amount)
                {
                    accountingRow.Amount = amount;
                    message.AppendLine(Properties.Resources.MessageAmountAdjustment);
                }
            }
            else if (accountingCircle.Amount != decimal.Zero && CanAdjustAmountEqualForAllAccountingRows(accountingCircle))
            {
                // Reached when the set has several rows of equal gross amount and at least one of
                // its main accounts has a zero balance; each non-split row then gets the full new
                // amount.
                AdjustAmountEqualForAllAccountingRows(accountingCircle, amount, defaultAccountingUnit);
                message.AppendLine(Properties.Resources.MessageAmountAdjustment);
            }
            else if (accountingCircle.GetAccountingRows().None(r => r.DebitAccount.Split || r.CreditAccount.Split))
            {
                // No row books a split account here; a nonzero template total is scaled, and a
                // zero total is shared out evenly.
                if (accountingCircle.Amount != decimal.Zero)
                {
                    AdjustAmountByFactor(accountingCircle, amount, defaultAccountingUnit);
                }
                else
                {
                    // Example: 100 over three rows, with a unit rounding to two decimals, gives
                    // 33.33 each; the 0.01 left over is added to the last row, giving 33.34.
                    decimal amountForEach = amount / accountingCircle.GetAccountingRows().Count();

                    foreach (AccountingCircleRow accountingRow in accountingCircle.GetAccountingRows())
                    {
                        accountingRow.Amount = defaultAccountingUnit.Round(amountForEach);
                        amount = amount - accountingRow.Amount;
                    }

                    if (amount != decimal.Zero)
                    {
                        AccountingCircleRow accountingRow = accountingCircle.GetAccountingRows().Last();
                        accountingRow.Amount = accountingRow.Amount + amount;
                    }
                }

                message.AppendLine(Properties.Resources.MessageAmountAdjustment);
            }
            else
            {
                // With split accounts and a zero template total there is nothing to scale from, so
                // the amounts stay as they are while the message is still added.
                if (accountingCircle.Amount != decimal.Zero)
                {
                    AdjustAmountByFactor(accountingCircle, amount, defaultAccountingUnit);
                }

                message.AppendLine(Properties.Resources.MessageAmountAdjustment);
            }

            // After any branch that changed amounts, each row's quantity equals its amount and its
            // unit becomes the set's own default unit, not the parameter.
            foreach (AccountingCircleRow accountingRow in accountingCircle.GetAccountingRows())
            {
                accountingRow.Quantity = accountingRow.Amount;
                accountingRow.AccountingUnit = accountingCircle.DefaultAccountingUnit;
            }
        }

        /// <summary>
        /// Erstellt den Buchungskreis zu einem Beleg und übergibt ihn an <see cref="SendResult"/>.
        /// </summary>
        /// <param name="document">der Beleg</param>
        public void CreateAccountingCircle(DocumentInfo document)
        {
            // A document that already has a link is skipped silently and SendResult is not called.
            if (IsBooked(document))
            {
                return;
            }

            List<AccountingCircleLink> links = ReceiveLinks();
            DocumentInfo[] documents = ReceiveDocuments(document.Folder);
            StringBuilder message = new StringBuilder();
            IAccountingUnit defaultAccountingUnit = ReceiveDefaultAccountingUnit();

            // The message starts with the document summary; draft and amount notes are appended
            // after it.
            message.Append(GetBaseMessageBookThis(document, defaultAccountingUnit));

            // Null when no booked document yields a usable linked set.
            AccountingCircle templateCircle = GetTemplateAccountingCircle(document, links, documents);
            AccountingCircle draftCircle = null;

            if (_resolveDraft)
            {
                AccountingCircle[] drafts = ReceiveDrafts().ToArray();
                string draftSearchMessage = string.Empty;
                // A draft whose trimmed number equals the order number takes priority over the
                // template from booking history.
                string orderNumber = document.OrderNumber.Trim();

                if (string.IsNullOrWhiteSpace(orderNumber) == false)
                {
                    AccountingCircle[] foundDrafts = (from d in drafts where d.DocumentNumber.Trim() == orderNumber select d).ToArray();

                    if (foundDrafts.IsSingle())
                    {
                        draftCircle = foundDrafts.Single();
                    }
                    else if (foundDrafts.None() && SilentLocateDraft == false)
                    {
                        draftSearchMessage = Properties.Resources.MessageDraftNotFoundByDocumentNumber;
                    }
                    else if (foundDrafts.AreMultiple() && SilentLocateDraft == false)
                    {
                        draftSearchMessage = string.Format(Properties.Resources.MessageDraftNotUniqueByDocumentNumber, foundDrafts.Length, document.DocumentNumber);
                    }

                    // A draft found by order number replaces the history template completely.
                    if (draftCircle != default)
                    {
                        templateCircle = draftCircle;
                    }
                }

                // Without any template, a draft with exactly the same document number, compared
                // untrimmed, becomes both template and draft.
                if (templateCircle == default)
                {
                    AccountingCircle[] foundDrafts = (from draft in drafts where draft.DocumentNumber == document.DocumentNumber select draft).ToArray();

                    if ((from draft in foundDrafts where draft.DocumentNumber == document.DocumentNumber select draft).IsSingle())
                    {
                        draftCircle = (from draft in foundDrafts where draft.DocumentNumber == document.DocumentNumber select draft).Single();
                        templateCircle = draftCircle;
                    }
                    else if (foundDrafts.None() && SilentLocateDraft == false)
                    {
                        draftSearchMessage = Properties.Resources.MessageDraftNotFoundByDocumentNumber;
                    }
                    else if (foundDrafts.AreMultiple() && SilentLocateDraft == false)
                    {
                        draftSearchMessage = string.Format(Properties.Resources.MessageDraftNotUniqueByDocumentNumber, foundDrafts.Length, document.DocumentNumber);
                    }
                }
                else if (draftCircle == default)
                {
                    // With a history template but no draft yet, a draft of the same client that
                    // books all main accounts of the template is matched; the template itself
                    // stays in use.
                    AccountingCircle[] foundDrafts = (from draft in drafts where draft.MandatoryClient == templateCircle.MandatoryClient && draft.BooksAllMainAccountsFromTemplate(templateCircle) select draft).ToArray();

                    if (foundDrafts.IsSingle())
                    {
                        draftCircle = foundDrafts.Single();
                    }
                    else if (foundDrafts.None() && SilentLocateDraft == false)
                    {
                        draftSearchMessage = Properties.Resources.MessageDraftNotFoundByAccounting;
                    }
                    else if (foundDrafts.AreMultiple() && SilentLocateDraft == false)
                    {
                        draftSearchMessage = string.Format(Properties.Resources.MessageDraftNotUniqueByAccounting, foundDrafts.Length);
                    }
                }

                // Each search overwrites draftSearchMessage, so only the last failed search's text
                // is reported.
                if (draftCircle == default && SilentLocateDraft == false)
                {
                    message.AppendLine(draftSearchMessage);
                    message.AppendLine();
                }
            }

            if (templateCircle != default)
            {
                // A matched draft is passed to SendResult next to the template, but booking is
                // based on templateCircle.
                AccountingCircle template = GetTemplateToBook(document, templateCircle, _current);
                AdjustAmount(template, document.AmountGross, defaultAccountingUnit, message);
                SendResult(document, template, message.ToString(), draftCircle);
                return;
            }

            // Reached only when no template exists; draftCircle is then always null, because every
            // found draft also became the template.
            var accountingCircle = new AccountingCircle(ReceiveDefaultAccountingUnit(), (Assessment)null, ReceiveDefaultDocumentType(), _current);
            // Missing accounting and document dates fall back to the document's creation date.
            accountingCircle.Add(new AccountingCircleData(document.AccountingDate ?? document.TimeCreation.Date, document.DocumentDate ?? document.TimeCreation.Date, document.DocumentNumber, document.AccountingText, string.Empty, _current));
            accountingCircle.AccountingHint = document.AccountingHint;
            SendResult(document, accountingCircle, message.ToString(), draftCircle);
        }

        /// <summary>
        /// Liefert einen Hinweis auf den Buchungssatz.
        /// </summary>
        /// <param name="document">der Beleg</param>
        /// <param name="accountingUnit">die Mengeneinheit</param>
        /// <returns>der Hinweis</returns>
        public static string GetBaseMessageBookThis(DocumentInfo document, IAccountingUnit accountingUnit)
        {
            StringBuilder messageBuilder = new StringBuilder();

            // Missing dates are shown as empty text, and the gross amount is formatted by the
            // given unit.
            messageBuilder.AppendFormat(Properties.Resources.MessageNextDocumentText, document.Name, document.AccountingDate?.ToShortDateString() ?? string.Empty, document.DocumentDate?.ToShortDateString() ?? string.Empty, document.DocumentNumber, document.AccountingText, accountingUnit.ToString(document.AmountGross));
            // The two line breaks separate the summary from the notes appended later.
            messageBuilder.AppendLine();
            messageBuilder.AppendLine();

            return messageBuilder.ToString();
        }

        /// <summary>
        /// Liefert den Vorlage-Kontierungskreis als Buchungskreis zur Ausführung.
        /// </summary>
        /// <param name="document">der Beleg</param>
        /// <param name="templateCircle">der Vorlagen-Buchungskreis</param>
        /// <param name="user">der Benutzer</param>
        /// <returns>der Buchungskreis</returns>
        public AccountingCircle GetTemplateToBook(DocumentInfo document, AccountingCircle templateCircle, User user)
        {
            // Document values take priority; number and text fall back to the template only when
            // the document's values are blank.
            var info = new AccountingCircleCreationOptions(user)
            {
                AccountingDate = document.AccountingDate ?? document.TimeCreation.Date,
                DocumentDate = document.DocumentDate ?? document.TimeCreation.Date,
                DocumentNumber = string.IsNullOrWhiteSpace(document.DocumentNumber) ? templateCircle.DocumentNumber : document.DocumentNumber,
                Text = string.IsNullOrWhiteSpace(document.AccountingText) ? templateCircle.Text : document.AccountingText,
                Memo = string.Empty,
                AccountingHint = document.AccountingHint,

                EnforceCreateDynamicOpenItem = true,
                ExcludeExistingOpenItems = true
            };

            if (_resolveDraft)
            {
                // Only a template that was found by order number, meaning a draft, gets the
                // default document type; otherwise the options leave the type unset.
                if (document.OrderNumber.Trim() == templateCircle.DocumentNumber.Trim())
                {
                    info.DocumentType = ReceiveDefaultDocumentType();
                }
            }

            // The returned set is the one AdjustAmount then fits to the document amount.
            return AccountingCircleCreator.CreateFrom(templateCircle, info);
        }

        /// <summary>
        /// Sets one row's gross amount, including any split, and splits it into net and percentage
        /// parts where a split account has a booking percentage.
        /// </summary>
        private static void AdjustAmount(AccountingCircleRow accountingRow, decimal amount, IAccountingUnit defaultAccountingUnit)
        {
            // A row without split takes the amount as it is.
            if (accountingRow.HasSplit() == false)
            {
                accountingRow.Amount = amount;
                return;
            }

            // When both sides are split, the net amount is derived from the debit percentage if
            // there is one, otherwise from the credit percentage; each side's split gets the
            // remainder.
            if (accountingRow.HasSplitOnBothSides())
            {
                var isRowAmountAdjusted = false;
                AccountingRow split = accountingRow.GetSplit(AccountingSide.Debit);
                IMainAccount account = split.MainRowAccountDebit.MainAccount;

                if (account.PercentBook != decimal.Zero)
                {
                    // Example: 119 at 19 percent gives a net of 119 / 1.19 = 100, and the split
                    // gets 19.
                    accountingRow.Amount = defaultAccountingUnit.Round(amount / (decimal.One + (account.PercentBook / 100m)));
                    split.Amount = amount - accountingRow.Amount;
                    isRowAmountAdjusted = true;
                }

                split = accountingRow.GetSplit(AccountingSide.Credit);
                account = split.MainRowAccountCredit.MainAccount;

                if (account.PercentBook != decimal.Zero)
                {
                    // The net amount is worked out only once, so both splits hold the same
                    // remainder when both percentages are set.
                    if (isRowAmountAdjusted == false)
                    {
                        accountingRow.Amount = defaultAccountingUnit.Round(amount / (decimal.One + (account.PercentBook / 100m)));
                    }

                    split.Amount = amount - accountingRow.Amount;
                }

                return;
            }

            // Exactly one side is split here.
            AdjustIsSingleSplit(accountingRow, amount, defaultAccountingUnit);
        }

        /// <summary>
        /// Divides the gross amount between the row and its single split according to the split
        /// account's booking percentage, and updates the quantities.
        /// </summary>
        private static void AdjustIsSingleSplit(AccountingCircleRow accountingRow, decimal amount, IAccountingUnit defaultAccountingUnit)
        {
            AccountingRow split = accountingRow.GetSplit();
            AccountingSide splitSide = accountingRow.GetSplitSide();
            IMainAccount account = split.GetMainAccountingRowAccount(splitSide).MainAccount;
            decimal percentBook = account.PercentBook;

            // Without a percentage the row keeps the whole amount and the split is left unchanged.
            if (percentBook == decimal.Zero)
            {
                accountingRow.Amount = amount;
                return;
            }

            // Example: 107 at 7 percent gives a row amount of 100 and a split of 7.
            accountingRow.Amount = defaultAccountingUnit.Round(amount / (decimal.One + (percentBook / 100m)));

            // Outside the default unit, the quantity is converted by the row's own unit.
            if (accountingRow.AccountingUnit == defaultAccountingUnit)
            {
                accountingRow.Quantity = accountingRow.Amount;
            }
            else
            {
                accountingRow.Quantity = accountingRow.AccountingUnit.ToQuantity(accountingRow.Amount);
            }

            // The split gets the remainder after rounding, so row and split always add up to the
            // gross amount.
            split.Amount = amount - accountingRow.Amount;

            if (split.AccountingUnit == defaultAccountingUnit)
            {
                split.Quantity = split.Amount;
            }
        }

        private static void AdjustAmountByFactor(AccountingCircle accountingCircle, decimal amount, IAccountingUnit defaultAccountingUnit)
        {
            // The caller makes sure the set amount is nonzero. Example: the set is 200, the target
            // 300, so the factor is 1.5 and a 100 row becomes 150.
            decimal factor = amount / accountingCircle.Amount;
            // Split rows are changed through their main row and are not scaled on their own.
            List<AccountingCircleRow> rows = accountingCircle.GetAccountingRows().WhereNot(r => r.IsSplit).ToList();
            AccountingCircleRow previousRow = default;

            foreach (AccountingCircleRow accountingRow in rows)
            {
                // Scaling uses the gross amount including the split, so net and split are divided
                // anew by AdjustAmount.
                decimal accountingRowAmount = defaultAccountingUnit.Round(accountingRow.GetAmountIncludeSplit() * factor);

                AdjustAmount(accountingRow, accountingRowAmount, defaultAccountingUnit);

                // A row that passes on the previous row's money, with matching accounts and an
                // equal amount, is not subtracted again, so the remainder is not reduced twice.
                if (IsForwardingFromPreviousBooking(accountingRow, previousRow) == false)
                {
                    amount -= accountingRowAmount;
                }

                previousRow = accountingRow;
            }

            // Rounding leftovers are added to the last row of the set, which may be a split row.
            if (amount != decimal.Zero)
            {
                AccountingCircleRow accountingRow = accountingCircle.GetAccountingRows().Last();
                accountingRow.Amount = accountingRow.Amount + amount;
            }
        }

        /// <summary>
        /// Gives every non-split row the full amount, so each keeps its own split percentages.
        /// </summary>
        private static void AdjustAmountEqualForAllAccountingRows(AccountingCircle accountingCircle, decimal amount, IAccountingUnit defaultAccountingUnit)
        {
            foreach (AccountingCircleRow accountingRow in accountingCircle.GetAccountingRows().WhereNot(r => r.IsSplit))
            {
                AdjustAmount(accountingRow, amount, defaultAccountingUnit);
            }
        }

        /// <summary>
        /// True when all non-split rows have the same gross amount and at least one main account of
        /// the set has a zero simple balance.
        /// </summary>
        private static bool CanAdjustAmountEqualForAllAccountingRows(AccountingCircle accountingCircle)
        {
            // First needs at least one non-split row; otherwise it throws
            // InvalidOperationException.
            decimal amountToCompare = accountingCircle.GetAccountingRows().First(r => r.IsSplit == false).GetAmountIncludeSplit();
            SimpleBalance[] balances = accountingCircle.GetSimpleBalances(new QueryByDateParameter(accountingCircle.MandatoryClient)).ToArray();
            IMainAccount[] accounts = accountingCircle.GetMainAccounts().ToArray();

            // Balances are tied to accounts by object identity, not by number.
            return
            accountingCircle.GetAccountingRows().WhereNot(r => r.IsSplit).All
            (
                r
                =>
                r.GetAmountIncludeSplit() == amountToCompare
            )
            &&
            accounts.Any
            (
                a
                =>
                balances.Any
                (
                    b
                    =>
                    object.ReferenceEquals(b.Account, a) && b.Amount == decimal.Zero
                )
            );
        }

        /// <summary>
        /// Liefert den Vorlagenbeleg.
        /// Zuerst wird ein gebuchter Beleg mit gleichem Betrag im letzten Zeitraum gesucht,
        /// danach ein Beleg mit ausreichend ähnlichem Betrag,
        /// sonst wird der letzte gebuchte Beleg verwendet.
        /// </summary>
        /// <param name="bookedDocuments">die gebuchten Belege</param>
        /// <param name="document">der Beleg</param>
        /// <param name="documentsToSkip">die zu überspringende Belege</param>
        /// <returns>der Vorlagenbeleg</returns>
        private static DocumentInfo GetTemplate(DocumentInfo[] bookedDocuments, DocumentInfo document, DocumentInfo[] documentsToSkip)
        {
            // The first lookup that returns a document wins; the skip list is passed to every
            // lookup.
            return GetAmountMatchingInLastTime(bookedDocuments, document, documentsToSkip) ??
                   GetSufficientAmountMatchingInLastTime(bookedDocuments, document, documentsToSkip) ??
                   GetLast(bookedDocuments, documentsToSkip);
        }

        /// <summary>
        /// Tries template documents one after another and returns the first linked set that books
        /// no locked main account.
        /// </summary>
        private AccountingCircle GetTemplateAccountingCircle(DocumentInfo document, List<AccountingCircleLink> links, IEnumerable<DocumentInfo> documents)
        {
            // A document counts as booked if it has a set creation time or a link; ordering by
            // that time puts documents without a time first.
            DocumentInfo[] bookedDocuments = documents.Where(d => d.AccountingCircleTimeCreation.HasValue || links.Any(l => l.IdDocumentInfo == d.Id)).OrderBy(d => d.AccountingCircleTimeCreation).ToArray();
            List<DocumentInfo> documentsToSkip = new List<DocumentInfo>();
            AccountingCircle templateCircle = null;

            while (true)
            {
                templateCircle = null;
                // Each round asks again, without the documents rejected so far.
                DocumentInfo templateDocument = GetTemplate(bookedDocuments, document, documentsToSkip.ToArray());

                if (templateDocument == null)
                {
                    break;
                }

                AccountingCircleLink link = links.SingleOrDefault(l => l.IdDocumentInfo == templateDocument.Id);

                // A template document without a link ends the search with null; no further
                // candidate is tried.
                if (link == null)
                {
                    break;
                }

                int idAccountingCircle = link.IdAccountingCircle;

                templateCircle = ReceiveAccountingCircle(idAccountingCircle);

                // A set booking a locked main account is rejected, and its document is skipped in
                // the next round.
                if (templateCircle.BooksAnyLockedMainAccount == false)
                {
                    break;
                }

                documentsToSkip.Add(templateDocument);
            }

            return templateCircle;
        }

        /// <summary>
        /// Loads the links on its own, so ReceiveLinks runs again in CreateAccountingCircle.
        /// </summary>
        private bool IsBooked(DocumentInfo document)
        {
            List<AccountingCircleLink> links = ReceiveLinks();
            return links.Any(l => l.IdDocumentInfo == document.Id);
        }

        /// <summary>
        /// Treats the current row as passing on the previous row's money when its debit matches the
        /// previous credit or its credit matches the previous debit, and the amounts are equal.
        /// </summary>
        private static bool IsForwardingFromPreviousBooking(AccountingRow currentRow, AccountingRow previousRow)
        {
            if (previousRow == null)
            {
                return false;
            }

            // Only when both account pairs differ is there no forwarding; one matching pair is
            // enough.
            if (currentRow.DebitAccount != previousRow.CreditAccount && currentRow.CreditAccount != previousRow.DebitAccount)
            {
                return false;
            }

            if (currentRow.Amount != previousRow.Amount)
            {
                return false;
            }

            return true;
        }

        private static bool IsInLastTimeEqual(DocumentInfo booked, DocumentInfo document)
        {
            // The window is strict; a booked document without an accounting date uses
            // DateTime.MinValue and so falls outside the window for any later document date.
            return booked.AccountingDate.GetValueOrDefault().AddDays(_LAST_TIME_EQUAL_DAYS) > (document.AccountingDate ?? document.TimeCreation.Date);
        }

        /// <summary>
        /// Compares two gross amounts by the ratio of the smaller to the larger one: 90 and 100
        /// give 0.9 and match, 89 and 100 do not.
        /// </summary>
        private static bool IsSufficientAmountMatch(DocumentInfo document1, DocumentInfo document2)
        {
            decimal max = Math.Max(document1.AmountGross, document2.AmountGross);
            decimal min = Math.Min(document1.AmountGross, document2.AmountGross);

            // A zero amount never matches, which also prevents dividing by zero.
            if (min == decimal.Zero)
            {
                return false;
            }

            // Reached with a negative min and a zero max; this is rejected too.
            if (max == decimal.Zero)
            {
                return false;
            }

            // Two negative amounts compare by size as well: with -100 and -90 the ratio is about
            // 1.11, so they match. Amounts of opposite sign give a negative ratio and fail.
            return (min / max) >= _PERCENTAGE_SUFFICIENT_AMOUNT_MATCH;
        }
    }
}
