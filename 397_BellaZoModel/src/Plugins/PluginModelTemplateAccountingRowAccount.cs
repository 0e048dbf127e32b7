/*
 * Stores and loads the individual accounts of template rows, recording each entry's row, side,
 * account and text. Once these entries are loaded, their pairings are loaded, and that links split
 * entries to their sources.
 */
using BellaZo.Base.Lib;
using BellaZo.Model.Classes;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Model.Plugins
{
    public class PluginModelTemplateAccountingRowAccount : PluginModelDeletable<AccountingRowAccount>
    {
        public PluginModelTemplateAccountingRowAccount()
        {
            this.Config = Properties.Resources.ConfigTemplateAccountingRowAccount;
            AutoLoad = false;
        }

        [global::MelnoFen.Kernel.Attributes.Requirement]
        public MelnoFen.Lib.IPluginModel<TemplateAccountingRow> PluginModelTemplateAccountingRow { get; set; }

        /// <summary>
        /// The Contains check keeps an entry from being added to its row twice when it is selected
        /// again.
        /// </summary>
        protected override void AfterSelect(AccountingRowAccount accountingRowAccount)
        {
            if (!accountingRowAccount.AccountingRow.Contains(accountingRowAccount))
                accountingRowAccount.AccountingRow.Add(accountingRowAccount);
        }
        protected override object[] ObjectToInsertParams(AccountingRowAccount accountingRowAccount)
        {
            // Side is stored as the enum member name in lower case, and a null Text is stored as
            // an empty string.
            return new object[] {
                accountingRowAccount.AccountingRow, accountingRowAccount.Side.ToString().ToLower(), accountingRowAccount.Account, accountingRowAccount.Text ?? string.Empty
            };
        }
        protected override AccountingRowAccount RowToObject()
        {
            return new AccountingRowAccount(this.Read<TemplateAccountingRow>(1), this.Read<IAccount>(3), this.ReadEnum<AccountingSide>(2)) { Text = ReadString(4) };
        }
        protected override void UpdateDependedData()
        {
            base.Load<LinkTemplateAccountingRowAccount>();
        }
    }
}
