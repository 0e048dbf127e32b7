using BellaZo.Base.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// A suggestion where a bank movement belongs: to an instruction, an open item or (without an
    /// open item) a main account, with the rating of the evidence found.
    /// </summary>
    public sealed class BankMovementAllocation
    {
        public BankMovementAllocation(BankMovement bankMovement, Instruction instruction, decimal rating)
        {
            BankMovement = bankMovement;
            Instruction = instruction;
            OpenItem = instruction.OpenItem;
            MainAccount = instruction.OpenItem?.MainAccount;
            Rating = rating;
        }

        public BankMovementAllocation(BankMovement bankMovement, IOpenItemAccount openItem, decimal rating)
        {
            BankMovement = bankMovement;
            OpenItem = openItem;
            MainAccount = openItem.MainAccount;
            Rating = rating;
        }

        public BankMovementAllocation(BankMovement bankMovement, IMainAccount mainAccount, decimal rating)
        {
            BankMovement = bankMovement;
            MainAccount = mainAccount;
            Rating = rating;
        }

        public BankMovement BankMovement { get; }

        public Instruction Instruction { get; }

        public IMainAccount MainAccount { get; }

        public IOpenItemAccount OpenItem { get; }

        public decimal Rating { get; }

        public override string ToString()
        {
            return BankMovement + " -> " + ((object)Instruction ?? (object)OpenItem ?? MainAccount) + " (" + Rating.ToString("0.##") + ")";
        }
    }
}
