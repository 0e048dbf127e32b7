using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// Builds the circles bank movements are expected to be booked as, from their allocations: the
    /// movement's amount between the allocated main account (with its open item, where one is
    /// allocated) and the bank account, on the movement's entry date; for an allocated instruction
    /// its difference goes to the client's difference account.
    /// </summary>
    public sealed class BankMovementAccountingCircleBuilder
    {
        private readonly IAccountingUnit _accountingUnit;
        private readonly IDocumentType _documentType;
        private readonly User _user;

        public BankMovementAccountingCircleBuilder(IAccountingUnit accountingUnit, IDocumentType documentType, User user)
        {
            _accountingUnit = accountingUnit;
            _documentType = documentType;
            _user = user;
        }

        /// <returns>Each allocation with its circle; null where it can't be booked</returns>
        public Dictionary<BankMovementAllocation, AccountingCircle> CreateCircles(IEnumerable<BankMovementAllocation> allocations, PaymentSetting paymentSetting)
        {
            var result = new Dictionary<BankMovementAllocation, AccountingCircle>();
            foreach (var allocation in allocations)
            {
                result[allocation] = CreateCircle(allocation, paymentSetting);
            }
            return result;
        }

        private AccountingCircle CreateCircle(BankMovementAllocation allocation, PaymentSetting paymentSetting)
        {
            var movement = allocation.BankMovement;
            var mainAccount = allocation.OpenItem?.MainAccount ?? allocation.MainAccount;
            if (_accountingUnit == null || _documentType == null || mainAccount == null || movement.Amount == 0m)
            {
                return null;
            }

            var date = movement.EntryDate.Date;
            // Money coming in clears a debit balance (the account is credited), money going out a
            // credit balance.
            var side = movement.Amount > 0m ? AccountingSide.Credit : AccountingSide.Debit;
            var circle = new AccountingCircle(_accountingUnit, null, _documentType, _user) { TimeCreation = date };
            var row = circle.Add(side, mainAccount, movement.Account, Math.Abs(movement.Amount));
            if (allocation.OpenItem != null)
            {
                row.Add(side, allocation.OpenItem);
            }

            var instruction = allocation.Instruction;
            if (instruction != null && instruction.Difference != 0m && paymentSetting?.Difference != null)
            {
                circle.Add(side, mainAccount, paymentSetting.Difference, Math.Abs(instruction.Difference)).Add(side, allocation.OpenItem);
            }

            var text = string.IsNullOrWhiteSpace(movement.CorrespondentName) ? movement.Purpose : movement.CorrespondentName;
            circle.Add(new AccountingCircleData(date, movement.ValueDate.Date, allocation.OpenItem?.Number ?? string.Empty, (text ?? string.Empty).Replace("\n", " ").LeftMax(100), movement.Purpose, _user) { TimeCreation = date });
            circle.Source.Reference = movement.Id;
            return circle;
        }
    }
}
