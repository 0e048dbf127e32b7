// Stand-in for Subsembly's builder of postdated multiple SEPA direct debits (FinTS HKDME), written
// for this project from its caller (306 falls back to it when single direct debits are not
// offered); not the real library.
namespace Subsembly.FinTS
{
    public sealed class FinSepaSubmitPostdatedMultDirDebBuilder : FinSepaOrderBuilder
    {
        public FinSepaSubmitPostdatedMultDirDebBuilder(FinContact contact)
            : base(contact, "HKDME", true, false)
        {
        }

        /// <summary>
        /// Whether the bank books each debit of the order on its own when asked to.
        /// </summary>
        public bool SingleBookgAllowed => BankParamSegment?.SingleBookingAllowed ?? false;
    }
}
