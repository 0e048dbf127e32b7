// Stand-in for ComponentOne C1Excel's sheet collection, written for this project from its callers
// (248 AllokistParser, 385 PluginImportFileTabularAccount): the sheets of a book by index.
using System.Collections.Generic;

namespace C1.C1Excel
{
    public class XLSheetCollection
    {
        private readonly List<XLSheet> _sheets = new List<XLSheet>();

        internal XLSheetCollection()
        {
        }

        /// <summary>
        /// The sheet at the 0-based index; an index past the last sheet throws.
        /// </summary>
        public XLSheet this[int index] => _sheets[index];

        /// <summary>
        /// Adds an empty sheet at the end and returns it.
        /// </summary>
        public XLSheet Add()
        {
            var sheet = new XLSheet();
            _sheets.Add(sheet);
            return sheet;
        }

        internal void Clear()
        {
            _sheets.Clear();
        }
    }
}
