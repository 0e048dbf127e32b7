using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// Builds the circle an instruction is expected to be booked as: the paying amount between the
    /// open item's main account (with the open item) and the source bank account, on the
    /// instruction's date (today at the earliest); a difference (e.g. a discount) goes to the
    /// client's difference account where the payment settings name one.
    /// </summary>
    public sealed class InstructionAccountingCircleBuilder
    {
        private readonly IAccountingUnit _accountingUnit;
        private readonly IDocumentType _documentType;
        private readonly List<PaymentSetting> _paymentSettings;

        public InstructionAccountingCircleBuilder(IAccountingUnit accountingUnit, IDocumentType documentType, List<PaymentSetting> paymentSettings)
        {
            _accountingUnit = accountingUnit;
            _documentType = documentType;
            _paymentSettings = paymentSettings ?? new List<PaymentSetting>();
        }

        /// <returns>null where the instruction can't be booked (no accounting unit or document type, no source, open item or amount)</returns>
        public AccountingCircle CreateAccountingCircle(Instruction instruction)
        {
            if (_accountingUnit == null || _documentType == null || instruction.Source == null || instruction.OpenItem == null || instruction.Paying == 0m)
            {
                return null;
            }

            var openItem = instruction.OpenItem;
            var mainAccount = openItem.MainAccount;
            var date = instruction.Date.Date.Minimal(DateTime.Today);
            var user = instruction.UserCreation;
            // Paying out clears a credit balance (the open item's account is debited), collecting
            // clears a debit balance (it is credited).
            var side = instruction.Paying < 0m ? AccountingSide.Debit : AccountingSide.Credit;

            var circle = new AccountingCircle(_accountingUnit, null, _documentType, user) { TimeCreation = date };
            circle.Add(side, mainAccount, instruction.Source, instruction.PayingAmount).Add(side, openItem);

            var difference = Math.Abs(instruction.Difference);
            var setting = _paymentSettings.LastOrDefault(s => s.MandatoryClient == openItem.MandatoryClient);
            if (difference != 0m && setting?.Difference != null)
            {
                circle.Add(side, mainAccount, setting.Difference, difference).Add(side, openItem);
            }

            circle.Add(new AccountingCircleData(date, date, openItem.Number ?? string.Empty, instruction.Purpose.LeftMax(100), string.Empty, user) { TimeCreation = date });
            circle.Source.Reference = instruction.Id;
            return circle;
        }
    }
}
