using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// A position of a plan. Its row, number, name, description and limitation come from its last
    /// data version; it is deleted with its row (or, at the root, with its plan). Its current
    /// limits are the last limit of each period and account of the plan's available periods.
    /// </summary>
    public sealed class Position : NumberNameDescriptionObject<IPositionData>, IPosition
    {
        private readonly List<ILimit> _limits = new List<ILimit>();
        private readonly List<ILink> _links = new List<ILink>();

        public Position(IPlan plan) : base(plan)
        {
            Condition.ArgumentIsNotNull(plan, nameof(plan));
            Plan = plan;
        }

        public override bool IsImplicitDeleted => base.IsImplicitDeleted || Row != null && Row.IsDeleted;

        public LimitationEnum Limitation => FromLastData(d => d.Limitation);

        public override IUserDeletableObject Parent => (IUserDeletableObject)Row ?? Plan;

        public IPlan Plan { get; }

        public IRow Row => FromLastData(d => d.Row);

        public void Add(ILink link)
        {
            Condition.ArgumentIsNotNull(link, nameof(link));
            Condition.ArgumentIs(link, l => !Contains(l), nameof(link));
            _links.Add(link);
            OnChanged();
        }

        public void Add(ILimit limit)
        {
            Condition.ArgumentIsNotNull(limit, nameof(limit));
            Condition.ArgumentIs(limit, l => !Contains(l), nameof(limit));
            _limits.Add(limit);
            OnChanged();
        }

        public bool Contains(ILink link) => _links.Contains(link);

        public bool Contains(ILimit limit) => _limits.Contains(limit);

        public IEnumerable<ILink> GetAvailableLinks() => _links.Available().ToList();

        /// <summary>
        /// The current limit of the period for the group's account; without group the sum of the
        /// period's current limits.
        /// </summary>
        public decimal GetCurrentAmount(IPeriod period, Group group)
        {
            Condition.ArgumentIsNotNull(period, nameof(period));
            var limits = GetCurrentLimits().Where(l => l.Period == period);
            if (group != null)
            {
                limits = limits.Where(l => l.Account == group.Account);
            }
            return limits.Sum(l => l.Amount);
        }

        public IEnumerable<ILimit> GetCurrentLimits() => _limits
            .Where(l => !l.Period.IsDeleted)
            .GroupBy(l => new { l.Period, l.Account })
            .Select(g => g.Last())
            .ToList();

        public IEnumerable<IAccount> GetCurrentlyUsedAccounts() => GetAvailableLinks().Select(l => l.Account).ToList();

        public IEnumerable<ILimit> GetLimits() => _limits.AsReadOnly();

        public IEnumerable<ILink> GetLinks() => _links.AsReadOnly();

        public IEnumerable<IRow> GetPredecessors() => Row == null ? Enumerable.Empty<IRow>() : Row.GetPredecessors().Concat(new[] { Row }).ToList();
    }
}
