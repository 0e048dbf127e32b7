// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: the enumerations
// the project's grids set or compare (only the values they use, plus the defaults the grid needs).
namespace C1.Win.C1FlexGrid
{
    using System;

    public enum AllowDraggingEnum { None, Columns }

    /// <summary>MergedRanges are always merged; FixedOnly and RestrictRows also merge equal neighbours in the fixed cells of rows and
    /// columns with AllowMerging; Spill lets long texts run on into empty cells to the right.</summary>
    public enum AllowMergingEnum { None, Custom, FixedOnly, RestrictRows, Spill }

    public enum AllowSortingEnum { None, SingleColumn }

    public enum AutoSearchEnum { None, FromTop, FromCursor }

    public enum CellStyleEnum { Normal, Fixed, Highlight, Frozen, Subtotal0, Subtotal1, GrandTotal }

    public enum CheckEnum { None, Checked, Unchecked, TSChecked, TSUnchecked, TSGrayed }

    public enum DropModeEnum { None, Manual }

    [Flags]
    public enum EditFlags
    {
        None = 0,
        CycleOnDoubleClick = 1,
        ExitOnLeftRightKeys = 2,
        MultiCheck = 4,
        UseMnemonic = 8,
        DelayedCommit = 16,
        UseNumericEditor = 32,
        UseMouseWheel = 64,
        EditOnRequest = 128
    }

    public enum FocusRectEnum { None, Solid }

    public enum GridChangedTypeEnum { CellChanged }

    public enum HighLightEnum { Always, WithFocus }

    public enum HitTestTypeEnum { None, Cell, ColumnHeader, RowHeader, ColumnResize, Checkbox, TreeButton }

    public enum KeyActionEnum { None, MoveDown, MoveAcross, MoveAcrossOut }

    public enum NodeMoveEnum { Last, ChildOf, Down }

    public enum NodeTypeEnum { Parent, FirstChild, LastChild, FirstSibling, NextSibling, PreviousSibling }

    public enum SelectionModeEnum { Default, Cell, Row, RowRange, ListBox }

    [Flags]
    public enum SortFlags { None = 0, Ascending = 1, Descending = 2 }

    public enum TextAlignEnum
    {
        GeneralCenter,
        LeftTop, LeftCenter, LeftBottom,
        CenterTop, CenterCenter, CenterBottom,
        RightTop, RightCenter, RightBottom
    }

    [Flags]
    public enum TreeStyleFlags { None = 0, Lines = 1, Symbols = 2, ButtonBar = 4, Leaf = 8, CompleteLeaf = Lines | Symbols | Leaf }

    public enum VisualStyle { Custom, System }
}
