/*
 * Turns payment instructions that have not been transmitted into forecast accounting circles for a
 * transaction data source. The public query builds every circle once, tags it with this source's
 * id and caption, then files the matching circles under each date-field parameter. Only
 * instructions drawn on an available banking account, and whose open item belongs to that
 * account's mandatory client, become circles.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.AllocationForecast.Properties;
using BellaZo.Payment.Lib;

namespace BellaZo.Payment.AllocationForecast
{
    public sealed class PluginAllocationForecast : PluginTransactionDataSource
    {
        protected sealed override string SourceCaption
        {
            get { return Resources.Caption; }
        }

        protected sealed override string SourceId
        {
            get { return "75D33C6A-1AE7-41E0-960F-8C3E1876E774"; }
        }

        public sealed override AccountingCircleResult GetAccountingCircles(params QueryByDateFieldParameter[] parameters)
        {
            // The list is built once so each parameter filters the same tagged circles; a circle
            // matching several parameters is added under each.
            var accountingCircles = GetAccountingCircles().ToList();
            accountingCircles.SetSourceInformation(this.SourceId, this.SourceCaption);
            var queryResult = new AccountingCircleResult(parameters);
            foreach (var parameter in parameters)
                queryResult.AddRange(parameter, accountingCircles.Where(parameter.Match));
            return queryResult;
        }

        private IEnumerable<AccountingCircle> GetAccountingCircles()
        {
            var accountingUnit = this.PluginModelFacade.GetAvailable<IAccountingUnit>().Default();
            var documentType = this.PluginModelFacade.GetAvailable<IDocumentType>().Default();
            var bankingAccounts = this.PluginModelFacade.GetAvailable<BankingAccount>().ToList();
            var instructions = GetAllocated(bankingAccounts);

            var paymentSettings = this.PluginModelFacade.GetAvailable<PaymentSetting>().ToList();
            var builder = new InstructionAccountingCircleBuilder(accountingUnit, documentType, paymentSettings);
            // The builder may return null for an instruction, and those are dropped.
            return instructions.Select(builder.CreateAccountingCircle).Where(c => c != null).ToList();
        }

        private IEnumerable<Instruction> GetAllocated(IEnumerable<BankingAccount> bankingAccounts)
        {
            return
                this.PluginModelFacade.GetAvailable<Instruction>()
                    .Where(i => IsAllocated(i, bankingAccounts));
        }

        private static bool IsAllocated(Instruction i, IEnumerable<BankingAccount> bankingAccounts)
        {
            // A transmitted instruction is never counted, whatever its account.
            return !i.Transmitted &&
                bankingAccounts.Any(ba => ba.Account == i.Source && i.OpenItem.MandatoryClient == i.Source.MandatoryClient);
        }
    }
}
