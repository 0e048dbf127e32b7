/*
 * Contract for a position inside a commitment, with amount, net or gross type, quantities and
 * accounting-template state, backed by versioned IPositionData. Its assignment methods use
 * AccountingAssignment<Position> of the concrete class rather than IPosition.
 * SimpleAssignmentStrategy uses Commitment.Type.AccountTypePositions and GetAssignments to preload
 * the position's account choices.
 */
using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Commitments.Lib
{
    public interface IPosition : IUserDeletableObject, IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IChangeableObject, IHistoryObject, IVersionedDataObject<IPositionData>, IChild
    {
        #region properties

        decimal Amount { get; }
        AmountType AmountType { get; }
        bool AreAccountingTemplatesComplete { get; }
        ICommitment Commitment { get; }
        bool IsAccountingTemplateComplete { get; }
        bool IsAccountingTemplateSufficient { get; }
        bool IsResolvable { get; }
        bool IsResolved { get; }
        /// <summary>
        /// Quantity, QuantityResolvable and QuantityResolved are counts; the data record stores the
        /// resolved count as ResolvedQuantity.
        /// </summary>
        int Quantity { get; }
        int QuantityResolvable { get; }
        int QuantityResolved { get; }
        string Text { get; }

        #endregion


        #region methods

        void Add(AccountingAssignment<Position> assignment);
        bool Contains(AccountingAssignment<Position> assignment);
        List<AccountingAssignment<Position>> GetAssignments();
        IEnumerable<IOpenItemAccount> GetAvailableOpenItems();
        decimal GetPercentBook();
        decimal GetPercentCalc();
        decimal GetRemainingAmountSplit();
        decimal GetRemainingAmountTotal();
        IMainAccount GetRootAccount();
        AccountingAssignment<Position> GetRootAssignment();
        IMainAccount GetSplitAccount();
        AccountingAssignment<Position> GetSplitAssignment();
        AccountingAssignment<Position> GetStartAssignment();
        bool HasRootAssignment();

        #endregion
    }
}
