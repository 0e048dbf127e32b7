using BellaZo.Payment.Lib;
using BellaZo.Payment.Management;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Connectors.Lib;
using System.Linq;

namespace BellaZo.Payment.Management
{
    /// <summary>
    /// Hold arguments for a row in the grid related to a balance.
    /// </summary>
    public class RowArgsBalance : RowArgs
    {
        private bool _accepted;

        /// <summary>
        /// Gets or sets the value indicating whether the row can be accepted or not.
        /// </summary>
        public bool Accepted
        {
            get
            {
                return this._accepted;
            }
            set
            {
                this.SetAccepted(value);
            }
        }

        private void SetAccepted(bool accepted)
        {
            // Unaccepting is always allowed; accepting throws unless CanAccept holds at that
            // moment.
            Condition.IsValidOperationIf(!accepted || this.CanAccept, "Die Zahlungsanweisung kann nicht genehmigt werden.");
            this._accepted = accepted;
        }

        /// <summary>
        /// Gets or sets the value indicating whether the row has a clearing or not.
        /// </summary>
        public bool Allocated { get; set; }

        public SimpleBalance Balance { get; set; }
        public System.Collections.Generic.List<BankingAccount> BankingAccounts { get; set; }

        /// <summary>
        /// Gets the indicator whether the account can be accepted for payment or not. Might not fullfill all required criteria yet.
        /// </summary>
        public bool CanAccept => this.Allocated && this.HasValidClearing && this.HasValidPaying;

        /// <summary>
        /// When a lookup row carries RowArgs in UserData, its value wins over the stored one; the
        /// setter still writes only the local value, so a set may not show on the next get.
        /// </summary>
        public override decimal Clearing { get => ((RowArgs)this.Lookup?.UserData)?.Clearing ?? base.Clearing; set => base.Clearing = value; }
        public Contact Corresponding { get; set; }

        /// <summary>
        /// Same lookup precedence as Clearing.
        /// </summary>
        public override System.DateTime Date { get => ((RowArgs)this.Lookup?.UserData)?.Date ?? base.Date; set => base.Date = value; }

        /// <summary>
        /// Gets the indicator whether the clearing is valid or not.
        /// </summary>
        public bool HasValidClearing => System.Math.Sign(this.Subtotal) == System.Math.Sign(this.Clearing) && System.Math.Abs(this.Subtotal) >= System.Math.Abs(this.Clearing);

        /// <summary>
        /// Gets the indicator whether the value to pay is valid or not.
        /// </summary>
        public bool HasValidPaying => System.Math.Sign(this.Clearing) == System.Math.Sign(this.Paying) && System.Math.Abs(this.Clearing) >= System.Math.Abs(this.Paying);

        /// <summary>
        /// Gets or sets the linked Instruction.
        /// </summary>
        public Instruction Instruction { get; set; }

        /// <summary>
        /// Gets the indicator whether the account is already accepted in the view or not.
        /// </summary>
        public bool IsNewAccepted => this.Accepted && (this.Instruction == null || !this.Instruction.ReadyToExecute);

        /// <summary>
        /// Gets or sets the lookup account.
        /// </summary>
        public C1.Win.C1FlexGrid.Row Lookup { get; set; }

        /// <summary>
        /// Gets the main account.
        /// </summary>
        public IMainAccount MainAccount => this.OpenItem.MainAccount;

        /// <summary>
        /// Gets the mandate.
        /// </summary>
        public IInternalAccount Mandate =>
                this.Balance.Accounts.AreMultiple() ? (IInternalAccount)this.Balance.Accounts[1] : null;

        /// <summary>
        /// Gets the indicator whether the row has been modified.
        /// </summary>
        public bool Modified => (this.Instruction == null) == this.Allocated ||
                   (this.Instruction != null && this.Instruction.Date != this.Date) ||
                   (this.Instruction != null && this.Instruction.Clearing != this.Clearing) ||
                                       (this.Instruction != null && this.Instruction.Paying != this.Paying) ||
                                           (this.Instruction != null && this.Instruction.Source != this.Source) ||
                                           (this.Instruction != null && this.Instruction.TargetAccountNumber != this.Target.Number) ||
                                           (this.Instruction != null && this.Instruction.TargetBankCodeNumber != this.Target.BankCodeNumber) ||
                                           (this.Instruction != null && this.Instruction.TargetBic != this.Target.Bic) ||
                                           (this.Instruction != null && this.Instruction.TargetIban != this.Target.Iban) ||
                                           (this.Instruction != null && this.Instruction.TargetOwner != this.Target.Owner) ||
                                           this.GetAcceptedChanged();

        /// <summary>
        /// True when the accepted flag in the view and the instruction's ReadyToExecute differ; a
        /// missing instruction counts as not ready.
        /// </summary>
        private bool GetAcceptedChanged()
        {
            if (!this.Accepted && this.Instruction?.ReadyToExecute.Equals(true) == true)
            {
                // yes, the UI has not the Instruction accepted, but the Instruction yes
                return true;
            }

            if (this.Accepted)
            {
                // yes, the UI has accepted the Instruction but the Instruction has not
                return this.Instruction?.ReadyToExecute != true;
            }

            return false;
        }

        /// <summary>
        /// Gets the open item.
        /// </summary>
        public IOpenItemAccount OpenItem => (IOpenItemAccount)this.Balance.Account;

        /// <summary>
        /// Same lookup precedence as Clearing.
        /// </summary>
        public override decimal Paying { get => ((RowArgs)this.Lookup?.UserData)?.Paying ?? base.Paying; set => base.Paying = value; }

        /// <summary>
        /// Gets or sets the source account for the transfer.
        /// </summary>
        public IMainAccount Source { get; set; }

        /// <summary>
        /// Gets or sets the related row in the lookup for same customers.
        /// </summary>
        public C1.Win.C1FlexGrid.Row Standard { get; set; }
        public BankContact Target { get; set; }
    }
}
