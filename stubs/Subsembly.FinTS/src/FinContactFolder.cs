// Stand-in for Subsembly's folder of FinTS contacts, written for this project from its callers (318
// hands a new or a one-contact folder to FinAdmin); not the real library.
using System.Collections.ObjectModel;

namespace Subsembly.FinTS
{
    public sealed class FinContactFolder : Collection<FinContact>
    {
    }
}
