/*
 * Holds one computed value for a column within a row. It reads the account from the row's linked
 * object and derives a begin and end date from the column according to the cell type.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
namespace BellaZo.Mapping.Lib
{
    using System;

    public sealed class GeneratorCell
    {
        public IColumn Column;

        public decimal Value;

        public GeneratorRow Row;

        public CellType Type;

        public IAccount Account
        {
            get
            {
                return (Row.Object as ILinkedAccount).GetIfNotNull(l => l.Account);
            }
        }

        public DateTime End
        {
            get
            {
                switch (Type)
                {
                    case CellType.ForwardOnly:
                        {
                            // A forward-only cell ends the day before its column begins, so a
                            // column beginning on the 10th gives an end on the 9th.
                            return Column.Begin.HasValue ? Column.Begin.Value.AddDays(-1) : DateTime.MinValue;
                        }
                    default:
                        {
                            return Column.End ?? DateTime.MinValue;
                        }
                }
            }
        }

        public DateTime Begin
        {
            get
            {
                // Only progression-only cells take the column's begin date, and every other type
                // reports DateTime.MinValue.
                return Type != CellType.ProgressionOnly ? DateTime.MinValue : Column.Begin ?? DateTime.MinValue;
            }
        }
    }
}
