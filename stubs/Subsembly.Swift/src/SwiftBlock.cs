// Stand-in for a block of a SWIFT message, written for this project from its caller (305 takes the
// text of block 4); not the real library.
namespace Subsembly.Swift
{
    public sealed class SwiftBlock
    {
        public SwiftBlock(string tag, string value)
        {
            Tag = tag;
            Value = value;
        }

        /// <summary>
        /// "1" basic header, "2" application header, "3" user header, "4" text, "5" trailer.
        /// </summary>
        public string Tag { get; }

        /// <summary>
        /// Everything between the colon after the tag and the block's closing brace.
        /// </summary>
        public string Value { get; }
    }
}
