/*
 * Holds one Kennziffer's result, with separate Source and Split amounts.
 */
namespace BellaZo.Finanzamt.Lib
{
    public class UStVASubtotal
    {
        public int Kennziffer;

        public decimal Source;

        public decimal Split;
    }
}
