// Stand-in for a Word document, written for this project from its caller (266): made from a
// template saved as Word XML (WordprocessingML 2003), with the template's bookmarks and its simple
// fields (w:fldSimple) in document order; a field belongs to every bookmark around it.
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Walks every element in document order and keeps, for each bookmark whose start has been seen
    /// but not its end, the list behind its range, so each fldSimple joins every such list. A
    /// template that is not XML makes Load throw, where Word also makes documents from binary
    /// templates.
    /// </summary>
    public class DocumentClass : Document
    {
        internal const string WordMl = "http://schemas.microsoft.com/office/word/2003/wordml";

        private const string _Aml = "http://schemas.microsoft.com/aml/2001/core";

        private readonly CollectionClass _bookmarks = new CollectionClass();

        private readonly CollectionClass _fields = new CollectionClass();

        internal DocumentClass(string template)
        {
            Name = Path.GetFileName(template);
            var xml = new XmlDocument();
            xml.Load(template);

            var open = new Dictionary<string, List<object>>();
            foreach (XmlElement element in xml.SelectNodes("//*"))
            {
                var type = element.GetAttribute("type", WordMl);
                var id = element.GetAttribute("id", _Aml);
                if (element.LocalName == "annotation" && element.NamespaceURI == _Aml && type == "Word.Bookmark.Start")
                {
                    var fields = new List<object>();
                    open[id] = fields;
                    _bookmarks.Add(new BookmarkClass(element.GetAttribute("name", WordMl), new RangeClass(fields)));
                }
                else if (element.LocalName == "annotation" && element.NamespaceURI == _Aml && type == "Word.Bookmark.End")
                {
                    open.Remove(id);
                }
                else if (element.LocalName == "fldSimple" && element.NamespaceURI == WordMl)
                {
                    var field = new FieldClass(element);
                    _fields.Add(field);
                    foreach (var fields in open.Values)
                    {
                        fields.Add(field);
                    }
                }
            }
        }

        internal string Name { get; }

        public Bookmarks Bookmarks
        {
            get { return _bookmarks; }
        }

        public Fields Fields
        {
            get { return _fields; }
        }
    }
}
