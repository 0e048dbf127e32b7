// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: what rows and
// columns have in common.
namespace C1.Win.C1FlexGrid
{
    using System.Windows.Forms;

    public abstract class RowCol
    {
        private bool _visible = true;
        private bool _allowEditing = true;
        private bool _allowMerging;
        private CellStyle _style;
        private CellStyle _styleOwned;

        internal RowCol(C1FlexGrid grid)
        {
            Grid = grid;
        }

        public int Index => IndexValue;

        public object UserData { get; set; }

        public virtual bool Visible
        {
            get => _visible;
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    Grid.OnLayoutChanged();
                }
            }
        }

        public bool AllowEditing
        {
            get => _allowEditing;
            set => _allowEditing = value;
        }

        public bool AllowMerging
        {
            get => _allowMerging;
            set
            {
                _allowMerging = value;
                Grid.Repaint();
            }
        }

        public CellStyle Style
        {
            get => _style;
            set
            {
                _style = value;
                Grid.Repaint();
            }
        }

        /// <summary>The style of this row or column alone: a new one (taking over the attributes of a shared style) on first use.</summary>
        public CellStyle StyleNew
        {
            get
            {
                if (_style == null || _style != _styleOwned)
                {
                    var style = Grid.Styles.Add(string.Empty);
                    style.MergeWith(_style);
                    _styleOwned = style;
                    _style = style;
                }

                return _style;
            }
        }

        public virtual TextAlignEnum TextAlign
        {
            get => _style?.GetTextAlign() ?? TextAlignEnum.GeneralCenter;
            set => StyleNew.TextAlign = value;
        }

        /// <summary>The control that edits the cells of this column instead of the grid's text box.</summary>
        public Control Editor { get; set; }

        internal C1FlexGrid Grid { get; }

        internal int IndexValue { get; set; }

        internal bool VisibleValue => _visible;

        public abstract void Move(int indexNew);
    }
}
