using System.Collections;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.Management;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.CreateInventoryCard
{
    /// <summary>
    /// Creates an inventory card of an exclusive asset of the proceeding chosen in the asset
    /// management window (menu Constants.MENU_CREATE_INVENTORY_CARD, right
    /// ACCESS_INVENTORY_CARD_CREATE): the dialog asks for the asset, number, name and description;
    /// the card (an item under the asset, without an account of its own) and its data are stored
    /// and shown in the window.
    /// </summary>
    public sealed class PluginCreateInventoryCard : PluginFunction
    {
        public PluginCreateInventoryCard()
        {
            Caption = Properties.Resources.Caption;
        }

        public override bool Enabled => PluginAuth.Access(Lib.Constants.ACCESS_INVENTORY_CARD_CREATE);

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public Lib.IPluginManagement PluginManagement { get; set; }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public override void Call(ArrayList context)
        {
            // The management window (one at a time) whose menu holds this function.
            var proceeding = (PluginManagement as PluginFunctionForm<FormGeneralizedAssetsAccountingManagement>)?.GetForms().FirstOrDefault()?.SelectedProceeding;
            if (proceeding == null)
            {
                return;
            }
            using (var form = new FormCreateInventoryCard())
            {
                form.Text = Properties.Resources.Caption;
                form.Set(proceeding, null);
                if (form.ShowDialog(PluginMdi.MdiParent) == DialogResult.OK)
                {
                    var parent = form.ValueParentAssessmentItem;
                    var inventoryCard = new AssessmentItem(proceeding, parent, null, ContainerType.None, false);
                    var inventoryCardData = new AssessmentItemData(inventoryCard, form.ValueNumber, form.ValueName, form.ValueDescription, null, true, true);
                    inventoryCard.Add(inventoryCardData);
                    using (var scope = new TransactionScope())
                    {
                        PluginModelFacade.Save((IAssessmentItemBase)inventoryCard);
                        PluginModelFacade.Save(inventoryCardData);
                        scope.Complete();
                    }
                    PluginManagement.Show(inventoryCard);
                }
            }
        }

        public override void Init()
        {
            PluginAuth.Define(Lib.Constants.ACCESS_INVENTORY_CARD, Properties.Resources.AccessCaptionBase, string.Empty);
            PluginAuth.Define(Lib.Constants.ACCESS_INVENTORY_CARD_CREATE, Properties.Resources.AccessCaption, Properties.Resources.AccessDescription, (sender, e) => OnEnabledChanged());
            ((IPluginFunctionExtensible)PluginManagement).Define(Lib.Constants.MENU_MANAGEMENT_NEW, Properties.Resources.MenuCaptionNew);
            ((IPluginFunctionExtensible)PluginManagement).Register(Lib.Constants.MENU_CREATE_INVENTORY_CARD, this);
        }
    }
}
