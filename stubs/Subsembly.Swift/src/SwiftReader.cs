// Stand-in for Subsembly's SWIFT text reader, written for this project from its caller (305 hands
// it a plain MT940 file stream or the text of a SWIFT block 4 and passes it to a
// SwiftStatementReader); not the real library. It splits the text into fields: a field starts with
// a line ":tag:" (two digits and an optional letter), following lines belong to it; a line "-" ends
// a message. Text outside fields is skipped.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Subsembly.Swift
{
    public sealed class SwiftReader
    {
        private static readonly Regex FieldStart = new Regex("^:([0-9]{2}[A-Z]?):(.*)$", RegexOptions.CultureInvariant);

        private readonly List<SwiftField> _fields = new List<SwiftField>();
        private int _position;

        public SwiftReader(string text, SwiftOptions options)
        {
            Options = options;
            Split(text ?? string.Empty);
        }

        /// <summary>
        /// Reads the stream to its end (it is not closed).
        /// </summary>
        public SwiftReader(Stream stream, SwiftOptions options)
        {
            Options = options;
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                Split(SwiftText.Decode(memory.GetBuffer(), (int)memory.Length));
            }
        }

        public SwiftOptions Options { get; }

        /// <summary>
        /// The next field, or null at the end.
        /// </summary>
        internal SwiftField ReadField() => _position < _fields.Count ? _fields[_position++] : null;

        internal SwiftField PeekField() => _position < _fields.Count ? _fields[_position] : null;

        private void Split(string text)
        {
            string tag = null;
            var lines = new List<string>();

            foreach (var rawLine in text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'))
            {
                var line = rawLine.TrimEnd();
                var match = FieldStart.Match(line);
                if (match.Success)
                {
                    Add(tag, lines);
                    tag = match.Groups[1].Value;
                    lines.Add(match.Groups[2].Value);
                }
                else if (line == "-" || line.StartsWith("-}"))
                {
                    Add(tag, lines);
                    tag = null;
                }
                else if (tag != null)
                {
                    lines.Add(line);
                }
            }

            Add(tag, lines);
        }

        private void Add(string tag, List<string> lines)
        {
            if (tag != null)
            {
                // Blank lines at the end of a field (e.g. before the next message) are not content.
                while (lines.Count > 1 && lines[lines.Count - 1].Length == 0)
                    lines.RemoveAt(lines.Count - 1);
                _fields.Add(new SwiftField(tag, string.Join("\n", lines)));
            }

            lines.Clear();
        }
    }
}
