/*
 * Persists account-circle templates together with their rows, row accounts and split pairings.
 * Loading circles also triggers loading their rows. Save writes parents before children: first the
 * circle, then each row followed by that row's accounts. Only after that does it write one pairing
 * for each account whose Split is set.
 */
using BellaZo.Base.Lib;
using BellaZo.Model.Classes;
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;

namespace BellaZo.Model.Plugins
{
    public sealed class PluginModelTemplateAccountingCircle : PluginModelDeletable<TemplateAccountingCircle>, IPluginModelTemplateAccountingCircle
    {
        public PluginModelTemplateAccountingCircle()
        {
            this.Config = Properties.Resources.ConfigTemplateAccountingCircle;
            this.AutoLoad = false;
        }
        public void Save(TemplateAccountingCircle templateAccountingCircle)
        {
            if (templateAccountingCircle == null) throw new ArgumentNullException(nameof(templateAccountingCircle));

            PluginModelFacadeUnsafe.Save(new TemplateAccountingCircle[] { templateAccountingCircle });

            foreach (TemplateAccountingRow templateAccountingRow in templateAccountingCircle.Rows)
            {
                PluginModelFacadeUnsafe.Save(new TemplateAccountingRow[] { templateAccountingRow });
                foreach (AccountingRowAccount accountingRowAccount in templateAccountingRow.GetAccountingRowAccounts())
                {
                    PluginModelFacadeUnsafe.Save(new AccountingRowAccount[] { accountingRowAccount });
                }
            }

            // Pairings are written in a second pass, so both accounts of every pair have already
            // been saved. Accounts without a Split get no pairing. Each pairing is validated by
            // its constructor, so a mismatched pair throws after the earlier saves have already
            // been issued.
            foreach (AccountingRowAccount accountingRowAccount in templateAccountingCircle.Rows.SelectMany(r => r.GetAccountingRowAccounts().Where(ara => ara.Split != null)))
            {
                PluginModelFacadeUnsafe.Save(new LinkTemplateAccountingRowAccount[] { new LinkTemplateAccountingRowAccount(accountingRowAccount, accountingRowAccount.Split) });
            }
        }
        protected override object[] ObjectToInsertParams(TemplateAccountingCircle templateAccountingCircle)
        {
            return new object[] { templateAccountingCircle.MandatoryClient };
        }
        /// <summary>
        /// Every loaded circle gets the facade's default accounting unit. Only the mandatory client
        /// in column 1 is read from the record.
        /// </summary>
        protected override TemplateAccountingCircle RowToObject()
        {
            return new TemplateAccountingCircle(PluginModelFacade.Default<IAccountingUnit>(), Read<IMandatoryClient>(1));
        }
        protected override void UpdateDependedData()
        {
            base.Load<TemplateAccountingRow>();
        }
    }
}
