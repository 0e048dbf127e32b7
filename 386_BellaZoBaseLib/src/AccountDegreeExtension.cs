/*
 * Maps an account degree to its display colour: main, internal and open-item degrees get their
 * configured constants.
 */
namespace BellaZo.Base.Lib
{
    using System.Drawing;
    using MelnoFen.Lib;

    public static class AccountDegreeExtension
    {
        public static Color ToColor(this AccountDegree degree)
        {
            switch (degree)
            {
                case AccountDegree.Double:
                    return Constants.ColorMain;
                case AccountDegree.Internal:
                    return Constants.ColorInternal;
                case AccountDegree.OpenItem:
                    return Constants.ColorOpenItem;
            }
            // Undefined and any other unmatched degree fall through to black.
            return Color.Black;
        }
    }
}
