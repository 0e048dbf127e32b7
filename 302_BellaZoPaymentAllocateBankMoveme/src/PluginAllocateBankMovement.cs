/*
 * Context function that creates an open item for one unbooked bank movement. Call asks the
 * allocation suggestion about the movement, passing no balances. It keeps only suggestions that
 * name a main account using open items and have neither an instruction nor an open item, and takes
 * the main account of the highest-rated one. It then shows the form with the movement's purpose
 * and a proposed item number. The open item is created inside a repeatable transaction, starting
 * on the movement's entry date, and the new item is handed to OnDemand.
 */
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.AllocateBankMovements.Properties;
using BellaZo.Payment.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.Payment.AllocateBankMovements
{
    /// <summary>
    /// Context function on an unbooked bank movement that the allocation suggestion matches to a
    /// main account but to none of its open items: opens <see cref="FormNewOpenItemForBankMovement"/>
    /// with the movement's purpose and creates the open item on that main account, starting on
    /// the movement's entry date.
    /// </summary>
    public sealed class PluginAllocateBankMovement : TemplatePluginContextFunction<BankMovement>
    {
        public PluginAllocateBankMovement()
        {
            CaptionSingular = Resources.MenuCaption;
            Category = ContextFunctionCategory.Create;
            Rank = "payment-allocate_bank_movement";
            RestrictToSingleObject = true;
        }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        [Requirement]
        public IPluginServiceCreateOpenItem PluginServiceCreateOpenItem { get; set; }

        [Requirement]
        public IPluginSuggestBankMovementAllocation PluginSuggestBankMovementAllocation { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void Call(BankMovement movement)
        {
            var mainAccount = PluginSuggestBankMovementAllocation
                .Suggest(movement.Account.MandatoryClient, new SimpleBalance[0], movement)
                .Where(a => a.Instruction == null && a.OpenItem == null && a.MainAccount != null && a.MainAccount.UseOpenItems)
                .OrderByDescending(a => a.Rating)
                .Select(a => a.MainAccount)
                .FirstOrDefault();
            // When no suggestion fits, the user is told and nothing is created.
            if (mainAccount == null)
            {
                MessageBoxEx.Show(Resources.MessageNoAccountText, Resources.MenuCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            using (var form = new FormNewOpenItemForBankMovement())
            {
                form.Purpose = movement.PurposeLines;
                // The number is proposed from the open items already on the account. Whatever
                // number the form holds on OK is the one used at creation.
                form.OpenItemNumber = Util.NextNumber(mainAccount.GetAvailableOpenItems());
                if (form.ShowDialog(PluginMenu.MdiParent) != DialogResult.OK)
                {
                    return;
                }
                // Declared outside the transaction so the lambda can assign the created item.
                // OnDemand is reached only when Start reports success.
                IOpenItemAccount openItem = null;
                if (PluginTransactionRepeater.Clone(Resources.ActionNameCreate).Start(() =>
                {
                    openItem = PluginServiceCreateOpenItem.CreateOpenItem(mainAccount, form.OpenItemNumber, form.OpenItemName, form.OpenItemDescription, movement.EntryDate);
                }))
                {
                    OnDemand(openItem);
                }
            }
        }

        /// <summary>
        /// Booked movements are refused, so the function is offered only for unbooked ones.
        /// </summary>
        protected override bool Handle(BankMovement movement) => !movement.Booked;
    }
}
