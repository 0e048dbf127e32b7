/*
 * Shows the accounts touched by a set of rules for one fixed account as a check-box tree, where
 * the checked accounts are the ones that share a rule with AccountFixed. Rules enter at _headRules
 * and go down a chain of components wired in InitializeComponent, through _filterRules and
 * _storageRules to _tailRules, whose add and remove events check or uncheck the matching accounts.
 * _accounts holds every account supplied through Add, and _controlVisibleSelection chooses between
 * showing all of them or only the checked ones. RebuildAccounts redraws the tree whenever that
 * choice changes.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.Lib {
    public class ControlRules : ControlStandard {

        /// <summary>
        /// The account every rule must involve; it has to be set before rules are added.
        /// </summary>
        IAccount _accountFixed;
        IContainer components;
        Panel _panel;
        ComponentDataChainDeletedObjectFilter _filterRules;
        ComponentDataChainStorage _storageRules;
        ComponentDataChain _tailRules;
        ComponentDataChain _headRules;
        ControlVisibleSelection _controlVisibleSelection;
        ControlMandatoryClientTree _controlMandatoryClientTree;
        /// <summary>
        /// Every account supplied through Add(IEnumerable&lt;IAccount&gt;); RebuildAccounts adds
        /// these to the tree in show-all mode.
        /// </summary>
        readonly List<IAccount> _accounts = new List<IAccount>();

        public ControlRules() {
            InitializeComponent();
        }

        #region properties

        public IAccount AccountFixed {
            get {
                return _accountFixed;
            }
            // Calls Clear on the chain head before switching the account, so handling of the
            // previous account's rules ends before the new value is in place.
            set {
                _headRules.Clear();
                _accountFixed = value;
            }
        }

        public bool AllowEdit {
            get {
                return !_controlMandatoryClientTree.ReadOnly;
            }
            set {
                _controlMandatoryClientTree.ReadOnly = !value;
            }
        }

        public INumberNameDescriptionObject Selected {
            get {
                return (INumberNameDescriptionObject)_controlMandatoryClientTree.Selected;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// The accounts are always recorded in _accounts, but they reach the tree only while
        /// ShowAll is set; otherwise nodes appear as rules check them.
        /// </summary>
        public void Add(IEnumerable<IAccount> accounts) {
            _accounts.AddRange(accounts);
            if(_controlVisibleSelection.ShowAll) {
                AddMissingAccounts(accounts);
            }
        }

        /// <summary>
        /// Fails before touching the chain if AccountFixed is unset or any rule involves neither of
        /// its two accounts; valid rules go to the chain head.
        /// </summary>
        public void Add(IEnumerable<Rule> rules) {
            Condition.ArgumentIsNotNull(rules, "rules");
            if(AccountFixed == null) {
                throw new InvalidOperationException("Bevor Regeln hinzugefügt werden muss AccountFixed festgelegt werden.");
            }
            if(rules.Any(r => r.Account1 != AccountFixed && r.Account2 != AccountFixed)) {
                throw new ArgumentException("Die Auflistung enthält eine Regel, die nicht AccountFixed betrifft.");
            }
            Rule.GetAccounts(rules.ToList(), AccountFixed).ToList();
            _headRules.Add(rules);
        }

        /// <summary>
        /// The tree is suspended after the base control and resumed before it in EndUpdate, so the
        /// two calls nest.
        /// </summary>
        public override void BeginUpdate() {
            base.BeginUpdate();
            _controlMandatoryClientTree.BeginUpdate();
        }

        /// <summary>
        /// Empties the known accounts and the tree, but leaves the rule chain and AccountFixed as
        /// they are.
        /// </summary>
        public void Clear() {
            _accounts.Clear();
            _controlMandatoryClientTree.Clear();
        }

        public override void EndUpdate() {
            _controlMandatoryClientTree.EndUpdate();
            base.EndUpdate();
        }

        public void Expand(IEnumerable<IAccountType> accountTypes) {
            _controlMandatoryClientTree.Expand(accountTypes);
        }

        public void Expand(IEnumerable<AccountClass> accountClasses) {
            _controlMandatoryClientTree.Expand(accountClasses);
        }

        public List<AccountClass> GetAccountClasses() {
            return _controlMandatoryClientTree.GetAccountClasses();
        }

        public List<IAccountType> GetAccountTypes() {
            return _controlMandatoryClientTree.GetAccountTypes();
        }

        public List<IAccount> GetAccounts() {
            return _controlMandatoryClientTree.GetAccounts();
        }

        public IEnumerable<IAccount> GetChecked() {
            return _controlMandatoryClientTree.GetChecked();
        }

        public IEnumerable<AccountClass> GetExpandedAccountClasses() {
            return _controlMandatoryClientTree.GetExpandedAccountClasses();
        }

        public IEnumerable<IAccountType> GetExpandedAccountTypes() {
            return _controlMandatoryClientTree.GetExpandedAccountTypes();
        }

        #endregion

        /// <summary>
        /// Adds only the nodes the tree still lacks: the missing accounts, then the classes of
        /// those accounts that are missing, then the types of those classes that are missing. It
        /// inserts types first, then classes, then accounts, so each parent is in place before its
        /// children. Example: accounts A1 and A2 of a new class C under a type T already in the
        /// tree give no types, the class [C] and the accounts [A1, A2].
        /// </summary>
        void AddMissingAccounts(IEnumerable<IAccount> accounts) {
            List<IAccount> listAccounts = (from a in accounts
                                           where !_controlMandatoryClientTree.Contains(a)
                                           select a).ToList();
            List<AccountClass> listAccountClasses = (from a in listAccounts.Select(a => a.Class).Distinct()
                                                     where !_controlMandatoryClientTree.Contains(a)
                                                     select a).ToList();
            List<IAccountType> listAccountTypes = (from c in listAccountClasses.Select(c => c.Type).Distinct()
                                                   where !_controlMandatoryClientTree.Contains(c)
                                                   select c).ToList();
            if(listAccountTypes.Any()) {
                _controlMandatoryClientTree.Add(listAccountTypes);
            }
            if(listAccountClasses.Any()) {
                _controlMandatoryClientTree.Add(listAccountClasses);
            }
            if(listAccounts.Any()) {
                _controlMandatoryClientTree.Add(listAccounts);
            }
        }

        /// <summary>
        /// Checked accounts and the selected node are captured before any clearing, because the
        /// filtered branch empties the tree and would otherwise lose both.
        /// </summary>
        void RebuildAccounts() {
            BeginUpdate();
            IAccount[] selected = GetChecked().ToArray();
            IUserDeletableObject select = _controlMandatoryClientTree.Selected;
            // In show-all mode the tree is only topped up from _accounts. In filtered mode it is
            // rebuilt from the checked accounts alone, re-checked, and the old selection is
            // restored if its node still exists.
            if(_controlVisibleSelection.ShowAll) {
                AddMissingAccounts(_accounts);
            } else {
                _controlMandatoryClientTree.Clear();
                AddMissingAccounts(selected);
                _controlMandatoryClientTree.Check(selected);
                if(select != null) {
                    if(_controlMandatoryClientTree.Contains(select)) {
                        _controlMandatoryClientTree.Select(select);
                    }
                }
            }
            // Show-all mode opens only the types and classes of checked accounts, so they stay
            // visible among the rest; the short filtered tree is fully expanded.
            if(_controlVisibleSelection.ShowAll) {
                _controlMandatoryClientTree.Expand(selected.Select(a => a.Type).Distinct());
                _controlMandatoryClientTree.Expand(selected.Select(a => a.Class).Distinct());
            } else {
                _controlMandatoryClientTree.ExpandAll();
            }
            EndUpdate();
            // Scrolling to the selected node and selecting it again happen only after EndUpdate,
            // once the rebuilt tree is updating again.
            if(select != null) {
                if(_controlMandatoryClientTree.Contains(select)) {
                    _controlMandatoryClientTree.EnsureVisible(select);
                    _controlMandatoryClientTree.Select(select);
                }
            }
        }

        #region steuerelemtentereignisse

        void _controlMandatoryClientTree_CheckChanged(object sender, EventArgs e) {
            OnChanged();
        }

        void _controlMandatoryClientTree_DoubleClick(object sender, EventArgs e) {
            OnDoubleClick(EventArgs.Empty);
        }

        void _controlVisibleSelection_Changed(object sender, EventArgs e) {
            RebuildAccounts();
        }

        #endregion

        #region datachainereignisse

        /// <summary>
        /// Maps the incoming rules to their accounts on the other side of AccountFixed. In filtered
        /// mode those nodes may not exist yet, so they are added before Check is called.
        /// </summary>
        void _tailRules_ToAddRange(object sender, DataChainEventArgs e) {
            List<IAccount> listAccounts = Rule.GetAccounts(e.Enumerable.OfType<Rule>().ToList(), AccountFixed).ToList();
            if(_controlVisibleSelection.ShowAll == false) {
                AddMissingAccounts(listAccounts);
            }
            _controlMandatoryClientTree.Check(listAccounts);
        }

        /// <summary>
        /// Only unchecks; the account nodes stay in the tree until the next rebuild.
        /// </summary>
        void _tailRules_ToRemove(object sender, DataChainEventArgs e) {
            List<IAccount> listAccounts = Rule.GetAccounts(e.Enumerable.OfType<Rule>(), AccountFixed).ToList();
            _controlMandatoryClientTree.Uncheck(listAccounts);
        }


        #endregion

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The rule chain runs _headRules, _filterRules, _storageRules, _tailRules; only the tail
        /// has handlers. ShowAll starts false, so the tree starts in filtered mode.
        /// </summary>
        void InitializeComponent() {
            components = new Container();
            _panel = new Panel();
            _controlMandatoryClientTree = new ControlMandatoryClientTree();
            _controlVisibleSelection = new ControlVisibleSelection();
            _filterRules = new ComponentDataChainDeletedObjectFilter(components);
            _storageRules = new ComponentDataChainStorage(components);
            _tailRules = new ComponentDataChain(components);
            _headRules = new ComponentDataChain(components);
            _panel.SuspendLayout();
            SuspendLayout();
            // 
            // _panel
            // 
            _panel.Controls.Add(_controlMandatoryClientTree);
            _panel.Controls.Add(_controlVisibleSelection);
            _panel.Dock = DockStyle.Fill;
            _panel.Location = new Point(0, 0);
            _panel.Name = "_panel";
            _panel.Size = new Size(400, 200);
            _panel.TabIndex = 2;
            // 
            // _controlMandatoryClientTree
            // 
            _controlMandatoryClientTree.AutoScroll = true;
            _controlMandatoryClientTree.CheckBoxes = true;
            _controlMandatoryClientTree.ContextMain = null;
            _controlMandatoryClientTree.DefaultContextMenuStrip = null;
            _controlMandatoryClientTree.Dock = DockStyle.Fill;
            _controlMandatoryClientTree.Location = new Point(0, 83);
            _controlMandatoryClientTree.Name = "_controlMandatoryClientTree";
            _controlMandatoryClientTree.ReadOnly = false;
            _controlMandatoryClientTree.Size = new Size(400, 117);
            _controlMandatoryClientTree.TabIndex = 2;
            _controlMandatoryClientTree.CheckChanged += new EventHandler(_controlMandatoryClientTree_CheckChanged);
            _controlMandatoryClientTree.DoubleClick += new EventHandler(_controlMandatoryClientTree_DoubleClick);
            // 
            // _controlVisibleSelection
            // 
            _controlVisibleSelection.AutoCreateMenuForContext = false;
            _controlVisibleSelection.ContextMain = null;
            _controlVisibleSelection.DefaultContextMenuStrip = null;
            _controlVisibleSelection.Dock = DockStyle.Top;
            _controlVisibleSelection.Location = new Point(0, 0);
            _controlVisibleSelection.Name = "_controlVisibleSelection";
            _controlVisibleSelection.Padding = new Padding(0, 0, 0, 8);
            _controlVisibleSelection.ShowAll = false;
            _controlVisibleSelection.Size = new Size(400, 83);
            _controlVisibleSelection.TabIndex = 1;
            _controlVisibleSelection.Changed += new EventHandler(_controlVisibleSelection_Changed);
            // 
            // _filterRules
            // 
            _filterRules.Next = _storageRules;
            // 
            // _storageRules
            // 
            _storageRules.Next = _tailRules;
            // 
            // _tailRules
            // 
            _tailRules.Next = null;
            _tailRules.ToAddRange += new ComponentDataChain.DataChainEventHandler(_tailRules_ToAddRange);
            _tailRules.ToRemove += new ComponentDataChain.DataChainEventHandler(_tailRules_ToRemove);
            // 
            // _headRules
            // 
            _headRules.Next = _filterRules;
            // 
            // ControlRules
            // 
            AutoCreateMenuForContext = false;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_panel);
            Name = "ControlRules";
            Size = new Size(400, 200);
            _panel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
