using System;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// How far a bank movement is the execution of an instruction, rated from 0 to 1: only a
    /// movement on the instruction's source account counts; the amount is the instruction's (0.5),
    /// the end-to-end reference is the instruction's uid (0.5), the other party's account is the
    /// target's IBAN (0.3), the open item's number stands in the purpose (0.15), the movement lies
    /// within ten days from the instruction's date (0.05).
    /// </summary>
    public sealed class InstructionEvidence
    {
        public InstructionEvidence(BankMovement movement, Instruction instruction)
        {
            Movement = movement;
            Instruction = instruction;
        }

        public Instruction Instruction { get; }

        public BankMovement Movement { get; }

        public decimal Rating
        {
            get
            {
                if (Movement.Account != Instruction.Source)
                {
                    return 0m;
                }
                var rating = 0m;
                if (Movement.Amount == Instruction.Paying)
                {
                    rating += 0.5m;
                }
                if (!string.IsNullOrWhiteSpace(Instruction.Uid) && Movement.EndToEndId == Instruction.Uid)
                {
                    rating += 0.5m;
                }
                if (!string.IsNullOrWhiteSpace(Instruction.TargetIban)
                    && string.Equals(Movement.CorrespondentBankAccountNumber.Replace(" ", string.Empty), Instruction.TargetIban.Replace(" ", string.Empty), StringComparison.OrdinalIgnoreCase))
                {
                    rating += 0.3m;
                }
                var number = Instruction.OpenItem?.Number;
                if (!string.IsNullOrWhiteSpace(number) && Movement.Purpose.IndexOf(number.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    rating += 0.15m;
                }
                if (Movement.EntryDate >= Instruction.Date.Date.AddDays(-1) && Movement.EntryDate <= Instruction.Date.Date.AddDays(10))
                {
                    rating += 0.05m;
                }
                return Math.Min(rating, 1m);
            }
        }
    }
}
