/*
 * Keeps a tree of commitment types and commitments in step with a page container that edits the
 * selected object. _current records which object the pages show, and SetCurrent is the only place
 * that changes it: it updates the tree's context, the pages, the form's Context and the buttons.
 * Demand events from the tree and from the pages are routed into Select, which first adds a
 * missing object to the tree. AddToTree subscribes to Deleted on each UserDeletableObject it adds,
 * Object_Deleted removes that object on the UI thread, and closing the form releases these
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Commitments.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Management
{
    /// <summary>
    /// The commitments window: the commitment types with their commitments as a tree, and for the
    /// object selected the pages of the commitment panels (IPluginCommitmentControl), whose
    /// changes are saved or reset with the buttons. The tree's context menu offers the context
    /// functions of the selected object; deleted objects leave the tree.
    /// </summary>
    public sealed partial class FormManagement : FormStandard
    {
        /// <summary>
        /// Compared by reference, so that selecting the object already shown does not set the pages
        /// up from scratch.
        /// </summary>
        private IUserDeletableObject _current;

        public FormManagement()
        {
            InitializeComponent();

            // Both the pages and the tree send their requests to show an object into Select.
            _controlExtensionContextContainer.Demand += ContextFunction_Demand;
            _controlTree.Demand += ContextFunction_Demand;
        }

        public bool Modified => _controlExtensionContextContainer.Modified;

        public bool Savable => _controlExtensionContextContainer.Savable;

        public void Add(IExtensionContext extension)
        {
            Condition.ArgumentIsNotNull(extension, nameof(extension));
            _controlExtensionContextContainer.Add(extension);
        }

        [AddData(AddDataEnum.DemandRefresh)]
        public void Add(IEnumerable<ICommitmentType> commitmentTypes)
        {
            Condition.ArgumentIsNotNull(commitmentTypes, nameof(commitmentTypes));
            // All types are passed before any commitment, and each type's commitments are ordered
            // by number.
            var types = commitmentTypes.Available().OrderByNumber().ToList();
            AddToTree(types.Cast<IUserDeletableObject>().Concat(types.SelectMany(t => t.GetAvailableCommitments().OrderByNumber())));
        }

        [AddData(AddDataEnum.DemandRefresh)]
        public void Add(IEnumerable<ICommitment> commitments)
        {
            Condition.ArgumentIsNotNull(commitments, nameof(commitments));
            // Commitments whose type is not in the tree are left out.
            AddToTree(commitments.Available().Where(c => _controlTree.Contains(c.Type)).OrderByNumber());
        }

        /// <summary>
        /// Selects a commitment type or commitment in the tree and shows its pages; a position
        /// selects its commitment and brings the page that shows it to the front.
        /// </summary>
        public override void Select(object obj)
        {
            // A position is shown through its commitment. The position itself is kept so that its
            // page can be brought forward at the end.
            var position = obj as IPosition;
            if (position != null)
            {
                obj = position.Commitment;
            }

            // An object just created may not have reached the tree yet.
            if (obj is ICommitmentType commitmentType)
            {
                AddToTree(new IUserDeletableObject[] { commitmentType });
            }
            else if (obj is ICommitment commitment)
            {
                // The type is passed before the commitment, and AddToTree skips whichever of them
                // is already present.
                AddToTree(new IUserDeletableObject[] { commitment.Type, commitment });
            }

            // Objects of any other kind, or ones that are not in the tree, change neither the
            // selection nor the pages.
            if (obj is IUserDeletableObject deletable && _controlTree.Contains(deletable))
            {
                _controlTree.Select(deletable);
                _controlTree.EnsureVisible(deletable);
                if (_current != deletable)
                {
                    SetCurrent(deletable);
                }
                else
                {
                    // The object shown is set on the pages anew, as the accounts window does for
                    // a demand: a position's assignments are saved after the position reached them.
                    _controlExtensionContextContainer.ForceSetSilent(deletable);
                }
            }

            // This runs after the pages were set, so they already show the position's commitment.
            if (position != null)
            {
                _controlExtensionContextContainer.Select(position);
            }
        }

        /// <summary>
        /// Index 1 focuses the tree and index 2 the pages; any other index returns false.
        /// </summary>
        protected override bool SelectControl(int index)
        {
            switch (index)
            {
                case 1:
                    _controlTree.Focus();
                    return true;

                case 2:
                    _controlExtensionContextContainer.Focus();
                    return true;
            }

            return false;
        }

        private void AddToTree(IEnumerable<IUserDeletableObject> objects)
        {
            // EndUpdate sits in finally, so the tree is released from its update state even when
            // Add throws.
            _controlTree.BeginUpdate();
            try
            {
                // Objects already present are skipped, so no object gets a second Deleted handler.
                foreach (var obj in objects.Where(o => !_controlTree.Contains(o)))
                {
                    _controlTree.Add(obj);
                    if (obj is UserDeletableObject deletable)
                    {
                        deletable.Deleted += Object_Deleted;
                    }
                }
            }
            finally
            {
                _controlTree.EndUpdate();
            }
        }

        private void SetCurrent(IUserDeletableObject obj)
        {
            _current = obj;
            // Afterwards the tree's context holds exactly the new object, or nothing when it is
            // null.
            _controlTree.Context.Clear();
            if (obj != null)
            {
                _controlTree.Context.Add(obj);
            }

            _controlExtensionContextContainer.Set(obj);
            Context = obj;
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Save needs changes that can also be saved. For example, Modified true with Savable
            // false leaves only Cancel enabled.
            _buttonSave.Enabled = Modified && Savable;
            // Reset is offered for any modification, even one that cannot be saved.
            _buttonCancel.Enabled = Modified;
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            _controlExtensionContextContainer.Cancel();
        }

        private void ButtonSave_Click(object sender, EventArgs e)
        {
            // The condition behind the button state is checked again before anything is saved.
            if (!(Modified && Savable))
            {
                return;
            }

            // While Save runs, both buttons are disabled and the status shows the saving text. The
            // previous status is restored afterwards, and the buttons are re-evaluated.
            _buttonSave.Enabled = false;
            _buttonCancel.Enabled = false;
            var status = Status;
            Status = Properties.Resources.StatusSaving;
            _controlExtensionContextContainer.Save();
            Status = status;
            UpdateButtons();
        }

        private void ContextFunction_Demand(object sender, TypedEventArgs<object> e)
        {
            Select(e.Argument);
        }

        private void ControlExtensionContextContainer_Changed(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void ControlTree_Changed(object sender, EventArgs e)
        {
            // Only a real change of selection replaces the current object.
            if (_controlTree.Selected != _current)
            {
                SetCurrent(_controlTree.Selected);
            }
        }

        private void FormManagement_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removes every handler that AddToTree attached, so objects deleted later no longer
            // call into the closed form.
            foreach (var deletable in _controlTree.GetValues<UserDeletableObject>())
            {
                deletable.Deleted -= Object_Deleted;
            }
        }

        private void Object_Deleted(object sender, EventArgs e)
        {
            // A disposed form ignores the event.
            if (IsDisposed)
            {
                return;
            }

            if (InvokeRequired)
            {
                // The event is posted to the form's thread asynchronously with the same sender and
                // arguments.
                BeginInvoke(new EventHandler(Object_Deleted), sender, e);
                return;
            }

            var deletable = (IUserDeletableObject)sender;
            // The current object also counts as deleted when it is a commitment whose type was
            // deleted. For example, if the current commitment belongs to type T and T is deleted,
            // wasCurrent is true.
            var wasCurrent = _current != null && (_current == deletable || (_current is ICommitment commitment && commitment.Type == deletable));
            _controlTree.Remove(deletable);
            if (wasCurrent)
            {
                // Whatever the tree selects after the removal becomes current, which may be null.
                SetCurrent(_controlTree.Selected);
            }
        }
    }
}
