using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.BankingFacade.Properties;
using BellaZo.Payment.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.Payment.BankingFacade
{
    /// <summary>
    /// The exchange with the banks: an export goes, per banking type of the instructions' source
    /// accounts, to the bank data exchange of that type, which prepares it and then executes it
    /// (or cancels it where nothing could be prepared); the instructions sent are stored as
    /// transmitted. New movements of a banking account come from the exchange of its type; the
    /// ones not yet stored are stored, and open instructions they execute are marked executed.
    /// </summary>
    public sealed class PluginBankingFacade : Plugin, IPluginBankingFacade
    {
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginPayment PluginPayment { get; set; }

        [Requirement]
        public IPluginSuggestBankMovementAllocation PluginSuggestBankMovementAllocation { get; set; }

        public ExportResult Export(IEnumerable<Instruction> instructions)
        {
            Condition.ArgumentIsNotNull(instructions, nameof(instructions));
            var result = new ExportResult();
            var bankingAccounts = PluginModelFacade.GetAvailable<BankingAccount>();
            foreach (var group in instructions.GroupBy(i => bankingAccounts.LastOrDefault(a => a.Account == i.Source)?.BankingType))
            {
                if (group.Key == null)
                {
                    foreach (var instruction in group)
                    {
                        result.AddFailure(instruction, string.Format(Resources.ErrorTextNoBankingAccount, instruction.Source));
                    }
                    continue;
                }

                var exchange = GetExchange(group.Key.Value);
                if (exchange == null)
                {
                    foreach (var instruction in group)
                    {
                        result.AddFailure(instruction, string.Format(Resources.ErrorTextNoBankDataExchange, group.Key.Value));
                    }
                    continue;
                }

                var prepared = exchange.PrepareExport(group.ToList());
                foreach (var info in prepared.GetFailed())
                {
                    result.Add(info);
                }
                foreach (var info in prepared.GetSkipped())
                {
                    result.AddSkipped(new[] { info.Instruction }, info.Error);
                }
                if (!exchange.HasPreparedExport())
                {
                    continue;
                }
                if (!prepared.GetPrepared().Any())
                {
                    exchange.CancelPreparedExport();
                    continue;
                }

                var executed = exchange.ExecutePreparedExport();
                result.Merge(executed);
                SaveOrders(executed);
            }
            return result;
        }

        public IEnumerable<BankMovement> UpdateMovements(BankingAccount bankingAccount)
        {
            Condition.ArgumentIsNotNull(bankingAccount, nameof(bankingAccount));
            var exchange = GetExchange(bankingAccount.BankingType);
            if (exchange == null)
            {
                return new BankMovement[0];
            }

            var stored = PluginModelFacade.Select<BankMovement>(m => m.Account == bankingAccount.Account);
            var movements = exchange.GetMovements(bankingAccount)
                .Where(m => !stored.Any(s => IsSame(s, m)))
                .ToArray();
            if (movements.None())
            {
                return movements;
            }
            PluginModelFacade.Save(movements);

            foreach (var movement in movements)
            {
                foreach (var instruction in PluginSuggestBankMovementAllocation.GetInstructionsAllocatedToBankMovement(bankingAccount.Account.MandatoryClient, movement))
                {
                    PluginPayment.CreateExecution(instruction, movement);
                }
            }
            return movements;
        }

        private IPluginBankDataExchange GetExchange(BankingType bankingType)
        {
            return Kernel.GetPlugins<IPluginBankDataExchange>().FirstOrDefault(e => e.BankingType == bankingType);
        }

        /// <summary>
        /// A movement read again (e.g. from a statement file read twice) is the stored one.
        /// </summary>
        private static bool IsSame(BankMovement stored, BankMovement read)
        {
            return stored.EntryDate.Date == read.EntryDate.Date
                   && stored.ValueDate.Date == read.ValueDate.Date
                   && stored.Amount == read.Amount
                   && stored.Balance == read.Balance
                   && stored.CorrespondentBankAccountNumber == read.CorrespondentBankAccountNumber
                   && stored.Purpose == read.Purpose;
        }

        /// <summary>
        /// Each instruction sent or written is stored as transmitted: when, for which day and
        /// where (the file or the bank access).
        /// </summary>
        private void SaveOrders(ExportResult executed)
        {
            var now = DateTime.Now;
            var orders = executed.GetSucceeded()
                .Where(info => !info.Instruction.Transmitted)
                .GroupBy(info => info.Instruction)
                .Select(g => g.Last())
                .Select(info => new InstructionOrder(info.Instruction, now, info.ExecutionDate, info.Group ?? string.Empty))
                .ToArray();
            if (orders.Any())
            {
                PluginModelFacade.Save(orders);
            }
        }
    }
}
