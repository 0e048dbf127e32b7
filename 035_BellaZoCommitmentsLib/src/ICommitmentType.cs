/*
 * Contract for a commitment type that owns commitments as an IParent and names the account types
 * used for booking. SimpleAssignmentStrategy builds commitment choices from AccountType and
 * position choices from AccountTypePositions.
 */
using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Commitments.Lib
{
    public interface ICommitmentType : IUserDeletableObject, IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IChangeableObject, IHistoryObject, INumberNameDescriptionObject, IVersionedDataObject<ICommitmentTypeData>, IParent
    {
        #region properties

        AccountingSide AccountingSide { get; }
        IAccountType AccountType { get; }
        IAccountType AccountTypePositions { get; }
        bool IsAnyOpenItemRequiredToBooking { get; }
        IMandatoryClient MandatoryClient { get; }

        #endregion


        #region methods

        void Add(ICommitment commitment);
        bool Contains(ICommitment commitment);
        IEnumerable<ICommitment> GetAvailableCommitments();
        IEnumerable<ICommitment> GetCommitments();

        #endregion

    }
}
