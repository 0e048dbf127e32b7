using BellaZo.Base.CreateOpenItems.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.CreateOpenItems
{
    /// <summary>
    /// Context function on a main account that uses open items: opens
    /// <see cref="FormCreateOpenItems"/> and creates the open item through the open item service
    /// (418) with the terms of payment of its side: the debit terms for an amount owed to the
    /// client (positive), the credit terms for one the client owes (negative). Then the account is
    /// shown again: open items belong to managed types, which the account management doesn't show.
    /// </summary>
    public sealed class PluginCreateOpenItems : TemplatePluginContextFunctionAccess<IMainAccount>
    {
        public PluginCreateOpenItems()
        {
            AccessPath = "accounting/management/create_open_items";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            CaptionSingular = Resources.MenuCaption;
            Category = ContextFunctionCategory.Create;
            Rank = "base-50_create_50_open_items";
            RestrictToSingleObject = true;
        }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginServiceCreateOpenItem PluginServiceCreateOpenItem { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void Call(IMainAccount account)
        {
            using (var form = new FormCreateOpenItems())
            {
                form.AccountingUnit = PluginModelFacade.Default<IAccountingUnit>();
                form.OpenItemNumber = Util.NextNumber(account.GetAvailableOpenItems());
                form.TermsStart = DateTime.Today;
                if (form.ShowDialog(PluginMenu.MdiParent) != DialogResult.OK)
                {
                    return;
                }
                var terms = form.Amount < decimal.Zero ? form.TermsCredit : form.TermsDebit;
                IOpenItemAccount openItem = null;
                if (PluginTransactionRepeater.Clone(Resources.ActionNameCreate).Start(() =>
                {
                    openItem = PluginServiceCreateOpenItem.CreateOpenItem(account, form.OpenItemNumber, form.OpenItemName, form.OpenItemDescription, form.TermsStart);
                    var unsavedTerms = new TermOfPaymentParser(openItem, terms).GetUnsavedTerms().ToArray();
                    if (unsavedTerms.Any())
                    {
                        PluginModelFacade.Save(unsavedTerms);
                    }
                }))
                {
                    OnDemand(account);
                }
            }
        }

        protected override bool Handle(IMainAccount account) => !account.IsDeleted && account.UseOpenItems;
    }
}
