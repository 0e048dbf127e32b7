using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// A data version of a position: its row (none at the plan's root), number, name, description
    /// and limitation.
    /// </summary>
    public sealed class PositionData : NumberNameDescriptionData, IPositionData
    {
        public PositionData(IPosition data, IRow row, string number, string name, string description, LimitationEnum limitation)
            : base(number, name, description, true, true)
        {
            Condition.ArgumentIsNotNull(data, nameof(data));
            Condition.ArgumentIs(row, r => r == null || r.Plan == data.Plan, nameof(row), "Die übergebene Zeile gehört nicht zum gleichen Plan wie die Position");
            Position = data;
            Row = row;
            Limitation = limitation;
        }

        public LimitationEnum Limitation { get; }

        public IPosition Position { get; }

        public IRow Row { get; }
    }
}
