/*
 * Describes one payment term owned by a term-of-payment account: a day count and a non-negative
 * percent. Terms print as "days-percent", and a set of terms prints sorted by days with each term
 * prefixed by "+". The owning account is stored as the base object's Parent and read back through
 * Account.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;

using BellaZo.Base.Lib.Properties;


using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Base.Lib
{
    public class TermOfPayment : UserDeletableObject<IUserCreatedObject>
    {
        public TermOfPayment(ITermOfPaymentAccount account, int days, decimal percent)
            : base((IUserDeletableObject)account)
        {
            // Zero days and a zero percent are allowed; only negative values throw.
            if (days < 0)
                throw new ArgumentException("days");

            if (percent < decimal.Zero)
                throw new ArgumentException("percent");

            Days = days;
            Percent = percent;
        }

        [Display(ResourceType = typeof(Resources), Name = "DisplayNameAccount")]
        public ITermOfPaymentAccount Account
        {
            get { return (ITermOfPaymentAccount)Parent; }
        }
        [Display(ResourceType = typeof(Resources), Name = "DisplayNameDays")]
        public int Days { get; private set; }
        [Display(ResourceType = typeof(Resources), Name = "DisplayNamePercent")]
        public decimal Percent { get; private set; }

        public override string ToString()
        {
            // Percent goes through double "G" formatting in the current culture, so 2.5 prints as
            // "2.5" or "2,5" depending on culture.
            return Days + "-" + ((double)Percent).ToString("G");
        }

        public static string ToString(IEnumerable<TermOfPayment> terms)
        {
            var builder = new StringBuilder();
            foreach (var t in terms.OrderBy(t => t.Days))
            {
                // Every term gets a leading "+", so 30-0 and 10-2 give "+10-2+30-0".
                builder.Append("+" + t);
            }

            return builder.ToString();
        }
    }
}
