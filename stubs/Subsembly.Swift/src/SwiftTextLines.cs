// Stand-in for Subsembly's SWIFT text lines, written for this project from its caller (305's DTAZV
// builder hands the ordering party's name in them); not the real library. SWIFT and DTAZV take
// text in lines of 35 characters: the text is split at its line breaks and longer lines are wrapped
// at 35 characters, between words where possible.
using System;
using System.Collections.Generic;

namespace Subsembly.Swift
{
    public sealed class SwiftTextLines
    {
        public const int LineLength = 35;

        public SwiftTextLines(string text)
        {
            var lines = new List<string>();
            foreach (var paragraph in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                var rest = paragraph.Trim();
                while (rest.Length > LineLength)
                {
                    var cut = rest.LastIndexOf(' ', LineLength);
                    if (cut <= 0)
                        cut = LineLength;
                    lines.Add(rest.Substring(0, cut).TrimEnd());
                    rest = rest.Substring(cut).TrimStart();
                }

                if (rest.Length > 0)
                    lines.Add(rest);
            }

            Lines = lines.ToArray();
        }

        public string[] Lines { get; }

        public override string ToString() => string.Join(Environment.NewLine, Lines);
    }
}
