using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;

namespace BellaZo.GARVALIA.AssetHistorySheet
{
    /// <summary>
    /// Represents a <see cref="BalanceColumn" />.
    /// </summary>
    public class BalanceColumn
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BellaZo.GARVALIA.AssetHistorySheet.BalanceColumn" /> class.
        /// </summary>
        /// <param name="accountConfigurationType">
        /// <see cref="BellaZo.GARVALIA.Lib.AccountConfigurationType" />, to which the Column is to assigned.
        /// </param>
        /// <param name="columnAccounts">
        /// The <see cref="BellaZo.Base.Lib.IAccount" />s of the Column.
        /// </param>
        public BalanceColumn(AccountConfigurationType accountConfigurationType, IEnumerable<IAccount> columnAccounts)
        {
            // Type and accounts are set only here; the private setters keep them fixed afterwards.
            AccountConfigurationType = accountConfigurationType;
            // The sequence is stored as given, not copied, so a lazy query is evaluated again each
            // time ColumnAccounts is enumerated.
            ColumnAccounts = columnAccounts;
        }

        /// <summary>
        /// Gets the <see cref="BellaZo.GARVALIA.Lib.AccountConfigurationType" />, to which the Column is to assigned.
        /// </summary>
        public AccountConfigurationType AccountConfigurationType { get; private set; }

        /// <summary>
        /// Gets the <see cref="BellaZo.Base.Lib.IAccount" />s of the Column.
        /// </summary>
        public IEnumerable<IAccount> ColumnAccounts { get; private set; }
    }
}
