/*
 * Holds the validated, fixed settings of a commitment type: the owning type, the booking account,
 * the account for positions and the accounting side. All values are checked and assigned once in
 * the constructor, and their private setters keep them unchanged afterwards. CommitmentType reads
 * these values through its data accessors.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.Commitments.Lib
{
    public class CommitmentTypeData : NumberNameDescriptionData, ICommitmentTypeData
    {
        //----------------------------------------------------------------------
        #region Konstruktoren
        //----------------------------------------------------------------------

        public CommitmentTypeData(ICommitmentType type, string number, string name, string description,
            IAccountType accountType, AccountingSide accountingSide, IAccountType accountTypePositions)
            : base(number, name, description, true, true)
        {
            // Both accounts and a real booking side are required. The constructor rejects null
            // accounts and AccountingSide.Undefined.
            if (type is null)
            {
                // The owning type is checked before the account arguments, so a call with several
                // bad arguments reports the type first.
                throw new ArgumentNullException(nameof(type));
            }

            if (accountType is null)
            {
                throw new ArgumentNullException(nameof(accountType));
            }

            if (accountingSide == AccountingSide.Undefined)
            {
                throw new ArgumentException(nameof(accountingSide));
            }

            if (accountTypePositions is null)
            {
                throw new ArgumentNullException(nameof(accountTypePositions));
            }

            // Both accounts must belong to the same MandatoryClient. The != is a reference
            // comparison on the interface, so equal-looking but distinct client objects are
            // rejected. Two null clients count as equal and pass.
            if (accountType.MandatoryClient != accountTypePositions.MandatoryClient)
            {
                throw new ArgumentException("accountType.MandatoryClient != accountTypePositions.MandatoryClient");
            }

            // Assignment happens only after every check has passed, so an instance never exists
            // with partly set values.
            Type = type;
            AccountType = accountType;
            AccountingSide = accountingSide;
            AccountTypePositions = accountTypePositions;
        }

        #endregion Konstruktoren

        //----------------------------------------------------------------------
        #region Eigenschaften
        //----------------------------------------------------------------------
        public ICommitmentType Type
        {
            // Back-reference to the type this data describes. It is set only in the constructor.
            get;
            private set;
        }

        /// <summary>
        /// Kontierungsseite
        /// </summary>
        public AccountingSide AccountingSide
        {
            get;
            private set;
        }

        /// <summary>
        /// Kontierungskonto
        /// </summary>
        public IAccountType AccountType
        {
            get;
            private set;
        }

        /// <summary>
        /// Kontierungskonto für Positionen
        /// </summary>
        public IAccountType AccountTypePositions
        {
            get;
            private set;
        }
        #endregion Eigenschaften
    }
}
