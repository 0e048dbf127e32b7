/*
 * Splits an open-item account into several accounts by reading every accounting circle booked on
 * it over all dates and building a list of modifications for them. Cancellations are ignored, and
 * circles judged to be open-item transfers are kept unchanged. When the result holds no
 * cancellation, the first remaining circle in Id order is also left alone. Each other circle is
 * copied with the open item replaced by a new dynamic open item that takes the circle's text and
 * accounting date. The user confirms the counts before the transaction facade books the list;
 * CanExecute gates the function on the booking access right and on both lock flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Base.SplitOpenItem.Properties;
using BellaZo.Book.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.SplitOpenItem
{
    /// <summary>
    /// Stellt Funktionen zu Aufteilen eines Sachkontos zur Verfügung.
    /// Mit <see cref="PluginSplitOpenItem"/> wird ein ausgewähltes Sachkonto in mehrere Sachkonten aufgelöst.
    /// Dazu werden alle Buchungen ermittelt, die den IOpenItemAccount enthalten.
    /// Für jede Buchung, die keine Ausgleichsumbuchung ist, wird ein neuer OpenItemAccount erstellt,
    /// der den Text der Buchung erhält.
    /// Ausgleichsumbuchungen bleiben so wie sie sind.
    /// </summary>
    [ ContextFunction ( typeof ( IOpenItemAccount ),
                        Resources = typeof ( Resources ),
                        Rank = "base-40_book_30_split_open_items" ) ]
    public class PluginSplitOpenItem : Plugin
    {
        /// <summary>
        /// <see cref="PluginAuth"/> wird benötigt und ist für die Authentifizierung zuständig.
        /// </summary>
        [ Requirement ]
        public IPluginAuth PluginAuth
        {
            get; set;
        }

        /// <summary>
        /// <see cref="PluginModelFacade"/> wird benötigt.
        /// </summary>
        [ Requirement ]
        public IPluginModelFacade PluginModelFacade
        {
            get; set;
        }

        /// <summary>
        /// <see cref="PluginServiceCreateOpenItem"/> dient dem Erstellen von Sachkonten und wird benötigt.
        /// </summary>
        [ Requirement ]
        public IPluginServiceCreateOpenItem PluginServiceCreateOpenItem
        {
            get; set;
        }

        /// <summary>
        /// <see cref="PluginTransactionDataFacade"/> ist ein Plugin zum Abrufen und Buchen von Buchungen.
        /// </summary>
        [ Requirement ]
        public IPluginTransactionDataFacade PluginTransactionDataFacade
        {
            get; set;
        }

        /// <summary>
        /// Prüft ob ein IOpenItemAccount aufgeteilt werden kann.
        /// </summary>
        /// <param name="openItem">IOpenItemAccount.</param>
        /// <returns>bool, true wenn ein IOpenItemAccount aufgeteilt werden kann.</returns>
        public bool CanExecute ( IOpenItemAccount openItem )
        {
            // Needs the booking access right, and neither the open item nor its main account may
            // be locked.
            return PluginAuth.Access ( "accounting/accounting/1book" ) && !openItem.IsLocked && !openItem.MainAccount.IsLocked;
        }

        /// <summary>
        /// Teilt einen IOpenItemAccount auf.
        /// </summary>
        /// <param name="openItem">IOpenItemAccount.</param>
        public void Execute ( IOpenItemAccount openItem )
        {
            // Uses the all-dates query from CreateQuery, filtered to this open item.
            AccountingCircleResult resultAccountingCircles = GetAccountingCircles ( openItem );

            List <AccountingCircleModification> accountingCircleModifications = new List <AccountingCircleModification> ();

            // True only when no returned circle is a cancellation; it then makes the loop skip
            // exactly one non-transfer circle.
            bool isBeforeBalance = resultAccountingCircles.None ( c => c.IsCancelation );

            // Ordering by Id makes the skipped circle the one with the lowest Id among the
            // non-transfer, non-cancellation circles.
            foreach ( AccountingCircle accountingCircle in resultAccountingCircles.WhereNot ( c => c.IsCancelation ).OrderById () )
            {
                if ( IsOpenItemTransfer ( accountingCircle ) )
                {
                    // A null created circle records the transfer with no replacement copy.
                    accountingCircleModifications.Add ( new AccountingCircleModification ( accountingCircle, null ) );
                }
                else if ( isBeforeBalance == true )
                {
                    // Resetting the flag limits the skip to this one circle; it gets no
                    // modification entry at all.
                    isBeforeBalance = false;
                    continue;
                }
                else
                {
                    // With UseReplacements set, the creator swaps accounts according to the
                    // Replace call below.
                    AccountingCircleCreationOptions circleCreationOptions = new AccountingCircleCreationOptions ( PluginAuth.Current )
                    {
                        UseReplacements = true
                    };

                    // Each copied circle gets its own newly created open item under the same main
                    // account and number, carrying the circle's text and accounting date.
                    circleCreationOptions.Replace ( openItem, PluginServiceCreateOpenItem.CreateDynamicOpenItem ( openItem.MainAccount, openItem.Number, accountingCircle.Text, openItem.Description, accountingCircle.AccountingDate ) );

                    AccountingCircle created = AccountingCircleCreator.CreateFrom ( accountingCircle, circleCreationOptions );

                    accountingCircleModifications.Add ( new AccountingCircleModification ( accountingCircle, created ) );
                }
            }

            // For example, a single non-transfer circle with no cancellation is skipped, the list
            // stays empty and only the information message appears.
            if ( accountingCircleModifications.Any () == false )
            {
                MessageBoxEx.Show ( string.Format ( Resources.InformationTextSplitOpenItem, openItem ), Resources.InformationCaptionSplitOpenItem, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information );
                return;
            }

            // The first count covers entries with an existing circle and the second those with a
            // created copy. With Button2 as the default, pressing Enter answers No.
            bool isAnswerDesired = MessageBoxEx.Show ( string.Format (
                                Resources.QuestionTextSplitOpenItem,
                                openItem,
                                accountingCircleModifications.Count ( m => m.Existing != null ),
                                accountingCircleModifications.Count ( m => m.Created != null ) ),
                                Resources.QuestionCaptionSplitOpenItem,
                                System.Windows.Forms.MessageBoxButtons.YesNo,
                                System.Windows.Forms.MessageBoxIcon.Question,
                                System.Windows.Forms.MessageBoxDefaultButton.Button2 ) == System.Windows.Forms.DialogResult.Yes;

            if ( isAnswerDesired )
            {
                // Nothing is booked unless the user answers Yes.
                PluginTransactionDataFacade.BookModifications ( accountingCircleModifications );
            }
        }

        private static QueryByDateParameter CreateAccountingCircleQuery ( AccountingCircle accountingCircle )
        {
            // Covers real data of the circle's client and assessment on its accounting date only,
            // from and to the same day.
            return new QueryByDateParameter ( accountingCircle.MandatoryClient, accountingCircle.Assessment, TransactionDataEnum.RealData, accountingCircle.AccountingDate, accountingCircle.AccountingDate );
        }

        private static QueryByDateFieldParameter CreateQuery ( IOpenItemAccount openItem )
        {
            // Spans every date for real data of the open item's client; the assessment is passed
            // as null.
            QueryByDateFieldParameter query = new QueryByDateFieldParameter ( openItem.MandatoryClient,
                                                   null,
                                                   TransactionDataEnum.RealData,
                                                   DateTime.MinValue.Date,
                                                   DateTime.MaxValue.Date );
            // The account filter narrows the results to circles that touch this open item.
            query.Add ( new AccountFilter ( openItem ) );
            return query;
        }

        private AccountingCircleResult GetAccountingCircles ( IOpenItemAccount openItem )
        {
            return PluginTransactionDataFacade.GetAccountingCircles ( CreateQuery ( openItem ) );
        }

        private static bool IsOpenItemOrZero ( SimpleBalance balance )
        {
            // True when the account is not of open-item degree or its amount is zero, so only a
            // nonzero open-item balance yields false.
            return balance.Account.Degree != AccountDegree.OpenItem || balance.Amount == default;
        }

        private static bool IsOpenItemTransfer ( AccountingCircle accountingCircle )
        {
            // A circle that leaves any nonzero open-item balance on its accounting date is never
            // counted as a transfer.
            if ( accountingCircle.GetSimpleBalances ( CreateAccountingCircleQuery ( accountingCircle ) ).All ( IsOpenItemOrZero ) == false )
            {
                return false;
            }

            // A single accounting row counts as a transfer once the balance check has passed.
            if ( accountingCircle.GetAccountingRows ().IsSingle () == true )
            {
                return true;
            }

            // Distinct removes repeated accounts so that the multiplicity and set checks compare
            // accounts, not rows.
            IMainAccount [ ] debitMainAccounts = accountingCircle.GetMainAccounts ( AccountingSide.Debit ).Distinct ().ToArray ();
            IMainAccount [ ] creditMainAccounts = accountingCircle.GetMainAccounts ( AccountingSide.Credit ).Distinct ().ToArray ();

            IOpenItemAccount [ ] debitOpenItemAccounts = accountingCircle.GetOpenItems ( AccountingSide.Debit ).Distinct ().ToArray ();
            IOpenItemAccount [ ] creditOpenItemAccounts = accountingCircle.GetOpenItems ( AccountingSide.Credit ).Distinct ().ToArray ();

            // All five conditions must hold to reject: several main accounts on both sides, the
            // same set of them on each side, one distinct debit open item, and the same open items
            // in the same order on the credit side.
            if ( debitMainAccounts.AreMultiple () && creditMainAccounts.AreMultiple ()
                && debitMainAccounts.SetEquals ( creditMainAccounts ) == true
                && debitOpenItemAccounts.IsSingle () == true
                && debitOpenItemAccounts.SequenceEqual ( creditOpenItemAccounts ) == true )
            {
                return false;
            }

            // Any circle not rejected above counts as a transfer and is left unchanged by Execute.
            return true;
        }
    }
}
