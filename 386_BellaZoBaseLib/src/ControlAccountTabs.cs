/*
 * Shows the accounts of mandatory clients in three tabbed trees, one per account degree: main
 * (Double), internal and open item. Each add call sends the item to the tree whose degree matches
 * it and skips managed account types. Degree predicates set in the constructor let each tree
 * reject items that belong to another degree. The tabs hold the shared state: the selected tab
 * decides which tree Selected, CollapseAll and ExpandAll use, and the ShowDegree properties add or
 * remove whole tabs. Demand and Changed events from all three trees, and tab switches, are raised
 * again as this control's own events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class ControlAccountTabs : ControlStandard
    {
        public ControlAccountTabs()
        {
            InitializeComponent();

            // InitializeComponent adds the pages in the order Main, Additional, OpenItem, so index
            // 1 opens the control on the internal tab.
            _tabControl.SelectedTab = _tabControl.TabPages[1];

            // Each tree gets the predicate for its own degree, so it can tell which children
            // belong to it.
            _controlMandatoryClientTreeMain.RelevantChild = IsRelevantMain;
            _controlMandatoryClientTreeInternal.RelevantChild = IsRelevantInternal;
            _controlMandatoryClientTreeOpenItem.RelevantChild = IsRelevantOpenItem;
            // All three trees forward Demand through one handler, so a caller needs to subscribe
            // only once, on this control.
            _controlMandatoryClientTreeMain.Demand += _controlMandatoryClientTree_Demand;
            _controlMandatoryClientTreeInternal.Demand += _controlMandatoryClientTree_Demand;
            _controlMandatoryClientTreeOpenItem.Demand += _controlMandatoryClientTree_Demand;
        }
        private void _controlMandatoryClientTree_Demand(object sender, TypedEventArgs<object> e)
        {
            OnDemand(e);
        }

        /// <summary>
        /// Maps the selected tab to a degree and back. The main tab stands for
        /// AccountDegree.Double.
        /// </summary>
        public AccountDegree AccountDegree
        {
            get
            {
                if (_tabControl.SelectedTab == _tabPageMain)
                    return AccountDegree.Double;
                if (_tabControl.SelectedTab == _tabPageAdditional)
                    return AccountDegree.Internal;
                if (_tabControl.SelectedTab == _tabPageOpenItem)
                    return AccountDegree.OpenItem;
                // Reached when no tab is selected, for example when every page has been hidden
                // through the ShowDegree properties.
                return AccountDegree.Undefined;
            }
            set
            {
                // Undefined, or any other value, leaves the current tab as it is.
                switch (value)
                {
                    case AccountDegree.Double:
                        _tabControl.SelectedTab = _tabPageMain;
                        break;
                    case AccountDegree.Internal:
                        _tabControl.SelectedTab = _tabPageAdditional;
                        break;
                    case AccountDegree.OpenItem:
                        _tabControl.SelectedTab = _tabPageOpenItem;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the selection from the tree on the visible tab, so switching tabs changes the
        /// result even when no tree changed. Returns null when AccountDegree is Undefined.
        /// </summary>
        public IUserDeletableObject Selected
        {
            get
            {
                switch (AccountDegree)
                {
                    case AccountDegree.Double:
                        return _controlMandatoryClientTreeMain.Selected;
                    case AccountDegree.Internal:
                        return _controlMandatoryClientTreeInternal.Selected;
                    case AccountDegree.OpenItem:
                        return _controlMandatoryClientTreeOpenItem.Selected;
                }
                return null;
            }
        }

        public bool ShowDegreeMain
        {
            get { return _tabControl.TabPages.Contains(_tabPageMain); }
            // Only adds or removes the page when its visibility really changes. TabPages.Add
            // appends at the end, so a page that is hidden and shown again can change the tab
            // order.
            set
            {
                if (value && !_tabControl.TabPages.Contains(_tabPageMain))
                    _tabControl.TabPages.Add(_tabPageMain);
                else if (!value && _tabControl.TabPages.Contains(_tabPageMain))
                    _tabControl.TabPages.Remove(_tabPageMain);
            }
        }

        public bool ShowDegreeInternal
        {
            get { return _tabControl.TabPages.Contains(_tabPageAdditional); }
            set
            {
                if (value && !_tabControl.TabPages.Contains(_tabPageAdditional))
                    _tabControl.TabPages.Add(_tabPageAdditional);
                else if (!value && _tabControl.TabPages.Contains(_tabPageAdditional))
                    _tabControl.TabPages.Remove(_tabPageAdditional);
            }
        }

        public bool ShowDegreeOpenItem
        {
            get { return _tabControl.TabPages.Contains(_tabPageOpenItem); }
            set
            {
                if (value && !_tabControl.TabPages.Contains(_tabPageOpenItem))
                    _tabControl.TabPages.Add(_tabPageOpenItem);
                else if (!value && _tabControl.TabPages.Contains(_tabPageOpenItem))
                    _tabControl.TabPages.Remove(_tabPageOpenItem);
            }
        }

        /// <summary>
        /// Shared Changed handler for all three trees, wired in InitializeComponent.
        /// </summary>
        private void _controlMandatoryClientTreeX_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// A tab switch changes what Selected returns, so it raises Changed as well.
        /// </summary>
        private void tclAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// The client is added to all three trees before its types, classes and accounts. Contains
        /// depends on this and checks only the main tree.
        /// </summary>
        public void Add(IMandatoryClient mandatoryClient)
        {
            _controlMandatoryClientTreeMain.Add(mandatoryClient);
            _controlMandatoryClientTreeInternal.Add(mandatoryClient);
            _controlMandatoryClientTreeOpenItem.Add(mandatoryClient);

            // Drops managed types, casts to IAccountType, and makes a list once so the private Add
            // can enumerate it more than once.
            Add(_controlMandatoryClientTreeMain, mandatoryClient.GetAvailableMainTypes().Where(t => !t.IsManaged).OfType<IAccountType>().ToList());
            Add(_controlMandatoryClientTreeInternal, mandatoryClient.GetAvailableInternalTypes().Where(t => !t.IsManaged).OfType<IAccountType>().ToList());
            Add(_controlMandatoryClientTreeOpenItem, mandatoryClient.GetAvailableOpenItemTypes().Where(t => !t.IsManaged).OfType<IAccountType>().ToList());
        }
        /// <summary>
        /// A type that implements more than one degree interface goes into each matching tree.
        /// </summary>
        public void Add(IAccountType type)
        {
            if (type.IsManaged) return;

            if (type is IMainAccountType)
                _controlMandatoryClientTreeMain.Add(type);
            if (type is IInternalAccountType)
                _controlMandatoryClientTreeInternal.Add(type);
            if (type is IOpenItemAccountType)
                _controlMandatoryClientTreeOpenItem.Add(type);
        }
        /// <summary>
        /// Sent to a tree by Degree alone. A class with a degree other than the three is not added
        /// anywhere.
        /// </summary>
        public void Add(AccountClass accountClass)
        {
            if (accountClass.Type.IsManaged) return;

            if (accountClass.Degree == AccountDegree.Double)
                _controlMandatoryClientTreeMain.Add(accountClass);
            if (accountClass.Degree == AccountDegree.Internal)
                _controlMandatoryClientTreeInternal.Add(accountClass);
            if (accountClass.Degree == AccountDegree.OpenItem)
                _controlMandatoryClientTreeOpenItem.Add(accountClass);
        }
        public void Add(IAccount account)
        {
            if (account.Type.IsManaged) return;

            if (account.Degree == AccountDegree.Double)
                _controlMandatoryClientTreeMain.Add(account);
            if (account.Degree == AccountDegree.Internal)
                _controlMandatoryClientTreeInternal.Add(account);
            if (account.Degree == AccountDegree.OpenItem)
                _controlMandatoryClientTreeOpenItem.Add(account);
        }

        /// <summary>
        /// Empties all three trees together, whichever pages are shown.
        /// </summary>
        public void Clear()
        {
            _controlMandatoryClientTreeMain.Clear();
            _controlMandatoryClientTreeInternal.Clear();
            _controlMandatoryClientTreeOpenItem.Clear();
        }

        public void CollapseAll()
        {
            // Matches on the page Name strings set in InitializeComponent, so renaming a page
            // there makes this do nothing.
            switch (_tabControl.SelectedTab.Name)
            {
                case "_tabPageMain":
                    _controlMandatoryClientTreeMain.CollapseAll();
                    break;
                case "_tabPageAdditional":
                    _controlMandatoryClientTreeInternal.CollapseAll();
                    break;
                case "_tabPageOpenItem":
                    _controlMandatoryClientTreeOpenItem.CollapseAll();
                    break;
            }
        }

        /// <summary>
        /// Add(IMandatoryClient) fills all three trees together, so the main tree alone stands for
        /// the whole control.
        /// </summary>
        public bool Contains(IMandatoryClient mandatoryClient)
        {
            return _controlMandatoryClientTreeMain.Contains(mandatoryClient);
        }

        public void ExpandAll()
        {
            switch (_tabControl.SelectedTab.Name)
            {
                case "_tabPageMain":
                    _controlMandatoryClientTreeMain.ExpandAll();
                    break;
                case "_tabPageAdditional":
                    _controlMandatoryClientTreeInternal.ExpandAll();
                    break;
                case "_tabPageOpenItem":
                    _controlMandatoryClientTreeOpenItem.ExpandAll();
                    break;
            }
        }

        /// <summary>
        /// Null is ignored. For an account, class or type, the tab is first switched to that
        /// object's degree. Any other object keeps the current tab.
        /// </summary>
        public void Select(IUserDeletableObject obj)
        {
            if (obj != null)
            {
                if (obj is IAccount)
                    AccountDegree = ((IAccount)obj).Degree;
                else if (obj is AccountClass)
                    AccountDegree = ((AccountClass)obj).Degree;
                else if (obj is IAccountType)
                    AccountDegree = ((IAccountType)obj).ToAccountDegree();

                // Reads the degree back from the selected tab, so an object of another kind is
                // looked up in the tree that is currently shown.
                switch (AccountDegree)
                {
                    case AccountDegree.Double:
                        // The tree is asked to select the object only while its page is part of
                        // the tab control.
                        if (_tabControl.TabPages.Contains(_tabPageMain))
                        {
                            _tabControl.SelectedTab = _tabPageMain;
                            _controlMandatoryClientTreeMain.Select(obj);
                        }
                        break;
                    case AccountDegree.Internal:
                        if (_tabControl.TabPages.Contains(_tabPageAdditional))
                        {
                            _tabControl.SelectedTab = _tabPageAdditional;
                            _controlMandatoryClientTreeInternal.Select(obj);
                        }
                        break;
                    case AccountDegree.OpenItem:
                        if (_tabControl.TabPages.Contains(_tabPageOpenItem))
                        {
                            _tabControl.SelectedTab = _tabPageOpenItem;
                            _controlMandatoryClientTreeOpenItem.Select(obj);
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Fills one tree level by level: the types, then their account classes, then those
        /// classes' accounts.
        /// </summary>
        private static void Add(ControlMandatoryClientTree control, List<IAccountType> accountTypes)
        {
            control.Add(accountTypes);

            // This query is deferred, so enumerating it again at 256 calls
            // GetAvailableAccountClasses again on each type.
            var accountClasses = accountTypes.SelectMany(t => t.GetAvailableAccountClasses()); 
            control.Add(accountClasses);

            var accounts = accountClasses.SelectMany(c => c.GetAvailableAccounts());
            control.Add(accounts);
        }

        /// <summary>
        /// Managed account types are rejected first. After that, a child belongs here if it is an
        /// internal account or type, or an account class whose degree is Internal.
        /// </summary>
        private bool IsRelevantInternal(IChild child)
        {
            if (child is IAccountType && ((IAccountType)child).IsManaged) return false;

            return 
                child is IInternalAccount || 
                child is IInternalAccountType || 
                (child is AccountClass && ((AccountClass)child).Degree == AccountDegree.Internal);
        }
        /// <summary>
        /// Same pattern as IsRelevantInternal, but for main accounts and types and for classes
        /// whose degree is Double.
        /// </summary>
        private bool IsRelevantMain(IChild child)
        {
            if (child is IAccountType && ((IAccountType)child).IsManaged) return false;

            return 
                child is IMainAccount || 
                child is IMainAccountType || 
                (child is AccountClass && ((AccountClass)child).Degree == AccountDegree.Double);
        }
        /// <summary>
        /// Same pattern again, for open-item accounts and types and for classes whose degree is
        /// OpenItem.
        /// </summary>
        private bool IsRelevantOpenItem(IChild child)
        {
            if (child is IAccountType && ((IAccountType)child).IsManaged) return false;

            return 
                child is IOpenItemAccount || 
                child is IOpenItemAccountType || 
                (child is AccountClass && ((AccountClass)child).Degree == AccountDegree.OpenItem);
        }

        /// <summary>
        /// Built in InitializeComponent. Each TabPage field is the only reference to its page while
        /// the page is hidden, so ShowDegree can add it back later.
        /// </summary>
        private System.Windows.Forms.TabControl _tabControl;
        private System.Windows.Forms.TabPage _tabPageMain;
        private ControlMandatoryClientTree _controlMandatoryClientTreeMain;
        private System.Windows.Forms.TabPage _tabPageAdditional;
        private ControlMandatoryClientTree _controlMandatoryClientTreeInternal;
        private System.Windows.Forms.TabPage _tabPageOpenItem;
        private ControlMandatoryClientTree _controlMandatoryClientTreeOpenItem;
        private System.ComponentModel.IContainer components;


        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base class
        /// dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the tab control, the three pages and their trees, applies layout and text from
        /// the resources, and wires each tree's Changed event and the tab switch to the handlers
        /// above. Pages are added in the order Main, Additional, OpenItem, which the constructor
        /// relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAccountTabs));
            this._tabControl = new System.Windows.Forms.TabControl();
            this._tabPageMain = new System.Windows.Forms.TabPage();
            this._controlMandatoryClientTreeMain = new BellaZo.Base.Lib.ControlMandatoryClientTree();
            this._tabPageAdditional = new System.Windows.Forms.TabPage();
            this._controlMandatoryClientTreeInternal = new BellaZo.Base.Lib.ControlMandatoryClientTree();
            this._tabPageOpenItem = new System.Windows.Forms.TabPage();
            this._controlMandatoryClientTreeOpenItem = new BellaZo.Base.Lib.ControlMandatoryClientTree();
            this._tabControl.SuspendLayout();
            this._tabPageMain.SuspendLayout();
            this._tabPageAdditional.SuspendLayout();
            this._tabPageOpenItem.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabControl
            // 
            this._tabControl.AccessibleDescription = null;
            this._tabControl.AccessibleName = null;
            resources.ApplyResources(this._tabControl, "_tabControl");
            this._tabControl.BackgroundImage = null;
            this._tabControl.Controls.Add(this._tabPageMain);
            this._tabControl.Controls.Add(this._tabPageAdditional);
            this._tabControl.Controls.Add(this._tabPageOpenItem);
            this._tabControl.Font = null;
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.SelectedIndexChanged += new System.EventHandler(this.tclAccount_SelectedIndexChanged);
            // 
            // _tabPageMain
            // 
            this._tabPageMain.AccessibleDescription = null;
            this._tabPageMain.AccessibleName = null;
            resources.ApplyResources(this._tabPageMain, "_tabPageMain");
            this._tabPageMain.BackgroundImage = null;
            this._tabPageMain.Controls.Add(this._controlMandatoryClientTreeMain);
            this._tabPageMain.Font = null;
            this._tabPageMain.Name = "_tabPageMain";
            // 
            // _controlMandatoryClientTreeMain
            // 
            this._controlMandatoryClientTreeMain.AccessibleDescription = null;
            this._controlMandatoryClientTreeMain.AccessibleName = null;
            resources.ApplyResources(this._controlMandatoryClientTreeMain, "_controlMandatoryClientTreeMain");
            this._controlMandatoryClientTreeMain.BackgroundImage = null;
            this._controlMandatoryClientTreeMain.CheckBoxes = false;
            this._controlMandatoryClientTreeMain.ContextMain = null;
            this._controlMandatoryClientTreeMain.Font = null;
            this._controlMandatoryClientTreeMain.Name = "_controlMandatoryClientTreeMain";
            this._controlMandatoryClientTreeMain.ReadOnly = false;
            this._controlMandatoryClientTreeMain.Changed += new System.EventHandler(this._controlMandatoryClientTreeX_Changed);
            // 
            // _tabPageAdditional
            // 
            this._tabPageAdditional.AccessibleDescription = null;
            this._tabPageAdditional.AccessibleName = null;
            resources.ApplyResources(this._tabPageAdditional, "_tabPageAdditional");
            this._tabPageAdditional.BackgroundImage = null;
            this._tabPageAdditional.Controls.Add(this._controlMandatoryClientTreeInternal);
            this._tabPageAdditional.Font = null;
            this._tabPageAdditional.Name = "_tabPageAdditional";
            // 
            // _controlMandatoryClientTreeInternal
            // 
            this._controlMandatoryClientTreeInternal.AccessibleDescription = null;
            this._controlMandatoryClientTreeInternal.AccessibleName = null;
            resources.ApplyResources(this._controlMandatoryClientTreeInternal, "_controlMandatoryClientTreeInternal");
            this._controlMandatoryClientTreeInternal.BackgroundImage = null;
            this._controlMandatoryClientTreeInternal.CheckBoxes = false;
            this._controlMandatoryClientTreeInternal.ContextMain = null;
            this._controlMandatoryClientTreeInternal.Font = null;
            this._controlMandatoryClientTreeInternal.Name = "_controlMandatoryClientTreeInternal";
            this._controlMandatoryClientTreeInternal.ReadOnly = false;
            this._controlMandatoryClientTreeInternal.Changed += new System.EventHandler(this._controlMandatoryClientTreeX_Changed);
            // 
            // _tabPageOpenItem
            // 
            this._tabPageOpenItem.AccessibleDescription = null;
            this._tabPageOpenItem.AccessibleName = null;
            resources.ApplyResources(this._tabPageOpenItem, "_tabPageOpenItem");
            this._tabPageOpenItem.BackgroundImage = null;
            this._tabPageOpenItem.Controls.Add(this._controlMandatoryClientTreeOpenItem);
            this._tabPageOpenItem.Font = null;
            this._tabPageOpenItem.Name = "_tabPageOpenItem";
            // 
            // _controlMandatoryClientTreeOpenItem
            // 
            this._controlMandatoryClientTreeOpenItem.AccessibleDescription = null;
            this._controlMandatoryClientTreeOpenItem.AccessibleName = null;
            resources.ApplyResources(this._controlMandatoryClientTreeOpenItem, "_controlMandatoryClientTreeOpenItem");
            this._controlMandatoryClientTreeOpenItem.BackgroundImage = null;
            this._controlMandatoryClientTreeOpenItem.CheckBoxes = false;
            this._controlMandatoryClientTreeOpenItem.ContextMain = null;
            this._controlMandatoryClientTreeOpenItem.Font = null;
            this._controlMandatoryClientTreeOpenItem.Name = "_controlMandatoryClientTreeOpenItem";
            this._controlMandatoryClientTreeOpenItem.ReadOnly = false;
            this._controlMandatoryClientTreeOpenItem.Changed += new System.EventHandler(this._controlMandatoryClientTreeX_Changed);
            // 
            // ControlAccountTabs
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this._tabControl);
            this.Font = null;
            this.Name = "ControlAccountTabs";
            this._tabControl.ResumeLayout(false);
            this._tabPageMain.ResumeLayout(false);
            this._tabPageAdditional.ResumeLayout(false);
            this._tabPageOpenItem.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
