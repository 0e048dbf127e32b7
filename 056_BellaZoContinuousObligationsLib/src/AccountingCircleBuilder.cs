/*
 * Turns a list of continuous obligations into accounting circles, with one circle for each open
 * schedule date of each obligation. Each public Create overload first clears the previous run's
 * results. It then asks every obligation for its schedule dates inside a begin/end window, builds
 * a circle from the obligation's template for each date, and records a private link that pairs the
 * obligation, the circle and the date. GetAccountingCircles returns the collected circles.
 * GetLinks turns the recorded links of chosen circles into public Link objects that carry the
 * circle's Id, so a Create overload must run before either call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ContinuousObligations.Lib
{
    public sealed class AccountingCircleBuilder
    {
        /// <summary>
        /// Internal record of which obligation and schedule date produced a circle; it holds the
        /// circle object itself, whereas the public Link built in GetLinks stores only the circle's
        /// Id.
        /// </summary>
        private class Link
        {
            public Link(ContinuousObligation obligation, AccountingCircle accountingCircle, DateTime accountingDate)
            {
                this.Obligation = obligation;
                this.AccountingCircle = accountingCircle;
                this.AccountingDate = accountingDate;
            }

            public AccountingCircle AccountingCircle { get; }
            public DateTime AccountingDate { get; }
            public ContinuousObligation Obligation { get; }
        }

        /// <summary>
        /// The caller's list is stored, not copied, so changes made to it between Create calls
        /// affect the next run.
        /// </summary>
        private readonly List<ContinuousObligation> _obligations;
        private readonly List<AccountingCircle> _accountingCircles = new List<AccountingCircle>();
        private readonly List<Link> _links = new List<Link>();

        public AccountingCircleBuilder(List<ContinuousObligation> obligations)
        {
            Condition.ArgumentIsNotNull(obligations, nameof(obligations));
            this._obligations = obligations;
        }

        public void Create()
        {
            _accountingCircles.Clear();
            _links.Clear();

            foreach (ContinuousObligation obligation in this._obligations)
            {
                // An open-ended obligation gets DateTime.MaxValue as the window end, so this call
                // adds no cut-off beyond what the obligation's own date query applies.
                var options = new AccountingCirclesCreationOptions(obligation.Begin, obligation.End ?? DateTime.MaxValue, obligation.TemplateAccountingCircle.UserCreation);
                Create(obligation, options);
            }
        }

        public void Create(DateTime end)
        {
            _accountingCircles.Clear();
            _links.Clear();

            foreach (ContinuousObligation obligation in this._obligations)
            {
                // The window end combines the obligation's End with the requested end through
                // Maximal; without an End, the requested end is used unchanged.
                var options = new AccountingCirclesCreationOptions(obligation.Begin, obligation.End?.Maximal(end) ?? end, obligation.TemplateAccountingCircle.UserCreation);
                Create(obligation, options);
            }
        }

        /// <summary>
        /// Applies one shared options object, including its Begin, End and dates, to every
        /// obligation instead of each obligation's own Begin and End.
        /// </summary>
        public void Create(AccountingCirclesCreationOptions options)
        {
            _accountingCircles.Clear();
            _links.Clear();

            foreach (ContinuousObligation obligation in this._obligations)
            {
                Create(obligation, options);
            }
        }

        /// <summary>
        /// Returns the internal list itself; the next Create clears it, so a caller that keeps the
        /// result should copy it first.
        /// </summary>
        public List<AccountingCircle> GetAccountingCircles()
        {
            return this._accountingCircles;
        }

        public List<BellaZo.ContinuousObligations.Lib.Link> GetLinks(AccountingCircle[] accountingCircles)
        {
            Condition.ArgumentIsNotNull(accountingCircles, nameof(accountingCircles));
            // Every requested circle must appear in a recorded link, or the check fails; circles
            // are compared with ==, so they must be the instances this builder produced.
            Condition.ArgumentsAre(accountingCircles, (AccountingCircle ac) => this._links.Any(l => l.AccountingCircle == ac), nameof(accountingCircles), "Mindestens ein Buchungskreis für Dauerschuldverhältnis ist nicht in der internen Liste vorhanden");

            // The result follows the order in which the links were recorded, not the order of the
            // argument array.
            return this._links
                .Where(l => accountingCircles.Any(ac => ac == l.AccountingCircle))
                .ToList()
                .Select(l => new BellaZo.ContinuousObligations.Lib.Link(l.Obligation, l.AccountingCircle.Id, l.AccountingDate))
                .ToList();
        }

        private void Create(ContinuousObligation obligation, AccountingCirclesCreationOptions options)
        {
            Condition.IsValidOperationIf(!obligation.IsDeleted, "Dauerschuldverhältnis ist bereits als gelöscht markiert.");

            // DateTime.MinValue in the options acts as a marker: the accounting or document date
            // then follows each schedule date, so a schedule date D yields a circle dated D, while
            // any other value gives every circle that same fixed date.
            bool useMinDateForAccounting = options.AccountingDate == DateTime.MinValue;
            bool useMinDateForDocument = options.DocumentDate == DateTime.MinValue;

            foreach (DateTime date in GetDatesBetween(obligation, options))
            {
                var cOptions = new AccountingCircleCreationOptions(options.UserCreation)
                {
                    DocumentType = obligation.DocumentType,
                    AccountingDate = options.AccountingDate,
                    DocumentDate = options.DocumentDate,
                    Text = obligation.Text,
                    Memo = string.IsNullOrEmpty(obligation.Memo) ? Properties.Resources.CaptionContinuousObligation : obligation.Memo,
                    EnforceCreateDynamicOpenItem = true
                };

                if (useMinDateForAccounting)
                {
                    cOptions.AccountingDate = date;
                }

                if (useMinDateForDocument)
                {
                    cOptions.DocumentDate = date;
                }

                var ac = BellaZo.Book.Lib.AccountingCircleCreator.CreateFrom(obligation.TemplateAccountingCircle, cOptions);
                // The fixed source Id and the obligation's Id as reference tie each created circle
                // to the obligation it came from.
                ac.Source.Id = "2C049BA4-8911-4888-A749-378296FDE1C0";
                ac.Source.Reference = obligation.Id;
                // The creation time is set to the new circle's accounting date rather than to the
                // current clock.
                ac.TimeCreation = ac.AccountingDate;

                this._accountingCircles.Add(ac);
                // The link keeps the schedule date, not the accounting date, so the two differ
                // when a fixed accounting date was passed in.
                this._links.Add(new Link(obligation, ac, date));
            }
        }

        private static IEnumerable<DateTime> GetDatesBetween(ContinuousObligation obligation, AccountingCirclesCreationOptions options)
        {
            // An obligation without data yields no dates and therefore no circles.
            if (!obligation.HasData)
            {
                return Array.Empty<DateTime>();
            }

            var begin = options.Begin;
            var end = options.End;

            return obligation.GetDatesBetween(begin, end);
        }
    }
}
