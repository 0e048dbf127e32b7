/*
 * Combines a grid of a commitment's positions with an editor for the selected position's
 * accounting assignments, one above the other in a horizontal split. The control keeps a
 * dictionary that gives each position in the grid its own SimpleAssignmentStrategy. Add and Remove
 * update the dictionary and the grid together, and the grid's AddedPosition and RemovedPosition
 * events keep it in step when the grid changes its own rows. Selecting a row refills the
 * assignment editor from that position's strategy. Edits in either part recompute the position's
 * split percent in the grid and raise Changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Lib
{
    public class ControlPositions : ControlStandard, IControlDefaultAccountingUnit
    {
        public ControlPositions()
        {
            InitializeComponent();

            // These handlers are attached after InitializeComponent because the grid field is only
            // created there.
            _controlPositionDatas.AddedPosition += _controlPositionDatas_AddedPosition;
            _controlPositionDatas.RemovedPosition += _controlPositionDatas_RemovedPosition;
        }

        public event EventHandler SelectedChanged;

        public bool AllowAddNew
        {
            get { return _controlPositionDatas.AllowAddNew; }
            set { _controlPositionDatas.AllowAddNew = value; }
        }

        /// <summary>
        /// The attribute only tells the designer the default value; the actual value is held by the
        /// grid.
        /// </summary>
        [DefaultValue(false)]
        public bool AutoPositions
        {
            get { return _controlPositionDatas.AutoPositions; }
            set
            {
                _controlPositionDatas.AutoPositions = value;
            }
        }

        public ICommitment Commitment
        {
            get { return _controlPositionDatas.Commitment; }
            set
            {
                // Setting the same commitment again keeps the existing strategies; a different one
                // discards them. Setting null passes this check and only clears the strategies and
                // the grid.
                if (value == Commitment)
                {
                    return;
                }

                _strategies.Clear();
                _controlPositionDatas.Commitment = value;
                if (value == null)
                {
                    return;
                }
                
                // The strategies were just cleared, so UpdatePercent finds no strategy here and
                // takes each percent from the commitment's own split main account.
                foreach (var position in value.GetAvailablePositions())
                {
                    UpdatePercent(position);
                }
            }
        }

        public IAccountingUnit DefaultAccountingUnit { get; set; }

        public bool ReadOnly
        {
            get { return _controlPositionDatas.ReadOnly; }
            set
            {
                // Assigning the current value again does nothing, so PropertyChanged is raised
                // only on a real change. The grid and the assignment editor are always switched
                // together.
                if (value != ReadOnly)
                {
                    _controlPositionDatas.ReadOnly = value;
                    _controlAssignments.ReadOnly = value;

                    OnPropertyChanged("ReadOnly");
                }
            }
        }

        public IPosition Selected
        {
            get { return _controlPositionDatas.Selected; }
            set { _controlPositionDatas.Selected = value; }
        }

        public void Add(IPosition position)
        {
            Condition.ArgumentIsNotNull(position, "position");
            Condition.ArgumentIs(position, p => p.Commitment == Commitment, "position", "Falsche Disposition");
            // Adding the strategy first matters: the grid's Add raises AddedPosition, and that
            // handler sees the key already present and does not create a second strategy.
            Condition.ArgumentIs(position, p => !_strategies.ContainsKey(position), "param", "Bereits hinzugefügt");

            _strategies.Add(position, new SimpleAssignmentStrategy((Position) position, DefaultAccountingUnit));

            _controlPositionDatas.Add(position);
        }

        /// <summary>
        /// The checks run in this order: null, then a position from another commitment, then a
        /// position with no strategy. Only then are the assignments handed to that position's
        /// strategy.
        /// </summary>
        public void Apply(IPosition position, List<AccountingAssignment<Position>> assignments)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            if (position.Commitment != Commitment)
            {
                throw new ArgumentException("falsche Disposition", "position");
            }
            if (!_strategies.ContainsKey(position))
            {
                throw new ArgumentException("Nicht vorhanden", "position");
            }

            _strategies[position].Apply(assignments);
        }

        public void Clear()
        {
            // Each strategy is disposed before the dictionary and the grid are emptied, so none
            // stays reachable after Clear.
            foreach (var strategy in _strategies.Values)
            {
                strategy.Dispose();
            }

            _strategies.Clear();
            _controlPositionDatas.Clear();
        }

        /// <summary>
        /// The list returned is the strategy's own Choices object, and the assignment editor is
        /// filled from the same object.
        /// </summary>
        public List<AccountingAssignmentChoice> GetChoices(IPosition position)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            if (position.Commitment != Commitment)
            {
                throw new ArgumentException("falsche Disposition", "position");
            }
            if (!_strategies.ContainsKey(position))
            {
                throw new ArgumentException("Nicht hinzugefügt", "position");
            }

            return _strategies[position].Choices;
        }

        public IPositionData GetData(IPosition position)
        {
            return _controlPositionDatas.GetData(position);
        }

        public List<IPosition> GetPositions()
        {
            return _controlPositionDatas.GetPositions();
        }

        public void Remove(IPosition position)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            if (position.Commitment != Commitment)
            {
                throw new ArgumentException("falsche Disposition", "position");
            }
            if (!_strategies.ContainsKey(position))
            {
                throw new ArgumentException("Nicht hinzugefügt", "position");
            }

            // The dictionary entry is removed first, so the RemovedPosition handler raised by the
            // grid finds no key and does nothing.
            _strategies.Remove(position);
            _controlPositionDatas.Remove(position);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OnSelectedChanged()
        {
            if (SelectedChanged != null)
            {
                SelectedChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The editor is emptied even when no row is selected. The indexer needs the selected
        /// position to have a strategy, which Add and the AddedPosition handler provide.
        /// </summary>
        private void UpdateAssignments()
        {
            _controlAssignments.Clear();

            var position = _controlPositionDatas.Selected;
            if (position != null)
            {
                foreach (var choice in _strategies[position].Choices)
                {
                    _controlAssignments.Add(choice);
                }

                UpdatePercent(position);
            }
        }

        /// <summary>
        /// The first split choice whose selected main account has a nonzero PercentCalc wins.
        /// Example: a split choice with 19 writes 19 and returns. A split choice with no account
        /// writes 0 and the loop goes on. If nothing nonzero is found, the commitment's single
        /// split main account overrides the value, for example with 7.
        /// </summary>
        private void UpdatePercent(IPosition position)
        {
            if (_strategies.ContainsKey(position))
            {
                foreach (var choice in _strategies[position].Choices)
                {
                    if (choice.Split)
                    {
                        var mainAccount = (IMainAccount) choice.Selected;
                        var percent = (mainAccount == null) ? 0 : mainAccount.PercentCalc;

                        _controlPositionDatas.SetPercent(position, percent);
                        if (percent != 0)
                        {
                            return;
                        }
                    }
                }
            }

            // SingleOrDefault throws if the commitment has more than one split main account. With
            // none, the percent last written above stays.
            var account = position.Commitment.GetAssignments()
                .Select(a => a.Account)
                .OfType<IMainAccount>()
                .SingleOrDefault(a => a.Split);

            if (account != null)
            {
                _controlPositionDatas.SetPercent(position, account.PercentCalc);
            }
        }

        /// <summary>
        /// Editing an assignment can change the split account, so the selected row's percent is
        /// recomputed before Changed is raised.
        /// </summary>
        private void _controlAssignments_Changed(object sender, EventArgs e)
        {
            if (_controlPositionDatas.Selected != null)
            {
                UpdatePercent(_controlPositionDatas.Selected);
            }

            OnChanged();
        }

        private void _controlPositionDatas_AddedPosition(object sender, TypedEventArgs<IPosition> e)
        {
            var position = e.Argument;
            if (!_strategies.ContainsKey(position))
            {
                _strategies.Add(position, new SimpleAssignmentStrategy((Position) position, DefaultAccountingUnit));
            }
        }

        private void _controlPositionDatas_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// When focus leaves the grid, text typed into the selected row that differs from the
        /// position's stored text is offered to the assignment editor as its main-account column
        /// text. Focus always moves to the editor afterwards, even when no row is selected.
        /// </summary>
        private void _controlPositionDatas_Leave(object sender, EventArgs e)
        {
            if (Selected != null && !Selected.IsDeleted)
            {
                var text = _controlPositionDatas.GetData(Selected).Text;

                if (!string.IsNullOrEmpty(text) && Selected.Text != text)
                {
                    _controlAssignments.TryInitializeColumnTextForMainAccounts(text);
                }
            }

            _controlAssignments.Focus();
        }

        private void _controlPositionDatas_RemovedPosition(object sender, TypedEventArgs<IPosition> e)
        {
            var position = e.Argument;
            if (_strategies.ContainsKey(position))
            {
                _strategies.Remove(position);
            }
        }

        /// <summary>
        /// The editor is refilled before SelectedChanged is raised, so subscribers already see the
        /// new position's choices.
        /// </summary>
        private void _controlPositionDatas_SelectedChanged(object sender, EventArgs e)
        {
            UpdateAssignments();
            OnSelectedChanged();
        }

        private void _controlPositions_Load(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Builds the layout: the grid fills the upper panel at 234 pixels and the assignment
        /// editor fills the rest. It also wires the grid's Leave, SelectedChanged and Changed
        /// events, the editor's Changed event and the control's Load event.
        /// </summary>
        private void InitializeComponent()
        {
            _splitContainer = new System.Windows.Forms.SplitContainer();
            _controlPositionDatas = new BellaZo.Commitments.Lib.ControlPositionDatas();
            _controlAssignments = new BellaZo.Commitments.Lib.ControlAssignments();
            _splitContainer.Panel1.SuspendLayout();
            _splitContainer.Panel2.SuspendLayout();
            _splitContainer.SuspendLayout();
            SuspendLayout();
            //
            // _splitContainer
            //
            _splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            _splitContainer.Location = new System.Drawing.Point(0, 0);
            _splitContainer.Name = "_splitContainer";
            _splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            //
            // _splitContainer.Panel1
            //
            _splitContainer.Panel1.Controls.Add(_controlPositionDatas);
            //
            // _splitContainer.Panel2
            //
            _splitContainer.Panel2.Controls.Add(_controlAssignments);
            _splitContainer.Size = new System.Drawing.Size(785, 410);
            _splitContainer.SplitterDistance = 234;
            _splitContainer.TabIndex = 0;
            _splitContainer.TabStop = false;
            //
            // _controlPositionDatas
            //
            _controlPositionDatas.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlPositionDatas.Location = new System.Drawing.Point(0, 0);
            _controlPositionDatas.Name = "_controlPositionDatas";
            _controlPositionDatas.Selected = null;
            _controlPositionDatas.Size = new System.Drawing.Size(785, 234);
            _controlPositionDatas.TabIndex = 0;
            _controlPositionDatas.Leave += _controlPositionDatas_Leave;
            _controlPositionDatas.SelectedChanged += _controlPositionDatas_SelectedChanged;
            _controlPositionDatas.Changed += _controlPositionDatas_Changed;
            //
            // _controlAssignments
            //
            _controlAssignments.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlAssignments.Location = new System.Drawing.Point(0, 0);
            _controlAssignments.Name = "_controlAssignments";
            _controlAssignments.Size = new System.Drawing.Size(785, 172);
            _controlAssignments.TabIndex = 0;
            _controlAssignments.Changed += _controlAssignments_Changed;
            //
            // ControlPositions
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            Controls.Add(_splitContainer);
            Name = "ControlPositions";
            Size = new System.Drawing.Size(785, 410);
            Load += _controlPositions_Load;
            _splitContainer.Panel1.ResumeLayout(false);
            _splitContainer.Panel2.ResumeLayout(false);
            _splitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Maps each position shown in the grid to its assignment strategy. Keys are IPosition
        /// references, and every access that might miss a key is checked with ContainsKey first,
        /// except UpdateAssignments.
        /// </summary>
        private readonly Dictionary<IPosition, SimpleAssignmentStrategy> _strategies = new Dictionary<IPosition, SimpleAssignmentStrategy>();
        private IContainer components;
        private SplitContainer _splitContainer;
        private ControlPositionDatas _controlPositionDatas;

        private ControlAssignments _controlAssignments;
    }
}
