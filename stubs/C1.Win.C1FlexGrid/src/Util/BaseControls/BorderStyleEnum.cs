// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: the border styles
// the designers set on the grid.
namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, FixedSingle, Flat, Inset, Sunken3D, XpThemes }
}
