/*
 * A dialog that builds one new position for a commitment the user picks. Choosing a commitment
 * type refills the commitment list. Choosing a commitment creates a fresh Position, shows it in
 * the positions control and pre-fills its assignments from the existing position with the highest
 * Id. Accepting is allowed only once a type, a commitment and the root assignment for the type's
 * position account are all set. The _events flag mutes positions-control notifications while the
 * position is being rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.CreatePosition.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.CreatePosition
{
    public partial class FormCreatePosition:FormDialog
    {
        #region Fields

        /// <summary>
        /// The position being built; it is null until a commitment is chosen and goes back to null
        /// when the commitment is cleared, which makes Data return null and GetChoices return an
        /// empty list.
        /// </summary>
        BellaZo.Commitments.Lib.IPosition _position = null;

        /// <summary>
        /// False only while UpdatePosition runs, so that Clear, Add and Apply on the positions
        /// control don't run UpdateCanAccept or raise Changed against a half-built position.
        /// </summary>
        bool _events = true;

        #endregion  //Fields


        #region Constructors

        public FormCreatePosition()
        {
            InitializeComponent();

            // Starts in the not-acceptable state with an empty status text, since nothing is
            // selected yet.
            CanNotAccept(string.Empty);
        }

        #endregion  //Constructors


        #region Properties

        public BellaZo.Commitments.Lib.ICommitment Commitment
        {
            set
            {
                // Returning early on an unchanged value avoids touching the type combo at all.
                if (value == Commitment)
                    return;

                // The type is set first so that its commitments can be listed before value is
                // selected in the commitment combo.
                if ((value!=null) && (CommitmentType != value.Type))
                    CommitmentType = value.Type;

                _comboBoxCommitment.Selected = value;
            }

            get
            {
                return (BellaZo.Commitments.Lib.ICommitment)_comboBoxCommitment.Selected;
            }
        }//Commitment

        public BellaZo.Commitments.Lib.ICommitmentType CommitmentType
        {
            set
            {
                _comboBoxCommitmentType.Selected = value;
            }

            get
            {
                return (BellaZo.Commitments.Lib.ICommitmentType)_comboBoxCommitmentType.Selected;
            }
        }//CommitmentType

        public BellaZo.Commitments.Lib.IPositionData Data
        {
            get
            {
                if (_position == null)
                    return null;

                return _controlPositions.GetData(_position);
            }
        }//Data

        bool IsCommitmentTypeSelected
        {
            get
            {
                return (CommitmentType != null);
            }
        }//IsCommitmentTypeSelected

        bool IsRootAssignmentComplete
        {
            get
            {
                if (!IsCommitmentTypeSelected)
                    return false;

                List<Commitments.Lib.AccountingAssignmentChoice> choices = _controlPositions.GetChoices(_position);

                // Checked first so that Single below is not called with no match; Single then
                // expects exactly one choice for the type's position account.
                if (choices.None(ch => ch.AccountType == CommitmentType.AccountTypePositions))
                    return false;

                var choicesSingle = choices.Single(ch => ch.AccountType == CommitmentType.AccountTypePositions);

                return choicesSingle.Selected != null;
            }
        }//IsRootAssignmentComplete

        public BellaZo.Commitments.Lib.IPosition Position
        {
            get
            {
                return _position;
            }
        }//Position

        #endregion  //Properties


        #region Methods

        protected override void UpdateCanAccept()
        {
            // The checks run in order and the first missing item sets the status; for example, a
            // chosen type with no commitment gives StatusMissingCommitment.
            if (CommitmentType == null)
            {
                CanNotAccept(Resources.StatusMissingCommitmentType);
                return;
            }

            if (Commitment == null)
            {
                CanNotAccept(Resources.StatusMissingCommitment);
                return;
            }

            if (!IsRootAssignmentComplete)
            {
                CanNotAccept(Resources.StatusAccountingTemplateRootAssignmentNotComplete);
                return;
            }

            CanAccept(Resources.StatusReadyToSave);
        }//UpdateCanAccept

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }//OnChanged

        private void ComboBoxCommitment_Changed(object sender, EventArgs e)
        {
            // The position is rebuilt before UpdateCanAccept because IsRootAssignmentComplete
            // reads the choices of the new _position.
            UpdatePosition();
            UpdateCanAccept();
            OnChanged();
        }//ComboBoxCommitment_Changed

        private void ComboBoxCommitment_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                // Enter moves focus along the form: from the type combo to the commitment combo,
                // then to the positions control.
                _controlPositions.Focus();
            }
        }//ComboBoxCommitment_KeyDown

        private void ComboBoxCommitmentType_Changed(object sender, EventArgs e)
        {
            // Changing the type only refills the commitment list; this handler neither rebuilds
            // the position nor calls UpdateCanAccept.
            UpdateCommitments();
            OnChanged();
        }//ComboBoxCommitmentType_Changed

        private void ComboBoxCommitmentType_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                _comboBoxCommitment.Focus();
            }
        }//ComboBoxCommitmentType_KeyDown

        private void ControlPositions_Changed(object sender, EventArgs e)
        {
            if (_events)
            {
                UpdateCanAccept();
                OnChanged();
            }
        }//ControlPositions_Changed

        public void Add(List<ICommitmentType> types)
        {
            _comboBoxCommitmentType.Add<ICommitmentType>(
                types);
        }//Add

        public List<Commitments.Lib.AccountingAssignmentChoice> GetChoices()
        {
            if (_position == null)
                return new List<Commitments.Lib.AccountingAssignmentChoice>();

            return _controlPositions.GetChoices(_position);
        }//GetChoices

        /// <summary>
        /// Picks a template: the position with the highest Id among the chosen commitment's
        /// available positions, or, if it has none, among the positions of every commitment
        /// available for the current type. With Ids 3, 7 and 5 it returns 7; with no commitment or
        /// no positions it returns null.
        /// </summary>
        BellaZo.Commitments.Lib.IPosition FindTemplate()
        {
            BellaZo.Commitments.Lib.IPosition position = null;

            if (Commitment != null)
            {
                List<BellaZo.Commitments.Lib.IPosition> positions = Commitment.GetAvailablePositions().ToList();

                if (!positions.Any())
                {
                    foreach (ICommitment commitment in CommitmentType.GetAvailableCommitments())
                    {
                        positions.AddRange(commitment.GetAvailablePositions());
                    }
                }

                foreach (BellaZo.Commitments.Lib.IPosition current in positions)
                {
                    // The strict comparison keeps the first position when two Ids are equal.
                    if ((position == null) || (position.Id < current.Id))
                        position = current;
                }
            }

            return position;
        }//FindTemplate

        void UpdateCommitments()
        {
            // The list is cleared even when no type is set, so it stays empty in that case.
            _comboBoxCommitment.Clear();

            if (CommitmentType != null)
            {
                _comboBoxCommitment.Add<ICommitment>(
                    CommitmentType.GetAvailableCommitments());
            }
        }//UpdateCommitments

        void UpdatePosition()
        {
            _events = false;

            _controlPositions.Clear();

            _controlPositions.Commitment = Commitment;

            if (Commitment != null)
            {
                // A new Position is created on every commitment change, so edits made for the
                // previous commitment are discarded.
                _position = new BellaZo.Commitments.Lib.Position(Commitment);

                _controlPositions.Add(_position);

                BellaZo.Commitments.Lib.IPosition template = FindTemplate();

                // The new position takes the template's assignments, so the user starts from the
                // accounting of the latest existing position.
                if (template != null)
                    _controlPositions.Apply(
                        _position,
                        template.GetAssignments());
            }
            else
            {
                _position = null;
            }

            // Notifications are switched back on here, but UpdateCanAccept is not called;
            // ComboBoxCommitment_Changed calls it right after this method.
            _events = true;
        }//UpdatePosition

        #endregion  //Methods


        #region Events

        public event EventHandler Changed;

        #endregion  //Events


        #region Designer

        protected override void Dispose(bool disposing)
        {
            // The designer components are disposed only on explicit disposal, not when disposing
            // is false.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }//Dispose

        #endregion  //Designer
    }
}
