/*
 * Edits a commitment type: a number, name and description, a mandatory client, two account types
 * (commitment and position) and two accounting sides. Selecting a client refills both account-type
 * lists with that client's account types. The two accounting-side controls mirror each other.
 * Setting one sets the other to its Switch() result, and Undefined stays Undefined. The
 * account-type setters reject types of any other client, so a caller must select the client before
 * assigning account types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Lib
{
    public partial class ControlCommitmentType : ControlStandard
    {
        #region Construction

        public ControlCommitmentType()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties

        [DefaultValue(null)]
        public IAccountType AccountTypeCommitment
        {
            get
            {
                return (IAccountType)_comboBoxAccountTypeCommitment.Selected;
            }
            set
            {
                // A null value passes and clears the selection. The != comparison is on
                // interface-typed operands, so it compares references: the type's MandatoryClient
                // must be the very object currently selected as Client.
                if (value != null
                    && value.MandatoryClient != Client)
                {
                    throw new ArgumentException(string.Format("AccountType must belong to selected MandatoryClient ({0})", Client), "value");
                }

                _comboBoxAccountTypeCommitment.Selected = value;
            }
        }

        [DefaultValue(null)]
        public IAccountType AccountTypePosition
        {
            get
            {
                return (IAccountType)_comboBoxAccountTypePosition.Selected;
            }
            set
            {
                if (value != null
                    && value.MandatoryClient != Client)
                {
                    throw new ArgumentException(string.Format("AccountType must belong to selected MandatoryClient ({0})", Client), "value");
                }

                _comboBoxAccountTypePosition.Selected = value;
            }
        }

        /// <summary>
        /// Only the commitment side is exposed. The position side is derived from it by the Changed
        /// handlers below.
        /// </summary>
        [DefaultValue(AccountingSide.Undefined)]
        public AccountingSide AccountingSide
        {
            get
            {
                return _controlAccountingSideCommitment.Selected;
            }
            set
            {
                _controlAccountingSideCommitment.Selected = value;
            }
        }

        /// <summary>
        /// Client and MandatoryClient read and write the same combo box, so they are
        /// interchangeable.
        /// </summary>
        public IMandatoryClient Client
        {
            get
            {
                return (IMandatoryClient)_comboBoxMandatoryClient.Selected;
            }
            set
            {
                _comboBoxMandatoryClient.Selected = value;
            }
        }


        public string CommitmentTypeDescription
        {
            get
            {
                return _controlNumberNameDescription.DisplayDescription;
            }
            set
            {
                _controlNumberNameDescription.DisplayDescription = value;
            }
        }

        public string CommitmentTypeName
        {
            get
            {
                return _controlNumberNameDescription.DisplayName;
            }
            set
            {
                _controlNumberNameDescription.DisplayName = value;
            }
        }

        public string CommitmentTypeNumber
        {
            get
            {
                return _controlNumberNameDescription.DisplayNumber;
            }
            set
            {
                _controlNumberNameDescription.DisplayNumber = value;
            }
        }

        /// <summary>
        /// MandatoryClient on the top of the Range.  If MandatoryClient is not null, AccountTypes SELECTION is made available for the given MandatoryClient
        /// </summary>
        public IMandatoryClient MandatoryClient
        {
            get
            {
                return (IMandatoryClient)_comboBoxMandatoryClient.Selected;
            }
            set
            {
                _comboBoxMandatoryClient.Selected = value;
            }
        }

        public bool VisibleMandatoryClient
        {
            get
            {
                return _tableLayoutPanel.IsVisibleRow(_labelMandatoryClient);
            }
            set
            {
                // The label identifies the row to show or hide. The value 24 matches the absolute
                // 24-pixel row height set up for that row.
                _tableLayoutPanel.SetRowsVisible(_labelMandatoryClient, value, 24);
            }
        }
        #endregion

        #region Callbacks

        #endregion

        #region Methods

        /// <summary>
        /// Adding clients does not select one. Both account-type lists stay empty until a client is
        /// selected and the SelectedChanged handler fills them.
        /// </summary>
        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            _comboBoxMandatoryClient.Add(mandatoryClients);
        }

        /// <summary>
        /// The client selection and the contents of the account-type lists are left as they are.
        /// The position side is not assigned here; it is only set through the commitment side's
        /// Changed handler.
        /// </summary>
        public void Clear()
        {
            _controlNumberNameDescription.Clear();

            _comboBoxAccountTypeCommitment.Selected = null;
            _comboBoxAccountTypePosition.Selected = null;
            _controlAccountingSideCommitment.Selected = BellaZo.Base.Lib.AccountingSide.Undefined;
        }
        #endregion
        #region Publics

        #endregion

        #region Event publication

        #endregion

        #region Event handling of internal controls
        private void _comboBoxAccountTypeCommitment_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void _comboBoxAccountTypePosition_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }
        #endregion

        #region Form-Events

        private void _comboBoxMandatoryClient_SelectedChanged(object sender, EventArgs e)
        {
            // Records whether an update bracket is already open, so that a nested call neither
            // opens a second bracket nor ends one it did not open.
            bool currentlyUpdate = Updating;
            if (!currentlyUpdate)
            {
                BeginUpdate();
            }

            // Both lists are emptied first, so types of the previously selected client cannot
            // remain selectable. If Client is null, both lists stay empty.
            _comboBoxAccountTypeCommitment.Clear();
            _comboBoxAccountTypePosition.Clear();
            // Only types that are IMainAccountType or IInternalAccountType are kept. The same
            // filtered list is added to both combo boxes.
            if (Client != null)
            {
                // ausschluss von Sammelkonten, misst Sachkonten und sonstige Hauptkonten
                var accTypes = Client.GetAvailableAccountTypes().Where(a => a is IMainAccountType || a is IInternalAccountType).ToList();

                _comboBoxAccountTypeCommitment.Add(accTypes);
                _comboBoxAccountTypePosition.Add(accTypes);
            }
            if (!currentlyUpdate)
            {
                EndUpdate();
            }
        }


        private void _controlAccountingSideCommitment_Changed(object sender, EventArgs e)
        {
            // The position side is always the opposite of the commitment side. For example, if the
            // commitment side is S (anything but Undefined), the position side becomes S.Switch().
            // Undefined is copied as it is, because it has no opposite to switch to.
            _controlAccountingSidePosition.Selected = _controlAccountingSideCommitment.Selected == BellaZo.Base.Lib.AccountingSide.Undefined
                ? BellaZo.Base.Lib.AccountingSide.Undefined
                : _controlAccountingSideCommitment.Selected.Switch();
            OnChanged();
        }

        private void _controlNumberNameDescription_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }


        private void controlAccountingSidePosition_Changed(object sender, EventArgs e)
        {
            // This is the reverse mirror of the commitment handler. Unlike the other handlers, it
            // does not call OnChanged itself.
            _controlAccountingSideCommitment.Selected = _controlAccountingSidePosition.Selected == BellaZo.Base.Lib.AccountingSide.Undefined
                ? BellaZo.Base.Lib.AccountingSide.Undefined
                : _controlAccountingSidePosition.Selected.Switch();
        }
        #endregion

    }
}
