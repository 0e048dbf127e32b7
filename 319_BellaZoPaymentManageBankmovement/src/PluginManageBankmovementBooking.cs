/*
 * Adds two context-menu actions to a bank movement: linking it to an existing accounting circle,
 * and removing an existing link. Linking looks up the movement's banking account, queries that
 * account's accounting circles on the movement's entry date, and drops cancelled circles and
 * circles that any booking already uses. It then keeps circles whose balance equals the movement
 * amount, rates each one through an AccountEvidence, and offers the top-rated circle for
 * confirmation. Confirming saves a new BankMovementBooking; declining can instead open a report of
 * every candidate circle.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace BellaZo.Payment.ManageBankmovementBooking
{
    /// <summary>
    /// Each action's CanExecute method picks which of the two menu entries is enabled, so a
    /// movement is offered either linking or unlinking, depending on its Booked flag.
    /// </summary>
    [ContextFunction(typeof(BankMovement),
        Caption = "Vorhandenen Buchungskreis zuordnen...",
        Execute = "ExecuteLink",
        CanExecute = "CanExecuteLink",
        Rank = "payment-manage_booking"
    )]
    [ContextFunction(typeof(BankMovement),
        Caption = "Vorhandene Zuordnung entfernen...",
        Execute = "ExecuteDelete",
        CanExecute = "CanExecuteDelete",
        Rank = "payment-manage_booking"
    )]
    public sealed class PluginManageBankmovementBooking: Plugin
    {
        /// <summary>
        /// The Requirement-marked properties are facades that the actions below call; they must be
        /// set before any Execute or CanExecute method runs.
        /// </summary>
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginContactFacade PluginContactFacade { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        /// <summary>
        /// Unlinking needs the movement to be booked, and IsSingle must hold for the available
        /// banking accounts whose Account matches the movement's account.
        /// </summary>
        public bool CanExecuteDelete(BankMovement bankMovement) =>
            PluginModelFacade.GetAvailable<BankingAccount>().Where(ba => ba.Account == bankMovement.Account).IsSingle() && bankMovement.Booked;

        /// <summary>
        /// Mirrors CanExecuteDelete with the Booked test inverted, so the same account match is
        /// also a precondition for the Single call in ExecuteLink.
        /// </summary>
        public bool CanExecuteLink(BankMovement bankMovement) =>
            PluginModelFacade.GetAvailable<BankingAccount>().Where(ba => ba.Account == bankMovement.Account).IsSingle() && !bankMovement.Booked;

        public void ExecuteDelete(BankMovement bankMovement)
        {
            if (
                MessageBox.Show(Properties.Resources.MessageQuestionTextDelete, Properties.Resources.MessageQuestionCaptionDelete, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes
            )
            {
                // Only the booking is deleted, and only after the user answers Yes; answering No
                // leaves the model unchanged.
                PluginModelFacade.Delete(new BankMovementBooking[] { bankMovement.Booking });
            }
        }

        public void ExecuteLink(BankMovement bankMovement)
        {
            // Single throws unless exactly one banking account matches, which CanExecuteLink is
            // meant to have checked.
            BankingAccount bankingAccount = PluginModelFacade.GetAvailable<BankingAccount>().Where(ba => ba.Account == bankMovement.Account).Single();
            // The date range starts and ends on the entry date and is limited to this one account,
            // so only that day's real-data circles are found; Create is expected to yield exactly
            // one parameter.
            QueryByDateFieldParameter query = QueryByDateFieldParameter.Create(bankingAccount.Account.MandatoryClient, null, TransactionDataEnum.RealData, bankMovement.EntryDate, bankMovement.EntryDate, new IMainAccount[] { bankingAccount.Account }).Single();
            // Collects the bookings of every movement on this account, not just this one, so that
            // circles already claimed elsewhere can be excluded below.
            List<BankMovementBooking> bookings = PluginModelFacade.GetAvailable<BankMovementBooking>().Where(b => b.BankMovement.Account == bankingAccount.Account).ToList();
            AccountingCircleResult accountingCircleResult = this.PluginTransactionDataFacade.GetAccountingCircles(new QueryByDateFieldParameter[] { query });

            // The info branch runs only if the current booking points to a circle in this query
            // that is not a cancellation; a booking to a cancelled or missing circle falls through
            // to relinking.
            if (bankMovement.Booked && accountingCircleResult.Any(c => c.Id == bankMovement.Booking.IdAccountingCircle && !c.IsCancelation))
            {
                AccountingCircle accountingCircle = accountingCircleResult.Single(c => c.Id == bankMovement.Booking.IdAccountingCircle && !c.IsCancelation);
                PluginReportAccountingCircles.ShowAsync(new AccountingCircle[] { accountingCircle });
                MessageBoxEx.Show(
                    string.Format(Properties.Resources.MessageInfoBookedText, accountingCircle.Journal, accountingCircle.AccountingDate, accountingCircle.DocumentNumber, accountingCircle.DefaultAccountingUnit.ToString(accountingCircle.Amount)),
                    Properties.Resources.MessageInfoBookedCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                );
            }
            else
            {
                // Keeps only non-cancelled circles that no booking on this account references yet.
                var accountingCirlesWithoutLink = accountingCircleResult.Where(c => !c.IsCancelation && bookings.None(b => b.IdAccountingCircle == c.Id)).ToList();
                Dictionary<AccountingCircle, AccountEvidence> accountEvidenceResult = new Dictionary<AccountingCircle, AccountEvidence>();

                foreach (var c in accountingCirlesWithoutLink)
                {
                    // A circle counts only when its single simple balance for the query equals the
                    // movement amount exactly, e.g. 250.00 matches 250.00 but not 249.99.
                    if (c.GetSimpleBalances(query).Single().Amount == bankMovement.Amount)
                    {
                        List<AccountingRowAccount> accountingRowAccounts = c.GetAccountingRowAccounts(bankingAccount.Account).ToList();
                        List<IMainAccount> contraAccounts = accountingRowAccounts.Select(a => a.ContraAccount).Distinct().ToList();

                        // With one distinct contra account, the circle gets evidence only if its
                        // contras yield exactly one open-item account; with zero or several
                        // open-item accounts it is silently dropped.
                        if (contraAccounts.IsSingle())
                        {
                            IMainAccount contraAccount = contraAccounts.Single();
                            List<IOpenItemAccount> openItemAccounts = accountingRowAccounts.SelectMany(a => a.GetContras()).Select(a => a.Account).OfType<IOpenItemAccount>().Distinct().ToList();

                            if (!openItemAccounts.AreMultiple() && !openItemAccounts.None())
                            {
                                Contact contact = PluginContactFacade.GetContact(contraAccount);

                                accountEvidenceResult.Add(
                                    c,
                                    new AccountEvidence(bankMovement, contraAccount, contact)
                                    {
                                        OpenItem = openItemAccounts.Single()
                                    }
                                );
                            }
                        }
                        else
                        {
                            // A circle with zero or several distinct contra accounts is still kept
                            // as a candidate, but without evidence, so its rating is read through
                            // GetIfNotNull.
                            accountEvidenceResult.Add(c, null);
                        }
                    }
                }

                if (accountEvidenceResult.Any())
                {
                    // Candidates are sorted by rating, highest first, and the first one is
                    // offered; accountEvidence can be null here when that candidate came from the
                    // null branch.
                    var rated = accountEvidenceResult.OrderByDescending(p => p.Value.GetIfNotNull(v => v.Rating)).FirstOrDefault();
                    AccountEvidence accountEvidence = rated.Value;
                    BankMovement bm = bankMovement;
                    AccountingCircle c = rated.Key;

                    if (
                        MessageBoxEx.Show(
                            string.Format(Properties.Resources.MessageQuestionText, c.Journal, c.AccountingDate, c.DocumentNumber, c.DefaultAccountingUnit.ToString(c.Amount), bm.EntryDate, bm.Purpose.Replace("\n", "\n\t\t"), c.DefaultAccountingUnit.ToString(bm.Amount), accountEvidence.GetIfNotNull(v => v.Rating)),
                            Properties.Resources.MessageQuestionCaption,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button1
                        ) == DialogResult.Yes
                    )
                    {
                        // This branch is reached while still booked only when the old booking's
                        // circle was cancelled or outside the query, so the stale booking is
                        // deleted before the replacement is saved.
                        if (bm.Booked)
                        {
                            PluginModelFacade.Delete(new BankMovementBooking[] { bm.Booking });
                        }

                        BankMovementBooking bookingNew = new BankMovementBooking(bm, c.Id);
                        PluginModelFacade.Save(new BankMovementBooking[] { bookingNew });
                        PluginReportAccountingCircles.ShowAsync(new AccountingCircle[] { c }, string.Format(Properties.Resources.TextDetailsLinkCreated, bm));
                    }
                    else if (MessageBoxEx.Show(Properties.Resources.MessagerQuestionTextShowRelevantAccountingCircles, Properties.Resources.MessageQuestionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        // Every candidate, including the one just declined, goes into the report,
                        // each with its rating put in front of its memo.
                        PluginReportAccountingCircles.ShowAsync(accountEvidenceResult.Select(GetAccountingCirleToReport), string.Format(Properties.Resources.TextDetailsRelevantAccountingCircles, bm));
                    }
                }
                else
                {
                    // Shown when no unlinked, non-cancelled circle on that day matches the
                    // movement amount.
                    MessageBoxEx.Show(
                        string.Format(Properties.Resources.MessageInfoNotFoundText),
                        Properties.Resources.MessageInfoNotFoundCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information
                    );
                }
            }
        }

        /// <summary>
        /// Used as a selector for the report: it writes the rating text to the front of the
        /// circle's memo under the current user from PluginAuth, then returns that same circle
        /// object.
        /// </summary>
        private AccountingCircle GetAccountingCirleToReport(KeyValuePair<AccountingCircle, AccountEvidence> evidence)
        {
            evidence.Key.AddToMemoAtBeginning(
                string.Format(Properties.Resources.TextRating, evidence.Value.GetIfNotNull(e => e.Rating)),
                PluginAuth.Current
            );

            return evidence.Key;
        }
    }
}
