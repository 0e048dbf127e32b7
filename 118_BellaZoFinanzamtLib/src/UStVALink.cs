/*
 * Ties one main account to a Kennziffer for a year; all three values are set once in the
 * constructor.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Finanzamt.Lib
{
    public class UStVALink : UserDeletableObject
    {
        public UStVALink(IMainAccount account, int kennziffer, int year)
        {
            Account = account;
            Kennziffer = kennziffer;
            Year = year;
        }

        public IMainAccount Account { get; private set; }

        public int Kennziffer { get; private set; }

        public int Year { get; private set; }
    }
}
