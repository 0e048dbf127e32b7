using BellaZo.Base.Lib;

namespace BellaZo.Payment.Management
{
    /// <summary>
    /// Hold arguments for a row in the grid.
    /// </summary>
    public class RowArgs
    {
        public virtual decimal Clearing { get; set; }
        public virtual System.DateTime Date { get; set; }
        /// <summary>
        /// Positive when less is paid than cleared; the difference counts as discount.
        /// </summary>
        public decimal Discount => this.Clearing - this.Paying;
        public IOpenItemAccount OpenItem { get; set; }
        public virtual decimal Paying { get; set; }

        /// <summary>
        /// Null when nothing is cleared, since the ratio would divide by zero; otherwise discount
        /// as percent of clearing, one decimal. Clearing 200, paying 190 gives discount 10 and 5.0.
        /// </summary>
        public decimal? Percent
            => this.Clearing == 0M
                ? null as decimal?
                : System.Math.Round(this.Discount * 100M / this.Clearing, 1);
        public decimal Remain => this.Subtotal - this.Clearing;

        /// <summary>
        /// Gets the indicator whether the account is a debit account or not. A credit account can not be paid.
        /// </summary>
        public AccountingSide Side => this.Subtotal > 0M ? AccountingSide.Debit : AccountingSide.Credit;
        public C1.Win.C1FlexGrid.CellStyle Style { get; set; }
        public decimal Subtotal { get; set; }
    }
}
