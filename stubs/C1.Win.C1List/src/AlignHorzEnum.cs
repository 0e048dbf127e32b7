// Stand-in for ComponentOne C1List's AlignHorzEnum, written for this project from its callers:
// the horizontal alignments that the forms' designer code hands to ComboBoxMelnoFen.Alignments
// (035, 074, 093, 153, 186, 246, 316, 386, 415). Only the values they name.
namespace C1.Win.C1List
{
    public enum AlignHorzEnum
    {
        Left,
        Center,
        LeftEdge,
        Near
    }
}
