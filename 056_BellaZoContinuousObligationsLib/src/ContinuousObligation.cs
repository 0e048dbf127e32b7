/*
 * Models a continuous obligation as a series of data versions, read through FromLastData, plus
 * links to accounting circles already booked for it. The schedule queries combine the
 * RecurringDates from the data with the available links. They skip every date whose calendar month
 * already holds a linked accounting date, so GetDatesBetween and the members built on it
 * (GetDatesUntil, GetDue, GetNextDate) report only dates that are still open. Other members expose
 * the template's amount, the mandatory client and the tags parsed from the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ContinuousObligations.Lib
{
    [System.Diagnostics.DebuggerDisplay("{Number} - {Name} (Id={Id})")]
    public class ContinuousObligation : NumberNameDescriptionObject<ContinuousObligationData>
    {
        /// <summary>
        /// Separator that ContinuousObligationData.ExtractTags uses to split the stored tag string.
        /// </summary>
        public const char TAG_SEPARATOR = ',';

        public DateTime Begin
        {
            get
            {
                return this.FromLastData(d => d.Begin);
            }
        }

        public RecurringDates Dates
        {
            get
            {
                return this.FromLastData(d => d.Dates);
            }
        }

        public IDocumentType DocumentType
        {
            get
            {
                return this.FromLastDataIfAvailable(d => d.DocumentType);
            }
        }

        public DateTime? End
        {
            get
            {
                return this.FromLastData(d => d.End);
            }
        }

        public IEnumerable<int> LinkedCircleIds => from l in GetAvailableLinks() select l.IdAccountingCircle;

        public IMandatoryClient MandatoryClient
        {
            get
            {
                // Null when no template is set, which is why
                // GetTagsInAlphabeticalOrderMandatoryClientTagFirst reads it with ?.
                return this.TemplateAccountingCircle?.MandatoryClient;
            }
        }

        public DateTime? MaxAccountingDate
        {
            get
            {
                IEnumerable<Link> links = GetAvailableLinks();
                // The Any check is needed because Max over an empty sequence of non-nullable dates
                // throws; with no links the result is null.
                return links.Any() ? links.Max(link => link.AccountingDate) : default(DateTime?);
            }
        }

        public string Memo
        {
            get
            {
                return this.FromLastData(d => d.Memo);
            }
        }

        public string Tags
        {
            get
            {
                return this.FromLastData(d => d.Tags);
            }
        }

        public TemplateAccountingCircle TemplateAccountingCircle
        {
            get
            {
                return this.FromLastData(d => d.TemplateAccountingCircle);
            }
        }

        public string Text
        {
            get
            {
                return this.FromLastData(d => d.Text);
            }
        }

        /// <summary>
        /// Kept in insertion order; only Add(Link) fills it, and all reads go through Available().
        /// </summary>
        private readonly List<Link> _links = new List<Link>();

        public override void Add(ContinuousObligationData data)
        {
            Condition.ArgumentIsNotNull(data, nameof(data));
            // The data must point back to this obligation, so a version cannot be attached to the
            // wrong owner.
            Condition.ArgumentIs(data, d => d.ContinuousObligation == this, nameof(data), "Die Daten verweisen auf ein anderes Dauerschuldverhältnis");

            base.Add(data);
        }

        public void Add(Link link)
        {
            Condition.ArgumentIsNotNull(link, nameof(link));
            // Duplicates are rejected through Contains, which relies on the list's equality for
            // Link.
            Condition.ArgumentIs(link, l => !this.Contains(l), nameof(link), "Der Link wurde bereits hinzugefügt.");
            Condition.ArgumentIs(link, l => l.Obligation == this, nameof(link), "Der Link verweist auf ein anderes Dauerschuldverhältnis");
            this._links.Add(link);
        }

        public bool Contains(Link link)
        {
            Condition.ArgumentIsNotNull(link, nameof(link));
            return this._links.Contains(link);
        }

        public decimal? GetAmount()
        {
            if (this.TemplateAccountingCircle != null)
            {
                // Sums the template rows' amounts; a template with no rows gives 0, while a
                // missing template gives null.
                return this.TemplateAccountingCircle.Rows.Sum(row => row.Amount);
            }
            else
            {
                return default(decimal?);
            }
        }

        public IEnumerable<Link> GetAvailableLinks()
        {
            return this._links.Available();
        }

        public IEnumerable<DateTime> GetDatesBetween(DateTime begin, DateTime end)
        {
            // The caller's window is combined with the obligation's own Begin and End through
            // Minimal and Maximal before the schedule is queried; a missing End counts as
            // DateTime.MaxValue.
            DateTime from = begin.Minimal(Begin);
            DateTime to = end.Maximal(End ?? DateTime.MaxValue);

            IEnumerable<Link> links = GetAvailableLinks();

            // A date is dropped when any available link falls in the same month, compared through
            // FirstDayOfMonth; a link dated on the 20th of a month removes a schedule date on the
            // 1st of that month even though the days differ.
            return Dates
                .GetDatesBetween(from, to)
                .Where(d => links.None(l => l.AccountingDate.FirstDayOfMonth() == d.FirstDayOfMonth()));
        }

        public IEnumerable<DateTime> GetDatesUntil(DateTime? end)
        {
            return GetDatesBetween(DateTime.MinValue, end ?? DateTime.MaxValue);
        }

        public int GetDue()
        {
            // No data, or a document type with AutoGeneration, counts as nothing due; otherwise
            // the open dates up to today are counted.
            if (!HasData || DocumentType.AutoGeneration)
            {
                return 0;
            }

            return GetDatesBetween(DateTime.MinValue, DateTime.Today).Count();
        }

        /// <summary>
        /// The cast to DateTime? makes FirstOrDefault yield null instead of DateTime.MinValue, so
        /// an empty result cannot be mistaken for a real date.
        /// </summary>
        public DateTime? GetNextDate()
        {
            // When no date remains, the result is null.
            return GetDatesBetween(DateTime.MinValue, DateTime.MaxValue).Cast<DateTime?>().FirstOrDefault();
        }

        public IEnumerable<string> GetTags()
        {
            return FromLastData(d => d.ExtractTags(), Array.Empty<string>());
        }

        public string GetTagsInAlphabeticalOrder()
        {
            return GetTagsInAlphabeticalOrder(", ");
        }

        public string GetTagsInAlphabeticalOrder(string delimiter)
        {
            // Ordering uses the default string comparer, which is culture-sensitive.
            return GetTags().OrderBy(t => t).Concat(delimiter);
        }

        public string GetTagsInAlphabeticalOrderMandatoryClientTagFirst()
        {
            // Only a non-blank client description is put in front, followed by ": " and the tags
            // sorted and joined with ", "; otherwise the plain sorted tag list is returned.
            if (string.IsNullOrWhiteSpace(MandatoryClient?.Description))
            {
                return GetTagsInAlphabeticalOrder();
            }

            return MandatoryClient.Description + ": " + GetTags().OrderBy(t => t).Concat(", ");
        }
    }
}
