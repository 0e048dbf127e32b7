/*
 * A dialog for creating a commitment type that wraps a ControlCommitmentType and exposes its
 * fields as pass-through properties. Mandatory clients are handed to the control, while existing
 * commitment types are kept in a local list used only for the number-conflict check. Each Changed
 * event from the control reruns UpdateCanAccept, so the accept state tracks every edit. The
 * occupancy check only sees types added before the edit that triggers it.
 */
using BellaZo.Base.Lib;
using BellaZo.Commitments.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Commitments.CreateCommitmentType.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaZo.Commitments.CreateCommitmentType {
    public partial class FormCreateCommitmentType : FormDialog {
        /// <summary>
        /// Add appends here without removing duplicates. Clear does not reset this list.
        /// </summary>
        private readonly List<ICommitmentType> _commitmentTypes = new List<ICommitmentType>();

        /// <summary>
        /// Subscriptions go straight to the control, so outside handlers fire on the same edits
        /// that trigger revalidation.
        /// </summary>
        public event EventHandler Changed {
            add => _controlCommitmentType.Changed += value;
            remove => _controlCommitmentType.Changed -= value;
        }

        public IAccountType AccountTypeCommitment { get => _controlCommitmentType.AccountTypeCommitment; set => _controlCommitmentType.AccountTypeCommitment = value; }
        public IAccountType AccountTypePosition { get => _controlCommitmentType.AccountTypePosition; set => _controlCommitmentType.AccountTypePosition = value; }
        public AccountingSide AccountingSide { get => _controlCommitmentType.AccountingSide; set => _controlCommitmentType.AccountingSide = value; }
        public string CommitmentTypeDescription { get => _controlCommitmentType.CommitmentTypeDescription; set => _controlCommitmentType.CommitmentTypeDescription = value; }
        public string CommitmentTypeName { get => _controlCommitmentType.CommitmentTypeName; set => _controlCommitmentType.CommitmentTypeName = value; }
        public string CommitmentTypeNumber { get => _controlCommitmentType.CommitmentTypeNumber; set => _controlCommitmentType.CommitmentTypeNumber = value; }
        public IMandatoryClient MandatoryClient { get => _controlCommitmentType.MandatoryClient; set => _controlCommitmentType.MandatoryClient = value; }
        public bool VisibleMandatoryClient { get => _controlCommitmentType.VisibleMandatoryClient; set => _controlCommitmentType.VisibleMandatoryClient = value; }

        public FormCreateCommitmentType() =>
            InitializeComponent();

        public void Add(IEnumerable<IMandatoryClient> mandatoryClients) =>
            _controlCommitmentType.AddRange(mandatoryClients);

        public void Add(IEnumerable<ICommitmentType> commitmentTypes) =>
            _commitmentTypes.AddRange(commitmentTypes);

        /// <summary>
        /// Resets only the control. The commitment types loaded for conflict checking stay in
        /// place.
        /// </summary>
        public void Clear() =>
            _controlCommitmentType.Clear();

        private void controlCommitmentType_Changed(object sender, EventArgs e) =>
            UpdateCanAccept();

        /// <summary>
        /// The checks run in a fixed order and the first failure decides the message. For example,
        /// with a blank number and a blank name, only MissingNumber is shown.
        /// </summary>
        protected override void UpdateCanAccept() {
            if (string.IsNullOrWhiteSpace(CommitmentTypeNumber)) {
                CanNotAccept(Resources.MissingNumber);
                return;
            }
            if (!Util.IsValidNumber(CommitmentTypeNumber)) {
                CanNotAccept(BellaZo.Base.ReportsLib.Properties.Resources.StatusInvalidNumber);
                return;
            }
            if (_commitmentTypes.IsOccupied(CommitmentTypeNumber)) {
                CanNotAccept(Resources.ConflictingNumber);
                return;
            }
            // Unlike the number, the name uses IsNullOrEmpty, so a name made only of spaces passes
            // this step.
            if (string.IsNullOrEmpty(CommitmentTypeName)) {
                CanNotAccept(Resources.MissingName);
                return;
            }
            if (AccountTypeCommitment == null) {
                CanNotAccept(Resources.MissingAccountTypeCommitment);
                return;
            }
            if (AccountTypePosition == null) {
                CanNotAccept(Resources.MissingAccountTypePosition);
                return;
            }
            // The designer sets AccountingSide to Undefined, so the dialog cannot be accepted
            // until a side is chosen.
            if (AccountingSide == AccountingSide.Undefined) {
                CanNotAccept(Resources.MissingAccountingSide);
                return;
            }
            CanAccept(Resources.Ready);
        }
    }
}
