/*
 * Loads and stores source/split account pairings, and reconnects the two entries in memory
 * whenever a pairing is read.
 */
using BellaZo.Base.Lib;
using BellaZo.Model.Classes;
using System;

namespace BellaZo.Model.Plugins
{
    public class PluginModelLinkTemplateAccountingRowAccount : MelnoFen.Lib.PluginModel<LinkTemplateAccountingRowAccount>
    {
        public PluginModelLinkTemplateAccountingRowAccount()
        {
            this.Config = Properties.Resources.ConfigLinkTemplateAccountingRowAccount;
            this.AutoLoad = false;
            this.ColumnTimeCreation = "";
            this.ColumnUserCreation = "";
        }

        [global::MelnoFen.Kernel.Attributes.Requirement]
        public MelnoFen.Lib.IPluginModel<AccountingRowAccount> PluginModelAccountingRowAccount { get; set; }

        /// <summary>
        /// Restores the two-way reference between the entries by pointing the source's Split and
        /// the split's Source at each other. Each is assigned only if it does not already point to
        /// that same object.
        /// </summary>
        protected override void AfterSelect(LinkTemplateAccountingRowAccount link)
        {
            if (!object.ReferenceEquals(link.Source.Split, link.Split))
                link.Source.Split = link.Split;
            if (!object.ReferenceEquals(link.Split.Source, link.Source))
                link.Split.Source = link.Source;
        }
        protected override object[] ObjectToInsertParams(LinkTemplateAccountingRowAccount link)
        {
            return new object[] {
                link.Source, link.Split
            };
        }
        /// <summary>
        /// Column 1 is the source and column 2 the split, matching the insert order above. Building
        /// through the constructor runs its validation again on loaded data.
        /// </summary>
        protected override LinkTemplateAccountingRowAccount RowToObject()
        {
            return new LinkTemplateAccountingRowAccount(this.Read<AccountingRowAccount>(1), this.Read<AccountingRowAccount>(2));
        }
    }
}
