/*
 * Shows one budget plan at a time: the navigator picks plan, row and position, the tree lists that
 * plan's rows, positions and, if the plan asks for it, account links, and the detail container
 * edits whatever the tree has selected. Selection flows both ways: a navigator change rebuilds the
 * tree when the plan differs and selects the matching node, while a tree change writes row and
 * position back into the navigator with the navigator handler detached. Drops on the tree are
 * confirmed by the user and then raised as Demand events, so subscribers carry out the move or
 * link. _plan holds the plan the tree was built for and _selected the previous tree selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;
using PT = BellaZo.MelnoFen.Lib;

using static BellaZo.Budget.Management.Properties.Resources;


namespace BellaZo.Budget.Management
{
    public partial class FormManagement : FormStandard
    {

        #region Fields

        /// <summary>
        /// Plan the tree currently holds; UpdatePlan compares it with the navigator's plan by
        /// reference and rebuilds only on a difference. Null until a plan is chosen, and then
        /// RebuildView and AddDataToTreeView do nothing with it.
        /// </summary>
        private IPlan _plan = null;

        /// <summary>
        /// Tree selection from the previous ControlTree_Changed call, kept to detect a move from
        /// one position to another.
        /// </summary>
        private object _selected = null;

        #endregion

        #region Events

        /// <summary>
        /// Each Demand event is raised only after the user answers Yes in ControlTree_DragDrop;
        /// Item1 is the dragged object and Item2 the drop target.
        /// </summary>
        public event EventHandler<PT.TypedEventArgs<Tuple<IAccount, IPosition>>> DemandLinkAccountToPosition;

        public event EventHandler<PT.TypedEventArgs<Tuple<IAccount, IRow>>> DemandLinkAccountToRow;

        public event EventHandler<PT.TypedEventArgs<Tuple<IPosition, IPlan>>> DemandMovePositionInPlan;

        public event EventHandler<PT.TypedEventArgs<Tuple<IPosition, IRow>>> DemandMovePositionInRow;

        public event EventHandler<PT.TypedEventArgs<Tuple<IRow, IPlan>>> DemandMoveRowInPlan;

        public event EventHandler<PT.TypedEventArgs<Tuple<IRow, IRow>>> DemandMoveRowInRow;

        #endregion

        #region Constructors

        public FormManagement()
        {
            InitializeComponent();

            KeyDown += FormManagement_KeyDown;

            // The helper is a delegate, so += chains ImageIndex after any existing calculator; a
            // multicast delegate returns the last call's result, so ImageIndex decides the icon.
            ControlUserDeletableObjectTree.ImageIndexCalculator helper = _controlTree.ImageIndex;
            helper += ImageIndex;
            _controlTree.ImageIndex = helper;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Reads the navigator, not _plan.
        /// </summary>
        public IPlan SelectedPlan => _controlNavigator.Plan;

        #endregion


        #region Methods

        public void Add(IExtensionContext extension)
        {
            _controlContainer.Add(extension);
        }

        /// <summary>
        /// Rows of another plan and rows already in the tree are ignored, so adding the same row
        /// twice adds it once. Plan equality is by reference, since both sides are interface-typed.
        /// </summary>
        [AddData(AddDataEnum.Foreground)]
        public void Add(IRow row)
        {
            if ((_controlNavigator.Plan == row.Plan) && !_controlTree.Contains(row))
            {
                _controlTree.Add(row);
                _controlNavigator.Add(row);
            }
        }

        /// <summary>
        /// Same rule as for rows: only positions of the shown plan that the tree does not yet
        /// contain are added, to both tree and navigator.
        /// </summary>
        [AddData(AddDataEnum.Foreground)]
        public void Add(IPosition position)
        {
            if ((_controlNavigator.Plan == position.Plan) && !_controlTree.Contains(position))
            {
                _controlTree.Add(position);
                _controlNavigator.Add(position);
            }
        }

        [AddData(AddDataEnum.New)]
        public void AddRange(IEnumerable<IPlan> plans)
        {
            // Materialized once so the passed sequence is enumerated a single time.
            IPlan[] newPlans = plans.ToArray();

            _controlNavigator.AddRange(newPlans.Available());

            // A plan already chosen is kept; otherwise the available plan with the lowest number
            // becomes the selection, e.g. available plans numbered 3, 1 and 2 give plan 1. With no
            // available plans nothing is selected.
            if (_controlNavigator.Plan.IsNull() && newPlans.Available().Any())
            {
                _controlNavigator.Plan = newPlans.Available().OrderByNumber().First();
            }
        }

        public void LocatePosition(IPosition position)
        {
            // Expanding first makes the position's node reachable inside collapsed parents before
            // it is selected and scrolled to.
            _controlTree.ExpandAll();
            _controlTree.Select(position);
            _controlTree.EnsureVisible(position);
        }

        /// <summary>
        /// Rebuilds the tree from _plan and reselects the object that was selected before, found
        /// again by object after Clear.
        /// </summary>
        public void RebuildView()
        {
            IUserDeletableObject oldSelected = _controlTree.Selected;

            _controlTree.Clear();

            if (_plan != null)
            {
                AddDataToTreeView();
            }

            if (oldSelected != null)
            {
                // A link node exists only while its plan shows accounts; when that flag is off the
                // selection falls back to the link's position, which is still in the tree.
                if (oldSelected is LinkWrapped)
                {
                    LinkWrapped wrapper = (LinkWrapped)oldSelected;

                    if (!wrapper.Position.Plan.ShowAccountsInManagementTreeView)
                    {
                        oldSelected = wrapper.Position;
                    }
                }

                _controlTree.ExpandAll();
                _controlTree.Select(oldSelected);
                _controlTree.EnsureVisible(oldSelected);
            }
        }

        /// <summary>
        /// Row and position set the navigator's plan before selecting the item, since the tree only
        /// holds nodes of one plan. Objects of any other type are ignored.
        /// </summary>
        public override void Select(object obj)
        {
            if (obj is IPlan)
            {
                _controlNavigator.Plan = (IPlan)obj;
            }
            else if (obj is IRow)
            {
                IRow item = ((IRow)obj);
                _controlNavigator.Plan = item.Plan;
                _controlTree.Select(item);
            }
            else if (obj is IPosition)
            {
                IPosition item = ((IPosition)obj);
                _controlNavigator.Plan = item.Plan;
                _controlTree.Select(item);
            }
        }

        protected override bool SelectControl(int index)
        {
            // Index 1 focuses the tree, 2 the navigator, 3 the detail container; any other index
            // returns false to report that nothing was focused.
            switch (index)
            {
                case 1:
                    _controlTree.Focus();
                    return true;
                case 2:
                    _controlNavigator.Focus();
                    return true;
                case 3:
                    _controlContainer.Focus();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Fills the tree in the order plan, rows, positions, then link nodes. Positions are put
        /// into an array because they are used twice, once for the tree and once to gather their
        /// links.
        /// </summary>
        private void AddDataToTreeView()
        {
            _controlTree.Add(_plan);
            _controlTree.Add(_plan.GetAvailableRows());
            IPosition[] positions = _plan.GetAvailablePositions().ToArray();
            _controlTree.Add(positions);
            if (_plan.ShowAccountsInManagementTreeView)
            {
                // Links are wrapped in LinkWrapped so that each account link appears as its own
                // tree node; they are added only when the plan's flag asks for accounts.
                ILink[] links = positions.SelectMany(p => p.GetAvailableLinks()).ToArray();
                LinkWrapped[] linkWrappers = links.Select(l => new LinkWrapped(l)).ToArray();
                _controlTree.Add(linkWrappers);
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            _controlContainer.Cancel();
        }

        private void ButtonSave_Click(object sender, EventArgs e)
        {
            _controlContainer.Save();
        }

        private void ControlContainer_Changed(object sender, EventArgs e)
        {
            // Any edit in the detail container refreshes which buttons are enabled.
            UpdateButton();
        }

        private void ControlNavigator_Changed(object sender, EventArgs e)
        {
            // UpdatePlan runs first so the tree already holds the new plan when the navigator's
            // position, or else its row, is selected in it.
            UpdatePlan();

            if (_controlNavigator.Position.IsNotNull())
            {
                _controlTree.Select(_controlNavigator.Position);
            }
            else if (_controlNavigator.Row.IsNotNull())
            {
                _controlTree.Select(_controlNavigator.Row);
            }

            UpdateDetails();
        }

        private void ControlTree_Changed(object sender, EventArgs e)
        {
            var selected = _controlTree.Selected;
            var oldFocused = _controlContainer.Selected;

            // Choosing the plan clears the navigator's row; choosing a row sets it and clears the
            // position.
            if (selected is IPlan)
            {
                _controlNavigator.Row = null;
            }
            else if (selected is IRow)
            {
                _controlNavigator.Row = (IRow)selected;
                _controlNavigator.Position = null;
            }
            else if (selected is IPosition)
            {
                // UpdatePosition writes row and position without re-entering
                // ControlNavigator_Changed, which would select in the tree again.
                UpdatePosition((IPosition)selected);
            }
            else if (selected is LinkWrapped)
            {
                // A link node acts like its position, and its account is also put into the tree's
                // context.
                LinkWrapped wrapper = (LinkWrapped)selected;
                UpdatePosition(wrapper.Position);
                _controlTree.Context.Set(wrapper.Account);
            }

            _controlContainer.Set(selected);

            // Only when moving from one position to another, the detail container keeps the
            // extension the user had focused. Set(selected) changes it, so the old value was read before
            // that call.
            if (_selected is IPosition && selected is IPosition)
            {
                _controlContainer.Selected = oldFocused;
            }

            // Stored only after the comparison above, which needs the previous value.
            _selected = selected;

            Context = selected;
        }

        private void ControlTree_DragDrop(object sender, DragEventArgs e)
        {
            // Checks run in a fixed order: dragged position, dragged row, several accounts, one
            // account on a position, one account on a row; the first match wins.
            var targetObject = _controlTree.GetValueAt(e.X, e.Y);

            if (e.Data.GetDataPresent<IPosition>())
            {
                IPosition position = e.Data.GetData<IPosition>();

                if (targetObject is Row)
                {
                    Row row = (Row)targetObject;
                    string text = string.Format(QuestionMovePositionInRowText, position, row);
                    if (position != null && MessageBox.Show(text, QuestionMovePositionInRowCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        OnDemandMovePositionInRow(new PT.TypedEventArgs<Tuple<IPosition, IRow>>(new Tuple<IPosition, IRow>(position, row)));
                    }
                }
                else if (targetObject is Plan)
                {
                    Plan plan = (Plan)targetObject;
                    string text = string.Format(QuestionMovePositionInPlanText, position, plan);
                    if (position != null && MessageBox.Show(text, QuestionMovePositionInPlanCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        OnDemandMovePositionInPlan(new PT.TypedEventArgs<Tuple<IPosition, IPlan>>(new Tuple<IPosition, IPlan>(position, plan)));
                    }
                }
            }
            else if (e.Data.GetDataPresent<IRow>())
            {
                IRow row = e.Data.GetData<IRow>();

                if (targetObject is IRow)
                {
                    IRow newRow = (IRow)targetObject;
                    string text = string.Format(QuestionMoveRowInRowText, row, newRow);
                    if (row != null && MessageBox.Show(text, QuestionMoveRowInRowCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        OnDemandMoveRowInRow(new PT.TypedEventArgs<Tuple<IRow, IRow>>(new Tuple<IRow, IRow>(row, newRow)));
                        // If the moved row is the one being edited, pending detail edits are
                        // reset.
                        if (_controlTree.Selected == row)
                        {
                            _controlContainer.Cancel();
                        }
                    }
                }
                else if (targetObject is Plan)
                {
                    Plan plan = (Plan)targetObject;
                    string text = string.Format(QuestionMoveRowInPlanText, row, plan);
                    if (row != null && MessageBox.Show(text, QuestionMoveRowInPlanCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        OnDemandMoveRowInPlan(new PT.TypedEventArgs<Tuple<IRow, IPlan>>(new Tuple<IRow, IPlan>(row, plan)));
                        if (_controlTree.Selected == row)
                        {
                            _controlContainer.Cancel();
                        }
                    }
                }
            }
            else if (DragAndDropHelper.CanLinkAccounts(e.Data, targetObject))
            {
                Position position = targetObject as Position;
                // All accounts in the dragged collection, counted for the question.
                List<IAccount> accounts = e.Data.GetData<IEnumerable>().OfType<IAccount>().ToList();

                // Links of those accounts to other positions of the same plan, counted so the
                // question can say how many old links go away; e.g. three accounts dropped where
                // two are linked elsewhere gives 3 and 2.
                List<ILink> links = position.Plan.GetAvailablePositions().SelectMany(p => p.GetAvailableLinks()).Where(l => l.Position != position && accounts.Contains(l.Account)).ToList();

                if (MessageBox.Show(string.Format(QuestionLinkAccountsTextRemoveOld, accounts.Count, position, links.Count), QuestionLinkAccountToPositionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    foreach (IAccount account in accounts)
                    {
                        OnDemandLinkAccountToPosition(new PT.TypedEventArgs<Tuple<IAccount, IPosition>>(new Tuple<IAccount, IPosition>(account, position)));
                    }

                    // Resets the detail view if the target position or a position losing a link is
                    // the one selected.
                    if ((_controlTree.Selected == position) || links.Any(l => l.Position == _controlTree.Selected))
                    {
                        _controlContainer.Cancel();
                    }
                }
            }
            else if (targetObject is Position && e.Data.GetDataPresent<IAccount>())
            {
                Position position = targetObject as Position;
                IAccount account = e.Data.GetData<IAccount>();

                if (account != null)
                {
                    string text = string.Format(QuestionLinkAccountToPositionText, account, position);

                    // First link of this account anywhere in the target's plan; if found, the
                    // question gets a second line naming its plan and position.
                    ILink oldLink = position.Plan.GetAvailablePositions().SelectMany(p => p.GetAvailableLinks()).FirstOrDefault(l => l.Account == account);

                    if (oldLink != null)
                    {
                        text += System.Environment.NewLine + string.Format(QuestionLinkAccountTextRemoveOld, oldLink.Position.Plan, oldLink.Position);
                    }

                    if (MessageBox.Show(text, QuestionLinkAccountToPositionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        OnDemandLinkAccountToPosition(new PT.TypedEventArgs<Tuple<IAccount, IPosition>>(new Tuple<IAccount, IPosition>(account, position)));
                        // Edits are reset if the target or the position that held the old link is
                        // selected.
                        if ((_controlTree.Selected == position) || ((oldLink != null) && (_controlTree.Selected == oldLink.Position)))
                        {
                            _controlContainer.Cancel();
                        }
                    }
                }
            }
            else if (targetObject is IRow && e.Data.GetDataPresent<IAccount>())
            {
                IRow row = targetObject as IRow;
                IAccount account = e.Data.GetData<IAccount>();

                if (account != null)
                {
                    string text = string.Format(QuestionLinkAccountToRowText, account, row);

                    // Same search as for a position: the account's existing link in the row's
                    // plan, shown to the user and used below to decide on a reset.
                    ILink oldLink = row.Plan.GetAvailablePositions().SelectMany(p => p.GetAvailableLinks()).FirstOrDefault(l => l.Account == account);

                    if (oldLink != null)
                    {
                        text += System.Environment.NewLine + string.Format(QuestionLinkAccountTextRemoveOld, oldLink.Position.Plan, oldLink.Position);
                    }

                    if (MessageBox.Show(text, QuestionLinkAccountToRowCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        OnDemandLinkAccountToRow(new PT.TypedEventArgs<Tuple<IAccount, IRow>>(new Tuple<IAccount, IRow>(account, row)));
                        if ((_controlTree.Selected == row) || ((oldLink != null) && (_controlTree.Selected == oldLink.Position)))
                        {
                            _controlContainer.Cancel();
                        }
                    }
                }
            }
        }

        private void ControlTree_DragOver(object sender, DragEventArgs e)
        {
            var targetObject = _controlTree.GetValueAt(e.X, e.Y);

            // Move wins over Link when both are possible; otherwise the drop is refused with None.
            if (DragAndDropHelper.CanMove(e.Data, targetObject))
            {
                e.Effect = DragDropEffects.Move;
            }
            else if (DragAndDropHelper.CanLink(e.Data, targetObject))
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void FormManagement_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData must match exactly, so Shift+Escape resets but Ctrl+Shift+Escape does
            // nothing.
            switch (e.KeyData)
            {
                case Keys.Shift | Keys.Escape:
                    ButtonCancel_Click(this, EventArgs.Empty);
                    break;
                case Keys.Alt | Keys.Enter:
                    // Alt+Enter saves only when the Save button is enabled, matching what a click
                    // could do.
                    if (_buttonSave.Enabled)
                    {
                        ButtonSave_Click(this, EventArgs.Empty);
                    }
                    break;
            }
        }

        /// <summary>
        /// Icon index into _imageList: 0 for a plan, 1 for a row, 2 for every other object.
        /// </summary>
        private static int ImageIndex(IUserCreatedObject o)
        {
            if (o is IPlan)
            {
                return 0;
            }
            else if (o is IRow)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        private void OnDemandLinkAccountToPosition(PT.TypedEventArgs<Tuple<IAccount, IPosition>> e)
        {
            // Invoked with ?. so a drop with no subscriber simply has no effect.
            DemandLinkAccountToPosition?.Invoke(this, e);
        }

        private void OnDemandLinkAccountToRow(PT.TypedEventArgs<Tuple<IAccount, IRow>> e)
        {
            DemandLinkAccountToRow?.Invoke(this, e);
        }

        private void OnDemandMovePositionInPlan(PT.TypedEventArgs<Tuple<IPosition, IPlan>> e)
        {
            DemandMovePositionInPlan?.Invoke(this, e);
        }

        private void OnDemandMovePositionInRow(PT.TypedEventArgs<Tuple<IPosition, IRow>> e)
        {
            DemandMovePositionInRow?.Invoke(this, e);
        }

        private void OnDemandMoveRowInPlan(PT.TypedEventArgs<Tuple<IRow, IPlan>> e)
        {
            DemandMoveRowInPlan?.Invoke(this, e);
        }

        private void OnDemandMoveRowInRow(PT.TypedEventArgs<Tuple<IRow, IRow>> e)
        {
            DemandMoveRowInRow?.Invoke(this, e);
        }

        private void UpdateButton()
        {
            // Save follows the container's Savable flag and Reset its Modified flag.
            _buttonSave.Enabled = _controlContainer.Savable;
            _buttonCancel.Enabled = _controlContainer.Modified;
        }

        private void UpdateDetails()
        {
            // Shows the plan's text, or an empty string when no plan is set.
            Details = _plan.GetIfNotNull(p => p.ToString(), string.Empty);
        }

        private void UpdatePlan()
        {
            // Reference comparison; the same plan again leaves the tree untouched, so refreshing
            // its content needs RebuildView.
            if (_controlNavigator.Plan != _plan)
            {
                _plan = _controlNavigator.Plan;

                _controlTree.Clear();

                if (_plan != null)
                {
                    AddDataToTreeView();

                    _controlTree.Select(_plan);
                }
            }
        }

        private void UpdatePosition(IPosition position)
        {
            try
            {
                // Detaching stops the Row and Position setters from running
                // ControlNavigator_Changed; finally reattaches the handler even if a setter
                // throws.
                _controlNavigator.Changed -= ControlNavigator_Changed;
                _controlNavigator.Row = position.Row;
                _controlNavigator.Position = position;
            }
            finally
            {
                _controlNavigator.Changed += ControlNavigator_Changed;
            }
        }

        #endregion

    }
}
