/*
 * Plain holder of eight decimals: clear and gross amounts for a source and a split, each with a
 * rounded counterpart.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.BookLib
{
    public sealed class PercentCalculation
    {
        public decimal SourceClear;

        public decimal SourceClearRound;

        public decimal SourceGross;

        public decimal SourceGrossRound;

        public decimal SplitClear;

        public decimal SplitClearRound;

        public decimal SplitGross;

        public decimal SplitGrossRound;
    }
}
