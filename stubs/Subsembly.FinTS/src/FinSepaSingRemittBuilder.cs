// Stand-in for Subsembly's builder of single SEPA credit transfers (FinTS HKCCS), written for this
// project from its caller (306); not the real library.
namespace Subsembly.FinTS
{
    public sealed class FinSepaSingRemittBuilder : FinSepaOrderBuilder
    {
        public FinSepaSingRemittBuilder(FinContact contact)
            : base(contact, "HKCCS", false, true)
        {
        }
    }
}
