// Stand-in for Subsembly's builder of postdated single SEPA direct debits (FinTS HKDSE), written for
// this project from its caller (306); not the real library.
namespace Subsembly.FinTS
{
    public sealed class FinSepaSubmitPostdatedSingDirDebBuilder : FinSepaOrderBuilder
    {
        public FinSepaSubmitPostdatedSingDirDebBuilder(FinContact contact)
            : base(contact, "HKDSE", true, true)
        {
        }
    }
}
