/*
 * Suggests where bank movements should be allocated, in two passes. First it pairs movements with
 * the client's open instructions, keeping only pairs rated at least 0.95 and giving each movement
 * at most one instruction. Movements still unmatched are then compared with the client's unlocked
 * main accounts and with their open-item balances changed within 60 days before the earliest of
 * those movements. The best candidate per movement is kept if it rates at least 0.1. Ratings come
 * from InstructionEvidence and AccountEvidence.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Connectors.Lib;
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Payment.SuggestBankMovementAllocation
{
    public sealed class PluginSuggestBankMovementAllocation : global::MelnoFen.Kernel.Classes.Plugin, IPluginSuggestBankMovementAllocation
    {
        [Requirement] public IPluginContactFacade PluginContactFacade { get; set; }
        [Requirement] public IPluginModelFacade PluginModelFacade { get; set; }

        const int _OPEN_ITEM_SPAN_DAYS = 60;

        public IEnumerable<BankMovementAllocation> Suggest(IMandatoryClient mandatoryClient, IEnumerable<SimpleBalance> openItemBalances, params BankMovement[] bankMovements)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, "mandatoryClient");

            var result = SuggestBankMovementAllocationsToInstructions(mandatoryClient, bankMovements).ToList();
        
            var movementsWithInstructionsAllocated = result.Select(allocation => allocation.BankMovement).ToList();
            // Except compares by BankMovement equality and also drops duplicate movements passed
            // in.
            var movementsWithNoInstructionsAllocated = bankMovements.Except(movementsWithInstructionsAllocated).ToArray();

            // The account pass is skipped when nothing is left, because it calls Min, which throws
            // on an empty sequence.
            var suggestionsForAccounts = movementsWithNoInstructionsAllocated.Any()
                ? SuggestAllocationsForAccounts(mandatoryClient, movementsWithNoInstructionsAllocated, openItemBalances)
                : Array.Empty<BankMovementAllocation>();
            
            // Union drops allocations that are equal to one already in the instruction results.
            return result.Union(suggestionsForAccounts).ToList();
        }

        public IEnumerable<Instruction> GetInstructionsAllocatedToBankMovement(IMandatoryClient mandatoryClient, params BankMovement[] bankMovements)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, "mandatoryClient");
            // Only unbooked movements are accepted here; Suggest does not apply this check.
            Condition.ArgumentsAre(bankMovements, m => !m.Booked, "bankMovements");

            var allocations = this.SuggestBankMovementAllocationsToInstructions(mandatoryClient, bankMovements);
            return allocations.Select(a => a.Instruction);
        }

        /// <summary>
        /// An evidence that carries an open item is allocated to that item; otherwise it is
        /// allocated to the main account alone.
        /// </summary>
        static BankMovementAllocation CreateAllocation(AccountEvidence evidence)
        {
            if (evidence.OpenItem != null)
            {
                return new BankMovementAllocation(evidence.Movement, evidence.OpenItem, evidence.Rating);
            }
            else
            {
                return new BankMovementAllocation(evidence.Movement, evidence.MainAccount, evidence.Rating);
            }
        }

        DataBaseBankMovementAllocation CreateDatabase(IMandatoryClient client, DateTime lowerBound, IEnumerable<SimpleBalance> openItemBalances)
        {
            var dataBase = new DataBaseBankMovementAllocation();
            var accountContactMappings = this.PluginContactFacade.GetAvailableAccountContactMappings();

            // Balances changed before lowerBound are dropped, the rest are grouped by the main
            // account of their open-item account, and locked accounts are removed. A balance whose
            // account is not an IOpenItemAccount makes the cast throw.
            var groupedOpenItems =
                from balance in openItemBalances
                where balance.LastChange.Date >= lowerBound
                group balance by MainAccount(balance)
                    into balanceGroup
                    where !balanceGroup.Key.IsLocked
                    select balanceGroup;

            foreach (var group in groupedOpenItems)
            {
                var mainAccount = group.Key;

                Contact person;
                // A missing mapping is not an error: the account is still added with whatever
                // contact TryGetValue leaves, which for a standard dictionary is null.
                accountContactMappings.TryGetValue(mainAccount, out person);
                dataBase.Add(mainAccount, person, group);
            }

            // Unlocked accounts that use open items but have no recent balances are added with an
            // empty list, so they can still win on the account-level rating. Except keeps accounts
            // already added from being added twice, which would throw.
            var usedMainAccounts = (from m in client.GetAvailableMainAccounts()
                                    where m.UseOpenItems && !m.IsLocked
                                    select m).Except(dataBase.MainAccounts).ToList();

            foreach (var mainAccount in usedMainAccounts)
            {
                Contact contact;
                accountContactMappings.TryGetValue(mainAccount, out contact);
                dataBase.Add(
                    mainAccount,
                    contact,
                    Array.Empty<SimpleBalance>());
            }

            return dataBase;
        }

        static BankMovementAllocation FindBestMatch(Instruction instruction, IEnumerable<BankMovement> bankMovements)
        {
            InstructionEvidence bestMatch = null;

            foreach (var m in bankMovements)
            {
                var evidence = new InstructionEvidence(m, instruction);
                // Strict comparison keeps the earlier movement when ratings tie.
                bestMatch = bestMatch == null || bestMatch.Rating < evidence.Rating ? evidence : bestMatch;
            }

            // With no movements, or a best rating under 0.95, the instruction gets no allocation.
            if (bestMatch == null || bestMatch.Rating < new decimal(0.95)) return null;

            return new BankMovementAllocation(bestMatch.Movement, bestMatch.Instruction, bestMatch.Rating);
        }

        IEnumerable<Instruction> GetOpenInstructions(IMandatoryClient mandatoryClient)
        {
            return this.GetOpenInstructions().Where(i => ((IAccount)i.Source).MandatoryClient == mandatoryClient);
        }

        IEnumerable<Instruction> GetOpenInstructions()
        {
            return this.PluginModelFacade.GetAvailable<Instruction>().Where(i => i.IsOpen);
        }

        static IMainAccount MainAccount(SimpleBalance openItemBalance)
        {
            return ((IOpenItemAccount)openItemBalance.Account).MainAccount;
        }

        IEnumerable<BankMovementAllocation> SuggestAllocationsForAccounts(IMandatoryClient mandatoryClient,
            BankMovement[] bankMovements, IEnumerable<SimpleBalance> openIBalances)
        {
            var result = new List<BankMovementAllocation>();
            // For example, an earliest entry at 14:00 on day D gives a lower bound of midnight on
            // day D minus 60.
            var earliestMovement = bankMovements.Min(m => m.EntryDate);
            earliestMovement = earliestMovement.Subtract(new TimeSpan(_OPEN_ITEM_SPAN_DAYS, 0, 0, 0));
            var lowerBound = earliestMovement.Date;
            var dataBase = this.CreateDatabase(mandatoryClient, lowerBound, openIBalances);

            foreach (var movement in bankMovements)
            {
                AccountEvidence bestMatch = null;

                foreach (var account in dataBase.MainAccounts)
                {
                    // The account-level evidence is scored first. Each balance is then tried on a
                    // clone of it, so that evidence is never altered. In both comparisons a tie
                    // keeps the candidate found earlier.
                    var evidence = new AccountEvidence(movement, account, dataBase.GetContact(account));
                    bestMatch = bestMatch == null || bestMatch.Rating < evidence.Rating ? evidence : bestMatch;

                    foreach (var balance in dataBase.GetBalances(account))
                    {
                        var clone = evidence.Clone() as AccountEvidence;
                        clone.Balance = balance;
                        bestMatch = bestMatch.Rating >= clone.Rating ? bestMatch : clone;
                    }
                }

                // bestMatch stays null when the database holds no accounts.
                if (bestMatch != null && bestMatch.Rating >= new decimal(0.1))
                {
                    result.Add(CreateAllocation(bestMatch));
                }
            }

            return result;
        }

        IEnumerable<BankMovementAllocation> SuggestBankMovementAllocationsToInstructions(IMandatoryClient mandatoryClient,
            IEnumerable<BankMovement> bankMovements)
        {
            // Instructions are worked through a queue so that an instruction displaced from a
            // movement can be matched again later.
            var openInstructions = new Queue<Instruction>(this.GetOpenInstructions(mandatoryClient));
            var allocations = new Dictionary<BankMovement, BankMovementAllocation>();

            while (openInstructions.Any())
            {
                var instruction = openInstructions.Dequeue();
                var currentBestMatch = FindBestMatch(instruction, bankMovements);

                if (currentBestMatch == null) continue;

                if (allocations.ContainsKey(currentBestMatch.BankMovement))
                {
                    var previousBestMatchOfMovement = allocations[currentBestMatch.BankMovement];

                    // For example, if A rated 0.96 on movement M and B then rates 0.98 on M, B
                    // takes M and A is requeued. An equal or lower rating leaves the stored
                    // allocation unchanged.
                    if (previousBestMatchOfMovement.Instruction != instruction &&
                        previousBestMatchOfMovement.Rating < currentBestMatch.Rating)
                    {
                        allocations[currentBestMatch.BankMovement] = currentBestMatch;
                        openInstructions.Enqueue(previousBestMatchOfMovement.Instruction);
                    }
                }
                else
                {
                    allocations.Add(currentBestMatch.BankMovement, currentBestMatch);
                }
            }

            // Each instruction is enqueued again only after losing its single allocation. As a
            // result, every movement holds at most one instruction, and every instruction holds at
            // most one movement.
            return allocations.Values;
        }
    }
}
