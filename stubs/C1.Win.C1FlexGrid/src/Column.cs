// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: a grid column
// with its name, caption (the text of the first fixed row), width, data type and format.
namespace C1.Win.C1FlexGrid
{
    using System;

    public class Column : RowCol
    {
        private string _caption = string.Empty;
        private int _width = -1;
        private Type _dataType;
        private string _format;
        private TextAlignEnum? _textAlignFixed;

        internal Column(C1FlexGrid grid) : base(grid)
        {
        }

        public object this[int row]
        {
            get => Grid.GetData(row, Index);
            set => Grid.SetData(row, Index, value);
        }

        public string Name { get; set; } = string.Empty;

        public string Caption
        {
            get
            {
                if (Grid.Rows.Fixed > 0 && Grid.Rows.Count > 0)
                {
                    return Grid.GetData(0, Index)?.ToString() ?? string.Empty;
                }

                return _caption;
            }
            set
            {
                _caption = value ?? string.Empty;
                if (Grid.Rows.Fixed > 0 && Grid.Rows.Count > 0)
                {
                    Grid.SetData(0, Index, _caption);
                }
            }
        }

        public int Width
        {
            get => _width;
            set
            {
                _width = value;
                Grid.OnLayoutChanged();
            }
        }

        public int WidthDisplay
        {
            get => _width >= 0 ? _width : Grid.Cols.DefaultSize;
            set => Width = value;
        }

        /// <summary>Edited texts are converted to this type; bool columns show check boxes; numbers align right.</summary>
        public Type DataType
        {
            get => _dataType;
            set
            {
                _dataType = value;
                Grid.Repaint();
            }
        }

        public string Format
        {
            get => _format ?? string.Empty;
            set
            {
                _format = value;
                Grid.Repaint();
            }
        }

        /// <summary>Alignment in the fixed rows (the headers); TextAlign is the one of the other rows.</summary>
        public TextAlignEnum TextAlignFixed
        {
            get => _textAlignFixed ?? TextAlignEnum.LeftCenter;
            set
            {
                _textAlignFixed = value;
                Grid.Repaint();
            }
        }

        /// <summary>Choices separated by '|'; a column with a list is edited with a drop-down list.</summary>
        public string ComboList { get; set; } = string.Empty;

        public bool AllowDragging { get; set; } = true;

        /// <summary>The order the column was last sorted in by a click on its header, else None.</summary>
        public SortFlags Sort { get; internal set; }

        internal string CaptionValue => _caption;

        internal TextAlignEnum? TextAlignFixedValue => _textAlignFixed;

        public override void Move(int indexNew) => Grid.Cols.Move(Index, indexNew);
    }
}
