using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;

namespace BellaZo.Base.BookLib
{
    /// <summary>
    /// Speichert das Vormerken offener Änderungen zur Buchung auf geschlossenen Geschäftsvorfällen.
    /// </summary>
    public class PendingRequestToBook
    {
        /// <summary>
        /// Speichert das Vormerken offener Änderungen zur Buchung auf geschlossenen Geschäftsvorfällen.
        /// </summary>
        public PendingRequestToBook()
        {
            // A new request has nothing pending: draft, completion and transfer are all null.
            this.IsDraftModeRequested = false;
        }

        /// <summary>
        /// Entwurf, der bei der nächsten Buchung ersetzt werden soll.
        /// </summary>
        public AccountingCircle DraftToReplace { get; private set; }
        /// <summary>
        /// Angeforderte Öffnung liegt aktiv vor.
        /// </summary>
        public bool IsCompletionPending => this.ToComplete.IsNotNull();
        /// <summary>
        /// Entwurfsmodus für folgende Buchung angefordert.
        /// </summary>
        public bool IsDraftModeRequested { get; set; }
        /// <summary>
        /// Ein zu ersetzender Entwurf ist vorgemerkt.
        /// </summary>
        public bool IsDraftToReplacePending => this.DraftToReplace.IsNotNull();
        /// <summary>
        /// Angeforderte Zuordnung liegt aktiv vor.
        /// </summary>
        public bool IsTransferPending => this.ToTransfer.IsNotNull();
        /// <summary>
        /// Geschäftsvorfall, dessen Öffnung bei der nächsten Buchung geschlossen werden soll.
        /// </summary>
        public AccountingCircle ToComplete { get; private set; }

        private AccountingRowAccount ToTransfer { get; set; }

        /// <summary>
        /// Liefert die vorgemerkte Zuordnung der Konten zurück - 
        /// bei unaufgeteilten Buchungszeilen als einzelne Buchungszeile, bei aufgeteilten Buchungszeilen als zwei separate, vollständige Zeilen.
        /// </summary>
        public IEnumerable<AccountingRow> GetToTransfer()
        {
            // Requires a pending transfer, and rows split on both sides are not supported.
            Condition.IsValidOperationIf(this.ToTransfer.IsNotNull());
            Condition.IsValidOperationIf(!this.ToTransfer.AccountingRow.HasSplitOnBothSides());
            AccountingCircle accountingCircle = ((AccountingCircleRow)this.ToTransfer.AccountingRow).AccountingCircle;
            AccountingSide side = this.ToTransfer.Side;
            // The moved accounts are rebuilt on the opposite side, so the assignment swaps sides.
            AccountingSide sideOpposite = side.Switch();
            decimal amount = this.ToTransfer.AccountingRow.Amount;
            decimal quantity = this.ToTransfer.AccountingRow.Quantity;
            // A split on the opposite side is folded back into the row, e.g. amount 100 with a 40
            // split gives 140.
            if (this.ToTransfer.AccountingRow.HasSplit(sideOpposite))
            {
                AccountingRow firstSplit = this.ToTransfer.AccountingRow.GetSplit(sideOpposite);
                amount += firstSplit.Amount;
                quantity += firstSplit.Quantity;
            }

            AccountingCircleRow row = new AccountingCircleRow(accountingCircle, amount, this.ToTransfer.AccountingRow.AccountingUnit, quantity);
            AccountingRowAccount selfSplit = null;
            foreach (AccountingRowAccount account in this.ToTransfer.AccountingRow.GetAccountingRowAccountsBySide(side))
            {
                AccountingRowAccount newAccount = row.Add(sideOpposite, account.Account);
                if (account.Split != null)
                {
                    selfSplit = newAccount;
                }
            }

            // Without a split on the transferred side one merged row is enough.
            if (!this.ToTransfer.AccountingRow.HasSplit(side))
            {
                return new AccountingCircleRow[] { row };
            }

            AccountingCircleRow firstFormerSplit = (AccountingCircleRow)this.ToTransfer.AccountingRow.GetSplit(side);
            AccountingCircleRow formerSplitRow = new AccountingCircleRow(accountingCircle, firstFormerSplit.Amount, firstFormerSplit.AccountingUnit, firstFormerSplit.Quantity);
            AccountingRowAccount entrySplit = null;
            // Accounts carrying a Source mark the split's entry side, so they are remembered to be
            // linked back.
            foreach (AccountingRowAccount account in firstFormerSplit.GetAccountingRowAccountsBySide(this.ToTransfer.Side))
            {
                AccountingRowAccount newAccount = formerSplitRow.Add(sideOpposite, account.Account);
                if (account.Source != null)
                {
                    entrySplit = newAccount;
                }
            }

            // If either end of the split link is missing, only the main row is returned and the
            // split row is dropped.
            if ((selfSplit == null) || (entrySplit == null))
            {
                return new AccountingCircleRow[] { row };
            }

            // Both links are set so the two rows point at each other as split and source.
            selfSplit.Split = entrySplit;
            entrySplit.Source = selfSplit;
            return new AccountingCircleRow[] { row, formerSplitRow };
        }

        /// <summary>
        /// Vormerkung, dass der angegebene Entwurf bei der nächsten Buchung entfernt werden soll.
        /// </summary>
        public void SetDraftToReplace(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");
            // Only drafts may be set for replacement.
            Condition.ArgumentIs(accountingCircle, c => c.IsDraft(), nameof(accountingCircle), "");

            this.DraftToReplace = accountingCircle;
        }

        /// <summary>
        /// Vormerkung, dass die angegebene Zuordnung bei der nächsten Buchung durchgeführt werden soll.
        /// </summary>
        public void SetToTransfer(AccountingRowAccount toTransfer)
        {
            Condition.ArgumentIsNotNull(toTransfer, nameof(toTransfer));
            this.ToTransfer = toTransfer;
        }

        /// <summary>
        /// Vormerkung, dass die angegebene Öffnung folgt und daher geschlossen werden muss bei der nächsten Buchung.
        /// </summary>
        public void SetToComplete(AccountingCircle toComplete)
        {
            Condition.ArgumentIsNotNull(toComplete, nameof(toComplete));
            // Only a circle that can complete its internal accounts is accepted.
            Condition.ArgumentIs(toComplete, circle => circle.CanCompleteInternalAccounts(), nameof(toComplete), "");

            this.ToComplete = toComplete;
        }         
    }
}
