/*
 * Offers a context action on generator cells that turns one cell's amount into a single-part
 * balance and passes it to the injected transfer-balance service. The attribute below wires
 * CanTransfer as the guard and Transfer as the action.
 */
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.Mapping.TransferCell
{
    [ContextFunction(typeof(GeneratorCell), Resources = typeof(Properties.Resources), Caption = "MenuCaption", CanExecute = nameof(CanTransfer), Execute = nameof(Transfer), Category = ContextFunctionCategory.Development, Rank = "base-40_book_40_transfer_balance")]
    public sealed class PluginTransferCell : Plugin
    {
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransferBalance PluginTransferBalance { get; set; }

        /// <summary>
        /// Offered only for a nonzero number cell on a main account whose type resolves to a single
        /// account type; empty and ignored cells carry no amount to transfer.
        /// </summary>
        public bool CanTransfer(GeneratorCell cell)
            => (cell.Account is IMainAccount) && cell.Account.Type.GetSet().IsSingle() && (cell.Type != CellType.Empty) && (cell.Type != CellType.Ignored) && (cell.Value != 0);

        public void Transfer(GeneratorCell cell)
        {
            var column = cell.Column;
            // The balance takes its period and account from the cell, and its assessment and
            // transaction data from the cell's column, in the model's default accounting unit.
            var sideballance = new SimpleBalance(PluginModelFacade.Default<IAccountingUnit>(), column.Assessment, cell.Begin, cell.End, cell.Account, column.TransactionData);
            // The row factor scales the cell value, so a factor of -1 on a value of 250 yields
            // -250.
            var value = cell.Row.Factor * cell.Value;
            sideballance.Add(new SimpleBalance.Part(value, PluginModelFacade.Default<IAccountingUnit>(), value, DateTime.MinValue, DateTime.MinValue, false, false));
            PluginTransferBalance.Transfer(sideballance);
        }
    }
}
