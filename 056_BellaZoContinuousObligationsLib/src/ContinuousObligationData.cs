/*
 * Holds one data version of a continuous obligation. Its properties cannot be reassigned from
 * outside, because every setter is private and only the constructor sets them after checking the
 * back reference, the document type and the schedule. The Display and DisplayFormat attributes
 * give each property a resource label and a short date format. ExtractTags turns the stored
 * comma-separated tag string into a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.ComponentModel.DataAnnotations;

namespace BellaZo.ContinuousObligations.Lib
{
    public class ContinuousObligationData : NumberNameDescriptionData
    {
        /// <summary>
        /// Only continuousObligation, documentNumberType and dates are checked for null, so the
        /// template, end, tags, text and memo may be null; ContinuousObligation.GetAmount guards
        /// against a null template.
        /// </summary>
        public ContinuousObligationData(
            ContinuousObligation continuousObligation,
            IDocumentType documentNumberType,
            TemplateAccountingCircle templateAccountingCircle,
            string number,
            string name,
            string description,
            DateTime begin,
            DateTime? end,
            RecurringDates dates,
            string tag,
            string text,
            string memo) : base(number, name, description, true, true)
        {
            Condition.ArgumentIsNotNull(continuousObligation, nameof(continuousObligation));
            Condition.ArgumentIsNotNull(documentNumberType, nameof(documentNumberType));
            Condition.ArgumentIsNotNull(dates, nameof(dates));
            // An empty schedule is refused here, so every data version holds at least one
            // recurring date.
            if (!dates.Any()) throw new ArgumentException(nameof(dates));

            this.ContinuousObligation = continuousObligation;
            this.DocumentType = documentNumberType;
            this.TemplateAccountingCircle = templateAccountingCircle;
            this.Begin = begin;
            this.End = end;
            this.Dates = dates;
            this.Tags = tag;
            this.Text = text;
            this.Memo = memo;
        }

        /// <summary>
        /// Format "d" shows the date in the current culture's short date pattern.
        /// </summary>
        [Display(Name = "DisplayNameBegin", ResourceType = typeof(Properties.Resources))]
        [DisplayFormat(DataFormatString = "d")]
        public DateTime Begin { get; private set; }

        public ContinuousObligation ContinuousObligation { get; private set; }

        [Display(Name = "DisplayNameRecurringDates", ResourceType = typeof(Properties.Resources))]
        public RecurringDates Dates { get; private set; }
        
        [Display(Name = "DisplayNameDocumentType", ResourceType = typeof(Properties.Resources))]
        public IDocumentType DocumentType { get; private set; }

        [Display(Name = "DisplayNameEnd", ResourceType = typeof(Properties.Resources))]
        [DisplayFormat(DataFormatString = "d")]
        public DateTime? End { get; private set; }

        [Display(Name = "DisplayNameBookingMemo", ResourceType = typeof(Properties.Resources))]
        public string Memo { get; private set; }

        /// <summary>
        /// Raw comma-separated string as stored; ExtractTags turns it into individual tags.
        /// </summary>
        [Display(Name = "DisplayNameTags", ResourceType = typeof(Properties.Resources))]
        public string Tags { get; private set; }

        [Display(Name = "DisplayNameTemplateAccountingCircle", ResourceType = typeof(Properties.Resources))]
        public TemplateAccountingCircle TemplateAccountingCircle { get; private set; }
        
        [Display(Name = "DisplayNameBookingText", ResourceType = typeof(Properties.Resources))]
        public string Text { get; private set; }

        public IEnumerable<string> ExtractTags()
        {
            // Null or empty tags give an empty sequence, so Split is never called on null.
            if (string.IsNullOrEmpty(this.Tags))
            {
                return Array.Empty<string>();
            }

            // Splits on TAG_SEPARATOR, trims, removes duplicates and drops empty entries: " b, a
            // ,b,, " becomes " b"," a ","b",""," ", then after trimming "b","a","b","","", after
            // Distinct "b","a","", and finally "b","a"; duplicates are compared case-sensitively,
            // so "A" and "a" both remain.
            return this.Tags
                .Split(ContinuousObligation.TAG_SEPARATOR)
                .Select(t => t.Trim())
                .Distinct()
                .Where(t => t.Any());
        }
    }
}
