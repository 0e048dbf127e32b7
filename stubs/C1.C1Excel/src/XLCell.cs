// Stand-in for ComponentOne C1Excel's XLCell, written for this project from its callers
// (248 AllokistParser, 385 tabular imports): one cell's value.
namespace C1.C1Excel
{
    public class XLCell
    {
        private readonly XLSheet _sheet;
        private bool _attached;
        private object _value;

        internal XLCell(XLSheet sheet, int row, int col)
        {
            _sheet = sheet;
            Row = row;
            Column = col;
        }

        internal int Row { get; }

        internal int Column { get; }

        /// <summary>
        /// The value as read: string, double, bool or DateTime; null where the cell is empty.
        /// Setting it puts the cell into its sheet.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                if (!_attached)
                {
                    _attached = true;
                    _sheet.Attach(this);
                }
            }
        }

        /// <summary>
        /// The value's text, empty for an empty cell (385 tells blank cells by it).
        /// </summary>
        public override string ToString()
        {
            return _value == null ? string.Empty : _value.ToString();
        }
    }
}
