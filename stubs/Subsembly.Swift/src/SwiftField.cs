// Stand-in for a field of a SWIFT message, written for this project from its caller (305 compares
// the account field's content with the banking account); not the real library.
namespace Subsembly.Swift
{
    public sealed class SwiftField
    {
        public SwiftField(string tag, string content)
        {
            Tag = tag;
            Content = content;
        }

        /// <summary>
        /// The tag without colons, e.g. "25", "61", "60F".
        /// </summary>
        public string Tag { get; }

        /// <summary>
        /// The text after the tag; the lines of a field of several lines are joined with "\n".
        /// </summary>
        public string Content { get; }

        public override string ToString() => ":" + Tag + ":" + Content;
    }
}
