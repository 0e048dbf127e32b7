// Stand-in for a Word bookmark, written for this project from its caller (266): its name and the
// range it marks.
namespace Microsoft.Office.Interop.Word
{
    public class BookmarkClass : Bookmark
    {
        internal BookmarkClass(string name, Range range)
        {
            Name = name;
            Range = range;
        }

        public string Name { get; }

        public Range Range { get; }
    }
}
