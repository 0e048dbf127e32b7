/*
 * Versioned data of an ICommitmentType holding the accounting side and two account types, one for
 * commitments and one for positions, each labelled from Resources.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BellaZo.Base.Lib;
using BellaZo.Commitments.Lib.Properties;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Commitments.Lib
{
    public interface ICommitmentTypeData : IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IChangeableObject, IHistoryObject, INumberNameDescriptionObject, ITagHolderObject
    {
        #region properties

        [Display(ResourceType = typeof(Resources), Name = "DisplayNameCommitmentTypeAccountingSide")]
        AccountingSide AccountingSide { get; }

        [Display(ResourceType = typeof(Resources), Name = "DisplayNameCommitmentTypeAccountTypeCommitment")]
        IAccountType AccountType { get; }

        [Display(ResourceType = typeof(Resources), Name = "DisplayNameCommitmentTypeAccountTypePosition")]
        IAccountType AccountTypePositions { get; }

        /// <summary>
        /// Back link to the owning type, with no Display attribute.
        /// </summary>
        ICommitmentType Type { get; }

        #endregion
    }
}
