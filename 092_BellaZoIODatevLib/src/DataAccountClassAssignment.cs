using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// What the mapping view hands on to assign DATEV accounts to account classes: the length of
    /// the class part of the number, the account length and the DATEV accounts chosen.
    /// </summary>
    public class DataAccountClassAssignment
    {
        public DataAccountClassAssignment(byte accountClassLength, byte accountLength, IEnumerable<IDatevAccount> datevAccounts)
        {
            AccountClassLength = accountClassLength;
            AccountLength = accountLength;
            DatevAccounts = datevAccounts ?? new IDatevAccount[0];
        }

        public byte AccountClassLength { get; }

        public byte AccountLength { get; }

        public IEnumerable<IDatevAccount> DatevAccounts { get; }
    }
}
