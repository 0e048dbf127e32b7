/*
 * Collects the changes computed by PeriodsChanger in four lists: limits discarded, limits to
 * create, periods to create and periods to delete. The Add methods append in call order and do not
 * remove duplicates. Each property returns a new array copy, so changing a returned array leaves
 * the lists untouched.
 */
using System.Collections.Generic;

namespace BellaZo.Budget.Lib
{
    public class PeriodsChangerResult
    {
        public ILimit[] LimitsDiscarded => _limitsDiscarded.ToArray();
        public ILimit[] LimitsToCreate => _limitsToCreate.ToArray();
        public IPeriod[] PeriodsToCreate => _periodsToCreate.ToArray();
        public IPeriod[] PeriodsToDelete => _periodsToDelete.ToArray();

        public void AddLimitsDiscarded(IEnumerable<ILimit> limits)
        {
            _limitsDiscarded.AddRange(limits);
        }
        public void AddLimitsToCreate(IEnumerable<ILimit> limits)
        {
            _limitsToCreate.AddRange(limits);
        }
        public void AddPeriodsToCreate(IEnumerable<IPeriod> periods)
        {
            _periodsToCreate.AddRange(periods);
        }
        public void AddPeriodsToDelete(IEnumerable<IPeriod> periods)
        {
            _periodsToDelete.AddRange(periods);
        }

        private readonly List<ILimit> _limitsDiscarded = new List<ILimit>();
        private readonly List<ILimit> _limitsToCreate = new List<ILimit>();
        private readonly List<IPeriod> _periodsToCreate = new List<IPeriod>();
        private readonly List<IPeriod> _periodsToDelete = new List<IPeriod>();
    }
}
