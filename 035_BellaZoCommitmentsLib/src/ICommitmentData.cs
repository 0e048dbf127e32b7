/*
 * Versioned data behind an ICommitment, carrying the document and accounting fields, with
 * Commitment as the link back to its owner. Display attributes take labels from the Resources
 * class, and DisplayFormat d renders both dates in the short date pattern.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BellaZo.Base.Lib;
using BellaZo.Commitments.Lib.Properties;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Commitments.Lib
{
    public interface ICommitmentData : IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IChangeableObject, IHistoryObject, INumberNameDescriptionObject, ITagHolderObject
    {
        [Display(ResourceType = typeof(Resources), Name = "DisplayNameCommitmentAccountingDate")]
        [DisplayFormat(DataFormatString = "d")]
        DateTime AccountingDate { get; }

        [Display(ResourceType = typeof(Resources), Name = "DisplayNameCommitmentAccountingMemo")]
        string AccountingMemo { get; }

        [Display(ResourceType = typeof(Resources), Name = "DisplayNameCommitmentAccountingText")]
        string AccountingText { get; }

        /// <summary>
        /// Has no Display attribute, so it carries no resource label and is the back link rather
        /// than a shown field.
        /// </summary>
        ICommitment Commitment { get; }

        [Display(ResourceType = typeof(Resources), Name = "DisplayNameCommitmentDocumentDate")]
        [DisplayFormat(DataFormatString = "d")]
        DateTime DocumentDate { get; }

        [Display(ResourceType = typeof(Resources), Name = "DisplayNameCommitmentDocumentNumber")]
        string DocumentNumber { get; }

        [Display(ResourceType = typeof(Resources), Name = "DisplayNameCommitmentDocumentType")]
        IDocumentType DocumentType { get; }
    }
}
