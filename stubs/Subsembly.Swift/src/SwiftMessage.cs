// Stand-in for Subsembly's SWIFT message in blocks, written for this project from its caller (305
// reads a file that starts with "{" in chunks of 65536 bytes and takes the text of every block 4);
// not the real library. A block is "{tag:value}", where the value may hold nested blocks (headers 3
// and 5); the blocks of several messages in one file follow each other.
using System;
using System.Collections.Generic;
using System.IO;

namespace Subsembly.Swift
{
    public sealed class SwiftMessage
    {
        private readonly MemoryStream _bytes = new MemoryStream();
        private readonly List<SwiftBlock> _blocks = new List<SwiftBlock>();

        /// <summary>
        /// The complete blocks read so far, in order; a block cut off by the end of a chunk comes
        /// with the chunk that completes it.
        /// </summary>
        public IList<SwiftBlock> Blocks => _blocks.AsReadOnly();

        /// <summary>
        /// Reads up to maxCount bytes from the stream and takes in the blocks completed by them.
        /// </summary>
        /// <returns>The number of bytes read; 0 at the end of the stream.</returns>
        public int Read(Stream stream, int maxCount)
        {
            var buffer = new byte[Math.Max(1, maxCount)];
            var count = stream.Read(buffer, 0, buffer.Length);
            _bytes.Write(buffer, 0, count);
            Parse(SwiftText.Decode(_bytes.GetBuffer(), (int)_bytes.Length));
            return count;
        }

        private void Parse(string text)
        {
            _blocks.Clear();
            var position = 0;
            while ((position = text.IndexOf('{', position)) >= 0)
            {
                var colon = text.IndexOf(':', position);
                var end = FindClosingBrace(text, position);
                if (colon < 0 || end < 0)
                    return;
                if (colon > end)
                {
                    position = end + 1;
                    continue;
                }

                _blocks.Add(new SwiftBlock(text.Substring(position + 1, colon - position - 1), text.Substring(colon + 1, end - colon - 1)));
                position = end + 1;
            }
        }

        private static int FindClosingBrace(string text, int open)
        {
            var depth = 0;
            for (var i = open; i < text.Length; i++)
            {
                if (text[i] == '{')
                    depth++;
                else if (text[i] == '}' && --depth == 0)
                    return i;
            }

            return -1;
        }
    }
}
