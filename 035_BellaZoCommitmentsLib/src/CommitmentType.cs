/*
 * Represents a commitment type that reads its accounting settings from its ICommitmentTypeData and
 * keeps an in-memory list of the commitments that belong to it. The two account properties feed
 * IsAnyOpenItemRequiredToBooking and MandatoryClient. Add checks a commitment against this type
 * and the list, stores it, and then raises AddedChild followed by the base OnChanged. Contains and
 * the two getters read the same list.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Commitments.Lib
{
    public class CommitmentType : NumberNameDescriptionObject<ICommitmentTypeData>, ICommitmentType
    {
        //----------------------------------------------------------------------
        #region Eigenschaften
        //----------------------------------------------------------------------

        /// <summary>
        /// Kontierungsseite
        /// </summary>
        public AccountingSide AccountingSide
        {
            get { return FromLastData(d => d.AccountingSide); }
        }

        /// <summary>
        /// Kontierungskonto
        /// </summary>
        public IAccountType AccountType
        {
            // Unlike AccountingSide, both account properties go through FromLastDataIfAvailable,
            // and MandatoryClient below guards against AccountType being null.
            get { return this.FromLastDataIfAvailable(d => d.AccountType); }
        }

        /// <summary>
        /// Kontierungskonto für Positionen
        /// </summary>
        public IAccountType AccountTypePositions
        {
            get { return this.FromLastDataIfAvailable(d => d.AccountTypePositions); }
        }

        #endregion Eigenschaften

        //----------------------------------------------------------------------
        #region Implementierungen
        public bool IsAnyOpenItemRequiredToBooking
        {
            get
            {
                // Either account alone decides the result. A null account or one that is not an
                // IMainAccountType fails the pattern match and counts as no open-item requirement.
                if (AccountType is IMainAccountType mat1 && mat1.OpenItem)
                {
                    return true;
                }

                if (AccountTypePositions is IMainAccountType mat2 && mat2.OpenItem)
                {
                    return true;
                }

                return false;
            }
        }

        public IMandatoryClient MandatoryClient
        {
            get
            {
                // Only AccountType is consulted. Data built by the CommitmentTypeData constructor
                // already requires AccountTypePositions to have the same MandatoryClient.
                if (AccountType == null)
                {
                    return null;
                }

                return AccountType.MandatoryClient;
            }
        }

        public override string ToString()
        {
            return Number + " " + Name;
        }

        #endregion Implementierungen

        //----------------------------------------------------------------------
        #region Ereignisse
        //----------------------------------------------------------------------

        public event EventHandler<TypedEventArgs<IChild>> AddedChild;
        void OnAddedChild(IChild child)
        {
            if (AddedChild != null)
            {
                AddedChild(this, new TypedEventArgs<IChild>(child));
            }
        }
        #endregion Ereignisse
        //----------------------------------------------------------------------
        #region Eigene Implementierung
        readonly List<ICommitment> _commitments = new List<ICommitment>();
        public void Add(ICommitment commitment)
        {
            if (commitment is null)
            {
                throw new ArgumentNullException(nameof(commitment));
            }

            // The type check is a reference comparison, so a commitment must point at this exact
            // instance. Because Contains repeats this check, Add performs it first and then relies
            // on Contains only for the duplicate test.
            if (commitment.Type != this)
            {
                throw new ArgumentException(nameof(commitment));
            }

            // Duplicates are found through List.Contains, which uses the commitment's Equals, so
            // each equal commitment is stored only once.
            if (Contains(commitment))
            {
                throw new ArgumentException(nameof(commitment));
            }

            _commitments.Add(commitment);

            // Subscribers to AddedChild see the commitment already in the list, and the generic
            // change notification comes after the child-specific one.
            OnAddedChild(commitment);

            OnChanged(EventArgs.Empty);
        }

        public bool Contains(ICommitment commitment)
        {
            if (commitment is null)
            {
                throw new ArgumentNullException(nameof(commitment));
            }

            // A commitment of another type makes Contains throw instead of returning false, so
            // callers must only ask about commitments of this type.
            if (commitment.Type != this)
            {
                throw new ArgumentException(nameof(commitment));
            }

            return _commitments.Contains(commitment);
        }

        public IEnumerable<ICommitment> GetAvailableCommitments() => _commitments.Available();

        /// <summary>
        /// The result wraps the live list: later Adds show up in it, and an Add made during
        /// enumeration makes the enumerator throw.
        /// </summary>
        public IEnumerable<ICommitment> GetCommitments() => _commitments.AsEnumerable();

        #endregion Eigene Implementierung
    }
}
