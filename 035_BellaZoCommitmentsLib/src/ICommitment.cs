/*
 * Contract for a commitment: a versioned, user-created and user-deletable record that belongs to
 * an ICommitmentType through Type and holds positions and accounting assignments. Its versioned
 * data is ICommitmentData, whose document and accounting fields reappear here as read-only
 * properties. SimpleAssignmentStrategy reads Type.AccountType and GetAssignments to build and
 * preload the account choices for a commitment.
 */
using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Commitments.Lib
{
    public interface ICommitment : IUserDeletableObject, IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IChangeableObject, IHistoryObject, INumberNameDescriptionObject, IVersionedDataObject<ICommitmentData>, IChild
    {
        #region properties

        DateTime AccountingDate { get; }
        string AccountingMemo { get; }
        string AccountingText { get; }
        decimal Amount { get; }
        bool AreAllAccountingTemplatesComplete { get; }
        bool AreAllAccountingTemplatesSufficient { get; }
        DateTime DocumentDate { get; }
        string DocumentNumber { get; }
        IDocumentType DocumentType { get; }
        bool IsAccountingTemplateComplete { get; }
        bool IsAccountingTemplateSufficient { get; }
        bool IsAnyOpenItemRequiredToBooking { get; }
        bool IsResolved { get; }
        ICommitmentType Type { get; }
        IMandatoryClient MandatoryClient { get; }

        #endregion


        #region events

        /// <summary>
        /// The event argument carries the added IPosition.
        /// </summary>
        event EventHandler<TypedEventArgs<IPosition>> AddedPosition;

        #endregion


        #region methods

        /// <summary>
        /// Add and Contains come in pairs, one for positions and one for assignments keyed to
        /// ICommitment.
        /// </summary>
        void Add(AccountingAssignment<ICommitment> assignment);
        void Add(IPosition position);
        bool Contains(IPosition position);
        bool Contains(AccountingAssignment<ICommitment> assignment);
        IAccount GetAssignedAccount();
        AccountingAssignment<ICommitment> GetAssignment();
        List<AccountingAssignment<ICommitment>> GetAssignments();
        IEnumerable<IOpenItemAccount> GetAvailableOpenItems();
        IEnumerable<IPosition> GetAvailablePositions();
        IEnumerable<IPosition> GetPositions();
        IEnumerable<IPosition> GetResolvablePositions();
        /// <summary>
        /// Root, split and plain assignment getters all return
        /// AccountingAssignment&lt;ICommitment&gt;, matching the list from GetAssignments.
        /// </summary>
        AccountingAssignment<ICommitment> GetRootAssignment();
        IMainAccount GetSplitAccount();
        decimal GetSplitAmount(decimal amountGross);
        AccountingAssignment<ICommitment> GetSplitAssignment();
        decimal GetSplitPercent();
        bool HasRootAssignment();

        #endregion
    }
}
