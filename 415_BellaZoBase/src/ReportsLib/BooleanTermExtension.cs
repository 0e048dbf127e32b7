/*
 * Maps a selection index to a BooleanTerm: 0 to And, 1 to Or, and any other index, including
 * negative ones, to NotAssigned.
 */
namespace BellaZo.Base.ReportsLib
{
    public static class BooleanTermExtension
    {
        public static BooleanTerm ToBooleanTerm(this int index)
        {
            switch (index)
            {
                case 0:
                    return BooleanTerm.And;

                case 1:
                    return BooleanTerm.Or;

                default:
                    return BooleanTerm.NotAssigned;
            }
        }
    }
}
