// Stand-in for Subsembly's builder of postdated single SEPA credit transfers (FinTS HKCSE), written
// for this project from its caller (306 uses it when the bank offers it and the date meets the lead
// time); not the real library.
namespace Subsembly.FinTS
{
    public sealed class FinSepaSubmitPostdatedSingRemittBuilder : FinSepaOrderBuilder
    {
        public FinSepaSubmitPostdatedSingRemittBuilder(FinContact contact)
            : base(contact, "HKCSE", false, true)
        {
        }
    }
}
