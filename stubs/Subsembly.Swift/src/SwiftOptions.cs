// Stand-in for Subsembly's SWIFT reader options, written for this project from its caller (305
// passes 0x17F for plain files and 0xFFFF for SWIFT block 4 as numbers, names none); not the real
// library. This stand-in's reader is always lenient (CR LF or LF line ends, any character set, text
// before the first field and between messages skipped), so no option changes how it reads.
using System;

namespace Subsembly.Swift
{
    [Flags]
    public enum SwiftOptions
    {
        None = 0
    }
}
