/*
 * Marks a percent account for the ZM rows, with the ZMArt that ZmGenerator.GetArt checks.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Finanzamt.Lib
{
    public class ZMLink : UserDeletableObject
    {
        public ZMArt Art;

        public IMainAccount PercentAccount;

        public ZMLink(IMainAccount percentAccount, ZMArt art)
        {
            Art = art;
            PercentAccount = percentAccount;
        }
    }
}
