/*
 * Represents an open-item account. Its class must be at the open-item degree, it is linked to at
 * most one main account through a single branch rule, and its payment terms have due dates counted
 * in days from TermsStart. GetCurrentTerm chooses the active term. TermsOverdue, GetTerms and
 * GetTermsIsRelevant build on that choice, and each reads DateTime.Today again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public sealed class OpenItemAccount : TermOfPaymentAccount, IOpenItemAccount
    {
        public OpenItemAccount(AccountClass accountClass)
            : base(accountClass)
        {
            // The base constructor has already run with this class by the time this degree check
            // throws.
            ShouldBeOpenItem(accountClass);
        }

        public OpenItemAccount(IMainAccount mainAccount)
            : this(mainAccount.OpenItemClass)
        {
            Add(new Rule(RuleType.Branch, mainAccount, this));
        }

        /// <summary>
        /// BeforeAdd admits only one rule, so Single reads the branch rule added by the
        /// main-account constructor; with no rule this is null.
        /// </summary>
        public IMainAccount MainAccount => GetRules().Any() ? (IMainAccount) GetRules().Single().Account1 : null;

        /// <summary>
        /// Precedence groups this as two alternatives: no current term and TermsStart before today,
        /// or a current term whose due date is before today. The current term prefers any due date
        /// still ahead, so this becomes true only once every term's due date has passed.
        /// </summary>
        public bool TermsOverdue
            => GetCurrentTerm() == null && TermsStart < DateTime.Today || GetCurrentTerm() != null &&
               TermsStart.AddDays(GetCurrentTerm().Days) < DateTime.Today;

        public DateTime TermsStart
            => FromLastData(d => d.TermStart, DateTime.Today);

        public TermOfPayment GetCurrentTerm()
        {
            TermOfPayment autoTerm = null;
            foreach (var term in GetAvailableTerms())
            {
                // Keeps the nearest due date after today, or the latest one if none lies ahead.
                // Example: TermsStart ten days ago with terms of 5, 14 and 30 days gives dates of
                // today-5, today+4 and today+20. The 14-day term replaces the 5-day one because
                // its date is later, and the 30-day term is rejected because it is not closer, so
                // the result is 14.
                DateTime currentDate = autoTerm == null ? DateTime.MinValue : TermsStart.AddDays(autoTerm.Days);
                DateTime newDate = TermsStart.AddDays(term.Days);
                DateTime today = DateTime.Today;

                if (autoTerm == null || currentDate < today && newDate > currentDate ||
                    currentDate > today && newDate < currentDate && newDate > today)
                {
                    autoTerm = term;
                }
            }

            return autoTerm;
        }

        public List<TermOfPayment> GetTerms(bool past, bool current, bool future)
        {
            var result = new List<TermOfPayment>();
            TermOfPayment autoTermOfPayment = null;
            foreach (var termOfPayment in GetAvailableTerms())
            {
                DateTime oldDate = autoTermOfPayment == null
                    ? DateTime.MinValue
                    : TermsStart.AddDays(autoTermOfPayment.Days);
                DateTime newDate = TermsStart.AddDays(termOfPayment.Days);
                DateTime today = DateTime.Today;

                // Runs the same selection as GetCurrentTerm. A term that loses its place is filed
                // by its own date, so the last candidate is the current term, and it is added last
                // when current is true. A non-current term due exactly today lands in neither past
                // nor future.
                if (autoTermOfPayment == null)
                {
                    autoTermOfPayment = termOfPayment;
                }
                else if (oldDate < today && newDate > oldDate ||
                         oldDate > today && newDate < oldDate && newDate > today)
                {
                    if (oldDate < today && past || oldDate > today && future)
                    {
                        result.Add(autoTermOfPayment);
                    }

                    autoTermOfPayment = termOfPayment;
                }
                else
                {
                    if (newDate < today && past || newDate > today && future)
                    {
                        result.Add(termOfPayment);
                    }
                }
            }

            if (autoTermOfPayment != null && current)
            {
                result.Add(autoTermOfPayment);
            }

            return result;
        }

        public bool GetTermsIsRelevant(int maxDaysBefore)
        {
            if (GetAvailableTerms().None())
            {
                return TimeCreation.AddDays(maxDaysBefore) >= DateTime.Today;
            }

            // With terms present, the window grows by the current term's days. Example: TermsStart
            // 20 days ago, a 14-day term and maxDaysBefore 7 give today+1, so the result is true.
            var days = GetCurrentTerm()?.Days ?? 0;

            return TermsStart.AddDays(maxDaysBefore + days) >= DateTime.Today;
        }

        protected override void BeforeAdd(Rule rule)
        {
            Condition.IsValidOperationIf(GetRules().None(), "Dem Offenen Posten wurde bereits eine Regel hinzugefügt.");
            Condition.ArgumentIs(rule, r => IsBranchRule(rule), nameof(rule), "");
        }

        private bool IsBranchRule(Rule rule)
            => rule.Type == RuleType.Branch && ReferenceEquals(rule.Account2, this);

        private static void ShouldBeOpenItem(AccountClass accountClass)
            => Condition.ArgumentIs(accountClass, c => c.Degree == AccountDegree.OpenItem, nameof(accountClass), "Die Kontenklasse muss in der Kontenstufe für Offene Posten liegen.");
    }
}
