/*
 * Builds forecast accounting circles for a mandatory client from the items still open on its
 * banking accounts. OpenBankingAccountElementFilter gathers these items through injected
 * delegates: unbooked bank movements, nonzero open-item balances, the allocations computed from
 * both, and transmitted instructions that no allocation covers. It wraps each item in an
 * OpenBankingAccountElement. OpenBankingAccountElementAccountingCircleBuilder takes those elements
 * through its own delegate, sends allocations and instructions to separate circle builders, and
 * tags each group with its source. Every public Func field must be assigned before the public
 * methods run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.BankingAccountForecast.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.BankingAccountForecast
{
    /// <summary>
    /// Turns open elements into accounting circles, with allocation circles first and instruction
    /// circles after them.
    /// </summary>
    public sealed class OpenBankingAccountElementAccountingCircleBuilder
    {
        /// <summary>
        /// Called once for each inner builder, so one run of
        /// GetOpenBankingAccountElementAccountingCircles calls it twice.
        /// </summary>
        public Func<IAccountingUnit> ReceiveDefaultAccountingUnit;
        /// <summary>
        /// Typically wired to OpenBankingAccountElementFilter.GetOpenBankingAccountElements, whose
        /// signature it matches.
        /// </summary>
        public Func<IMandatoryClient, List<OpenBankingAccountElement>> ReceiveOpenBankingAccountElements;

        public List<AccountingCircle> GetOpenBankingAccountElementAccountingCircles(IMandatoryClient mandatoryClient, IDocumentType documentType, PaymentSetting settings, User current)
        {
            // The list is fetched once and then filtered twice, so each element goes to exactly
            // one branch through IsAllocation or IsOpenInstruction.
            var openBankingAccountElements = this.ReceiveOpenBankingAccountElements(mandatoryClient);
            var circles = new List<AccountingCircle>();

            var allocationCircles = this.CreateAllocationAccountingCircles(
                documentType,
                openBankingAccountElements.Where(oe => oe.IsAllocation),
                settings,
                current).ToList();

            // Each circle in this group gets the same source identifier and caption, so consumers
            // can tell bank-movement circles from instruction circles.
            allocationCircles.SetSourceInformation("B319EBBE-3DCD-4C6A-A28E-EE6227B621D0", Resources.CaptionBankMovement);

            circles.AddRange(allocationCircles);

            var instructionCircles = this.CreateInstructionAccountingCircles(
                documentType,
                openBankingAccountElements.Where(oe => oe.IsOpenInstruction),
                settings).ToList();

            instructionCircles.SetSourceInformation("78BB0F46-13EE-4A15-A598-6C14585EC7C7", Resources.CaptionInstruction);

            circles.AddRange(instructionCircles);

            return circles;
        }

        private IEnumerable<AccountingCircle> CreateAllocationAccountingCircles(
            IDocumentType documentType,
            IEnumerable<OpenBankingAccountElement> allocationItems,
            PaymentSetting settings,
            User current)
        {
            // The current user is passed only to the bank-movement builder. The instruction
            // builder does not receive it.
            var builder = new BankMovementAccountingCircleBuilder(this.ReceiveDefaultAccountingUnit(), documentType, current);

            // CreateCircles returns a keyed collection, and only its non-null values are kept as
            // circles.
            return builder
                .CreateCircles(
                    allocationItems.Select(oe => oe.BankMovementAllocation),
                    settings).Values
                .Where(c => c != null);
        }

        private IEnumerable<AccountingCircle> CreateInstructionAccountingCircles(
            IDocumentType documentType,
            IEnumerable<OpenBankingAccountElement> instructionItems,
            PaymentSetting settings)
        {
            // The builder expects a list of settings, so the single setting is wrapped in a
            // one-item list.
            var builder = new InstructionAccountingCircleBuilder(this.ReceiveDefaultAccountingUnit(), documentType, new List<PaymentSetting> { settings });

            // Each instruction is turned into a circle one by one, and instructions that produce
            // no circle (null) are dropped.
            return instructionItems
                .Select(oe => oe.Instruction)
                .Select(builder.CreateAccountingCircle)
                .Where(circle => circle != null)
                .ToList();
        }
    }

    /// <summary>
    /// Works out which banking items are still open, using data supplied entirely by the assigned
    /// delegates.
    /// </summary>
    public sealed class OpenBankingAccountElementFilter
    {
        /// <summary>
        /// Receives the open bank movements and nonzero open-item balances and returns the
        /// allocations between them.
        /// </summary>
        public Func<IMandatoryClient, List<BankMovement>, List<SimpleBalance>, List<BankMovementAllocation>> ReceiveAllocations;
        public Func<IMandatoryClient, List<BankMovement>> ReceiveBankMovements;
        public Func<IMandatoryClient, List<BankingAccount>> ReceiveBankingAccounts;
        public Func<IMandatoryClient, List<Instruction>> ReceiveOpenTransmittedInstructions;
        public Func<QueryByDateParameter[], SimpleBalanceResult> ReceiveSimpleBalances;

        public List<OpenBankingAccountElement> GetOpenBankingAccountElements(IMandatoryClient mandatoryClient)
        {
            // The order matters here because the allocations need both the open movements and the
            // balances computed just before them.
            var instructions = this.ReceiveOpenTransmittedInstructions(mandatoryClient);
            var allBankMovements = this.ReceiveOpenBankMovements(mandatoryClient);
            var balances = this.GetOpenItemBalances(mandatoryClient);
            var allocations = this.ReceiveAllocations(mandatoryClient, allBankMovements, balances);

            // Only instructions that some allocation already references count as allocated, and
            // only these are removed from the transmitted instructions.
            var openInstructions = GetOpenInstructions(
                instructions,
                allocations
                    .Where(a => a.Instruction != null)
                    .Select(a => a.Instruction)
                    .ToArray());

            // OpenBankingAccountElement defines no equality of its own, so Union compares by
            // reference. Because every instance is new, every allocation and every open
            // instruction is kept.
            return allocations
                .Select(a => new OpenBankingAccountElement(a))
                .Union(openInstructions.Select(i => new OpenBankingAccountElement(i)))
                .ToList();
        }

        /// <summary>
        /// Fetches real-data balances for the distinct accounts behind the client's banking
        /// accounts, with one query parameter for each account type.
        /// </summary>
        private IEnumerable<SimpleBalance> GetBankingAccountBalances(IMandatoryClient mandatoryClient)
        {
            var accounts = this.ReceiveBankingAccounts(mandatoryClient)
                .Select(ba => ba.Account)
                .Distinct()
                .ToArray();

            // With no accounts, an empty array is returned and the balance delegate is never
            // called.
            if (accounts.None())
            {
                return new SimpleBalance[0];
            }

            var accountTypes = new List<QueryByDateParameter>();

            // For example, three accounts of two types produce two QueryByDateParameter entries.
            foreach (var accountGroup in accounts.GroupBy(a => a.Type))
            {
                var accountFilter = new QueryByDateParameter(mandatoryClient)
                {
                    TransactionData = TransactionDataEnum.RealData
                };

                accountFilter.Add(new AccountFilter(accountGroup));
                accountTypes.Add(accountFilter);
            }

            return this.ReceiveSimpleBalances(accountTypes.ToArray());
        }

        /// <summary>
        /// Removes allocated instructions source by source, comparing each group only with the
        /// allocated instructions that share its Source.
        /// </summary>
        private static IEnumerable<Instruction> GetOpenInstructions(IEnumerable<Instruction> instructions, Instruction[] allocatedInstructions)
        {
            var openInstructions = new List<Instruction>();

            foreach (var accountGroup in instructions.GroupBy(i => i.Source))
            {
                var bankingAccount = accountGroup.Key;
                var currentAllocatedInstructions = allocatedInstructions.Where(i => i.Source == bankingAccount).ToList();
                var noCircleType = accountGroup.ToList();
                var result = GetOpenInstructionsByBankingAccount(noCircleType, currentAllocatedInstructions);
                openInstructions.AddRange(result);
            }

            return openInstructions;
        }

        /// <summary>
        /// Except also removes duplicates, so an instruction listed twice comes back once.
        /// </summary>
        private static IEnumerable<Instruction> GetOpenInstructionsByBankingAccount(IEnumerable<Instruction> instructions, IEnumerable<Instruction> allocatedInstructions)
        {
            return instructions.Except(allocatedInstructions);
        }

        /// <summary>
        /// Queries real-data balances for every open-item type available to the client and keeps
        /// only nonzero amounts.
        /// </summary>
        private List<SimpleBalance> GetOpenItemBalances(IMandatoryClient mandatoryClient)
        {
            var accountTypes = new List<QueryByDateParameter>();

            foreach (var accountGroup in mandatoryClient.GetAvailableOpenItemTypes())
            {
                var accountFilter = new QueryByDateParameter(mandatoryClient)
                {
                    TransactionData = TransactionDataEnum.RealData
                };

                accountFilter.Add(new AccountFilter(accountGroup, false));
                accountTypes.Add(accountFilter);
            }

            return this.ReceiveSimpleBalances(accountTypes.ToArray())
                .Where(b => b.Amount != 0m)
                .ToList();
        }

        /// <summary>
        /// Keeps, for each known banking account, only the movements that come after the last
        /// booked movement.
        /// </summary>
        private List<BankMovement> ReceiveOpenBankMovements(IMandatoryClient mandatoryClient)
        {
            var bankMovements = new List<BankMovement>();
            var bankMovementByAccountGroups = this.ReceiveBankMovements(mandatoryClient).GroupBy(bm => bm.Account);
            var bankingAccounts = this.ReceiveBankingAccounts(mandatoryClient);

            // Without banking accounts, the balance query is skipped and the result is empty.
            if (bankingAccounts.Any())
            {
                var bankingAccountBalances = this.GetBankingAccountBalances(mandatoryClient).ToList();

                foreach (var balanceGroup in bankMovementByAccountGroups)
                {
                    var bankingAccount = balanceGroup.Key;

                    // Movements on accounts that are not in the banking-account list are ignored.
                    if (bankingAccounts.None(ba => ba.Account == bankingAccount))
                    {
                        continue;
                    }

                    // Takes the last Id, after OrderById, among movements already assigned to a
                    // circle. If none has a CircleId, the default value of Id is used.
                    var maxBooked = balanceGroup
                        .Where(bm => bm.CircleId.HasValue)
                        .OrderById()
                        .Select(bm => bm.Id)
                        .LastOrDefault();

                    // Uses the account's balance LastChange, or DateTime.MinValue when there is no
                    // balance. SingleOrDefault throws if two balances share the account.
                    var lastBooked = bankingAccountBalances.SingleOrDefault(b => b.Account == bankingAccount)
                        .GetIfNotNull(b => b.LastChange, DateTime.MinValue);

                    // Example: Ids 5 to 8 where 5 and 6 have a CircleId give maxBooked 6.
                    // Movements 7 and 8 are kept only if their EntryDate is on or after
                    // lastBooked.
                    bankMovements.AddRange(
                        balanceGroup.Where(
                            bm => bm.Id > maxBooked
                            && bm.EntryDate >= lastBooked));


                }
            }

            return bankMovements;
        }
    }

    /// <summary>
    /// Holds either an allocation or an instruction, depending on which constructor was used.
    /// </summary>
    public sealed class OpenBankingAccountElement
    {
        private readonly BankMovementAllocation _bankMovementAllocation;
        private readonly Instruction _instruction;

        public OpenBankingAccountElement(Instruction instruction)
        {
            this._instruction = instruction;
        }

        public OpenBankingAccountElement(BankMovementAllocation bankMovementAllocation)
        {
            this._bankMovementAllocation = bankMovementAllocation;
        }

        public BankMovementAllocation BankMovementAllocation
        {
            get
            {
                return this._bankMovementAllocation;
            }
        }

        public Instruction Instruction
        {
            get
            {
                return this._instruction;
            }
        }

        public bool IsAllocation
        {
            get
            {
                return this._bankMovementAllocation != null;
            }
        }

        /// <summary>
        /// True whenever no allocation is held, so this is always the exact opposite of
        /// IsAllocation.
        /// </summary>
        public bool IsOpenInstruction
        {
            get
            {
                return this._bankMovementAllocation == null;
            }
        }
    }
}
