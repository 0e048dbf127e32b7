using BellaZo.Base.CreateBalanceDate.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using System.Windows.Forms;

namespace BellaZo.Base.CreateBalanceDate
{
    /// <summary>
    /// Context function on a client: opens <see cref="FormCreateBalanceDate"/>, which proposes the
    /// client's next balance date, and stores the date chosen as a new balance date of the client;
    /// then the client is shown (its page of balance dates lists the new one).
    /// </summary>
    public sealed class PluginCreateBalanceDate : TemplatePluginContextFunctionAccess<IMandatoryClient>
    {
        public PluginCreateBalanceDate()
        {
            AccessPath = "accounting/management/create_balance_date";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            CaptionSingular = Resources.MenuCaption;
            Category = ContextFunctionCategory.Create;
            Rank = "base-50_create_15_balance_date";
            RestrictToSingleObject = true;
        }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void Call(IMandatoryClient mandatoryClient)
        {
            using (var form = new FormCreateBalanceDate { MandatoryClient = mandatoryClient })
            {
                if (form.ShowDialog(PluginMenu.MdiParent) != DialogResult.OK)
                {
                    return;
                }
                var balanceDate = new BalanceDate(mandatoryClient, form.Date);
                if (PluginTransactionRepeater.Clone(Resources.ActionNameCreate).Start(() => PluginModelFacade.Save(balanceDate)))
                {
                    OnDemand(mandatoryClient);
                }
            }
        }

        protected override bool Handle(IMandatoryClient mandatoryClient) => !mandatoryClient.IsDeleted;
    }
}
