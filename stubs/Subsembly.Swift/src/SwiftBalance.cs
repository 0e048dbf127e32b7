// Stand-in for a SWIFT balance, written for this project from its caller (305 takes the running
// balance's DecValue as each movement's balance); not the real library.
using System;

namespace Subsembly.Swift
{
    public sealed class SwiftBalance
    {
        public SwiftBalance(decimal decValue, DateTime date, string currency)
        {
            DecValue = decValue;
            Date = date;
            Currency = currency;
        }

        /// <summary>
        /// Signed: a debit balance is negative.
        /// </summary>
        public decimal DecValue { get; }

        public DateTime Date { get; }

        public string Currency { get; }

        public override string ToString() => DecValue.ToString("0.00") + " " + Currency;
    }
}
