/*
 * Provides a two-way editor for which users may see which groups in a plan's budget report. The
 * editor has two views. One lists groups and lets users be checked for the selected group. The
 * other lists users and lets groups be checked for the selected user. Each view keeps its checked
 * edits in its own dictionary, keyed by the left-hand selection. These edits are compared against
 * the plan's stored grants to decide what is new or modified. Callers load users with Add and a
 * plan with Set. They read the pending edits through the two GetUserRestrictionToProcess
 * properties. Switching views raises DemandSave first if the current view has unsaved edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib;

public class ControlGroupReportUserRestrictions : ControlStandard, ICustomFormatter
{
    /// <summary>
    /// Pending edits of the group-to-users view: the selected group maps to the users last checked
    /// for it. Each entry is fully replaced whenever the right-hand user list changes.
    /// </summary>
    private readonly Dictionary<Group, List<UserWrapper>> _userRestrictionsViewGroupToUsers = new Dictionary<Group, List<UserWrapper>>();

    /// <summary>
    /// Pending edits of the user-to-groups view: the selected user wrapper maps to the groups last
    /// checked for it.
    /// </summary>
    private readonly Dictionary<UserWrapper, List<Group>> _userRestrictionsViewUserToGroups = new Dictionary<UserWrapper, List<Group>>();

    /// <summary>
    /// When true, the right-hand group list shows only the groups assigned to the selected user;
    /// otherwise it shows every available group of the plan.
    /// </summary>
    private bool _showOnlyAssignments;

    private IContainer components;

    private Panel _panelViewGroupToUsers;

    private SplitContainer _splitContainerViewGroupToUsers;

    private Panel _panelLeftTopGroups;

    private Label _labelGroupsLeft;

    private Panel _panelRightTopUsers;

    private Label _labelUsersRight;

    private ControlList _controlListUsersRight;

    private ToolStrip _toolStripViewGroupToUsers;

    private ToolStripButton _buttonViewUserToGroups;

    private Panel _panelViewUserToGroups;

    private SplitContainer _splitContainerViewUserToGroups;

    private Panel _panelLeftTopUsers;

    private ToolStrip _toolStripViewUserToGroups;

    private ToolStripButton _buttonViewGroupToUsers;

    private Label _labelUsersLeft;

    private ControlList _controlListUsersLeft;

    private ControlUserDeletableObjectList _controlListGroupsLeft;

    private ControlUserDeletableObjectList _controlListGroupsRight;

    private Panel _panelRightTopGroups;

    private Label _labelGroupsRigth;

    private ToolStrip _toolStripGroupsRight;

    private ToolStripButton _buttonToggleViewGroupsRight;

    public IEnumerable<KeyValuePair<Group, List<UserWrapper>>> GetUserRestrictionToProcessViewGroupToUsers
    {
        get
        {
            // This binds to the static overload, which compares a group's pending users with the
            // users already granted access.
            return _userRestrictionsViewGroupToUsers.Where(GetIsNewOrModified);
        }
    }

    public IEnumerable<KeyValuePair<UserWrapper, List<Group>>> GetUserRestrictionToProcessViewUserToGroups
    {
        get
        {
            // This binds to the instance overload, which compares a user's pending groups with the
            // plan's stored restrictions for that user.
            return _userRestrictionsViewUserToGroups.Where(GetIsNewOrModified);
        }
    }

    public bool IsModified => GetIsModified();

    /// <summary>
    /// Control.Visible also reads false while this control itself is not shown, so GetIsModified
    /// then checks the user-to-groups edits.
    /// </summary>
    public bool IsViewGroupToUsers => _panelViewGroupToUsers.Visible;

    public Group SelectedGroup
    {
        get
        {
            return _controlListGroupsLeft.Selected as Group;
        }
        set
        {
            _controlListGroupsLeft.Selected = value;
        }
    }

    public IPlan? SelectedPlan { get; private set; }

    public UserWrapper? SelectedUser
    {
        get
        {
            return _controlListUsersLeft.Selected as UserWrapper;
        }
        set
        {
            _controlListUsersLeft.Selected = value;
        }
    }

    public event EventHandler? DemandSave;

    public ControlGroupReportUserRestrictions()
    {
        // The designer sets every Formatter to null, so the formatter assignments must come after
        // InitializeComponent.
        InitializeComponent();
        _controlListGroupsLeft.Changed += ControlListGroupsLeft_Changed;
        _controlListUsersRight.Changed += ControlListUserRight_Changed;
        _controlListUsersLeft.Changed += ControlListUsersLeft_Changed;
        _controlListGroupsRight.Changed += ControlListGroupsRight_Changed;
        _controlListGroupsLeft.Formatter = this;
        _controlListUsersRight.Formatter = this;
        _controlListUsersLeft.Formatter = this;
        _controlListGroupsRight.Formatter = this;
        _showOnlyAssignments = true;
        // The editor starts in the user-to-groups view, showing only the assigned groups.
        SetViewUserToGroups();
    }

    public void Add(User[] users)
    {
        Condition.ArgumentIsNotNull(users, "users");
        // The same wrapper instances go into both user lists. A Group set on a wrapper in one list
        // is therefore seen in the other, and the left list's selection can be used as a
        // dictionary key.
        UserWrapper[] wrappers = users.Select((User usr) => new UserWrapper(usr, this)).ToArray();
        _controlListUsersLeft.AddRange(wrappers);
        _controlListUsersRight.AddRange(wrappers);
    }

    /// <summary>
    /// Resets the plan, groups, pending edits and selections. The user lists stay filled, so users
    /// added once survive a Clear.
    /// </summary>
    public void Clear()
    {
        SelectedPlan = null;
        _controlListGroupsLeft.Clear();
        _controlListGroupsRight.Clear();
        _userRestrictionsViewGroupToUsers.Clear();
        _userRestrictionsViewUserToGroups.Clear();
        SelectedGroup = null;
        SelectedUser = null;
        _controlListUsersRight.Enabled = false;
        _controlListGroupsRight.Enabled = false;
    }

    /// <summary>
    /// Serves the list columns: each ColumnFormats entry set in the designer arrives here as
    /// format. An argument of the wrong type, or an unknown format, yields an empty cell.
    /// </summary>
    public string Format(string? format, object? arg, IFormatProvider? formatProvider)
    {
        Group group = arg as Group;
        UserWrapper userWrapper = arg as UserWrapper;
        switch (format)
        {
            case "fGroupNumber":
                return group?.Number ?? string.Empty;
            case "fGroupName":
                return group?.Name ?? string.Empty;
            case "fUserLogin":
                return userWrapper?.Login ?? string.Empty;
            case "fUserName":
                return userWrapper?.Name ?? string.Empty;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Appends the plan's groups to the left list without clearing it first, so Clear is what
    /// removes the previous plan's groups.
    /// </summary>
    public void Set(IPlan plan)
    {
        Condition.ArgumentIsNotNull(plan, "plan");
        SelectedPlan = plan;
        Group[] groups = plan.GetAvailableGroups().ToArray();
        _controlListGroupsLeft.AddRange(groups);
    }

    private void ButtonToggleViewGroupsRight_Click(object? sender, EventArgs e)
    {
        _showOnlyAssignments = !_showOnlyAssignments;
        _buttonToggleViewGroupsRight.Text = GetTextButtonToggleViewGroupsRight();
        // The refresh also rewrites the button text, after the plain text update above.
        UpdateControlListGroupsRight();
    }

    private void ButtonViewGroupToUsers_Click(object? sender, EventArgs e)
    {
        if (IsModified)
        {
            OnDemandSave();
        }
        SetViewGroupToUsers();
    }

    private void ButtonViewUserToGroups_Click(object? sender, EventArgs e)
    {
        if (IsModified)
        {
            OnDemandSave();
        }
        SetViewUserToGroups();
    }

    private void ControlListGroupsLeft_Changed(object? sender, EventArgs e)
    {
        // Each shown wrapper is told the new group. Then the users to check are taken from the
        // pending edit if there is one, otherwise from the group's stored grants.
        _controlListUsersRight.Enabled = SelectedGroup != null;
        UserWrapper[] wrappers = _controlListUsersRight.GetValues<UserWrapper>().ToArray();
        foreach (UserWrapper userWrapper in wrappers)
        {
            userWrapper.Group = SelectedGroup;
        }
        User[] restrictions = GetUserRestrictionsViewGroupToUsers().ToArray();
        // Matching is by Id because the restrictions may be stored User objects rather than the
        // wrappers shown in the list.
        UserWrapper[] values = (from uw in wrappers
                                where restrictions.Any((User usr) => usr.Id == uw.Id)
                                select uw).ToArray();
        _controlListUsersRight.SetChecked(values);
        OnChanged();
    }

    /// <summary>
    /// This does nothing without a selected user, because the edit would have no key.
    /// </summary>
    private void ControlListGroupsRight_Changed(object? sender, EventArgs e)
    {
        if (SelectedUser != null)
        {
            IEnumerable<Group> checkedGroups = _controlListGroupsRight.GetChecked().OfType<Group>();
            if (!_userRestrictionsViewUserToGroups.ContainsKey(SelectedUser))
            {
                _userRestrictionsViewUserToGroups.Add(SelectedUser, new List<Group>());
            }
            else
            {
                // The list is cleared in place rather than replaced, so the checked groups become
                // the full new assignment.
                _userRestrictionsViewUserToGroups[SelectedUser].Clear();
            }
            _userRestrictionsViewUserToGroups[SelectedUser].AddRange(checkedGroups);
            OnChanged();
        }
    }

    private void ControlListUserRight_Changed(object? sender, EventArgs e)
    {
        if (SelectedGroup != null)
        {
            IEnumerable<UserWrapper> checkedUsers = _controlListUsersRight.GetChecked().OfType<UserWrapper>();
            if (!_userRestrictionsViewGroupToUsers.ContainsKey(SelectedGroup))
            {
                _userRestrictionsViewGroupToUsers.Add(SelectedGroup, new List<UserWrapper>());
            }
            else
            {
                _userRestrictionsViewGroupToUsers[SelectedGroup].Clear();
            }
            _userRestrictionsViewGroupToUsers[SelectedGroup].AddRange(checkedUsers);
            OnChanged();
        }
    }

    private void ControlListUsersLeft_Changed(object? sender, EventArgs e)
    {
        UpdateControlListGroupsRight();
        OnChanged();
    }

    private bool GetIsModified()
    {
        if (IsViewGroupToUsers)
        {
            return _userRestrictionsViewGroupToUsers.Any(GetIsNewOrModified);
        }
        return _userRestrictionsViewUserToGroups.Any(GetIsNewOrModified);
    }

    /// <summary>
    /// An entry counts as new or modified when a pending group has no matching stored restriction,
    /// or when a stored restriction's group is missing from the pending list. For example, stored
    /// {A,B} and pending {A,C} gives true, because C has no match. With no plan this gives false.
    /// </summary>
    private bool GetIsNewOrModified(KeyValuePair<UserWrapper, List<Group>> pair)
    {
        if (SelectedPlan == null)
        {
            return false;
        }
        IPlanReportUserRestriction[] restrictions = (from r in SelectedPlan.GetAvailableUserRestrictions()
                                                     where r.User.Id == pair.Key.Id
                                                     select r).OfType<IPlanReportUserRestriction>().ToArray();
        // The first test finds groups newly checked; the second finds stored groups that were
        // unchecked.
        return pair.Value.Any((Group gr) => restrictions.None((IPlanReportUserRestriction r) => r.Match(gr, pair.Key))) || restrictions.Any((IPlanReportUserRestriction r) => pair.Value.None((Group gr) => r.Group == gr));
    }

    private static bool GetIsNewOrModified(KeyValuePair<Group, List<UserWrapper>> pair)
    {
        if (pair.Key.GetUsersAccessGranted().SetEquals(pair.Value))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The result is empty without a plan or user. It reads "assigned (available)", such as "3
    /// (10)", when the two sets differ; otherwise it is the resource text for all groups.
    /// </summary>
    private string GetTextButtonToggleViewGroupsRight()
    {
        if (SelectedPlan == null || SelectedUser == null)
        {
            return string.Empty;
        }
        Group[] availableGroups = SelectedPlan.GetAvailableGroups().ToArray();
        Group[] assignedGroups = GetUserRestrictionsViewUserToGroups(SelectedUser).ToArray();
        if (!availableGroups.SetEquals(assignedGroups))
        {
            return string.Format("{0} ({1})", assignedGroups.Length, availableGroups.Length);
        }
        return Properties.Resources.TextAll;
    }

    /// <summary>
    /// A pending edit for the selected group wins over the stored grants; with no group, the result
    /// is empty.
    /// </summary>
    private IEnumerable<User> GetUserRestrictionsViewGroupToUsers()
    {
        if (SelectedGroup == null)
        {
            return new User[0];
        }
        if (_userRestrictionsViewGroupToUsers.ContainsKey(SelectedGroup))
        {
            return _userRestrictionsViewGroupToUsers[SelectedGroup];
        }
        return SelectedGroup.GetUsersAccessGranted();
    }

    /// <summary>
    /// A pending edit for the user wins over the plan's stored report grants; with no user or plan,
    /// the result is empty.
    /// </summary>
    private IEnumerable<Group> GetUserRestrictionsViewUserToGroups(UserWrapper? user)
    {
        if (user == null || SelectedPlan == null)
        {
            return new Group[0];
        }
        if (_userRestrictionsViewUserToGroups.ContainsKey(user))
        {
            return _userRestrictionsViewUserToGroups[user];
        }
        return SelectedPlan.GetGroupsReportAccessGranted(user);
    }

    private void OnDemandSave()
    {
        // Handlers of DemandSave run before OnChanged, so they see the edits that are still
        // pending.
        this.DemandSave?.Invoke(this, EventArgs.Empty);
        OnChanged();
    }

    private void SetViewGroupToUsers()
    {
        _panelViewUserToGroups.Visible = false;
        // Docking to Fill makes the shown panel take the whole control while the other is hidden.
        _panelViewGroupToUsers.Dock = DockStyle.Fill;
        _panelViewGroupToUsers.Visible = true;
    }

    private void SetViewUserToGroups()
    {
        _panelViewGroupToUsers.Visible = false;
        _panelViewUserToGroups.Dock = DockStyle.Fill;
        _panelViewUserToGroups.Visible = true;
    }

    /// <summary>
    /// The list is emptied and disabled when no user is selected. Without a plan it also stays
    /// empty.
    /// </summary>
    private void UpdateControlListGroupsRight()
    {
        _controlListGroupsRight.Enabled = SelectedUser != null;
        _controlListGroupsRight.Clear();
        if (SelectedUser == null || SelectedPlan == null)
        {
            return;
        }
        Group[] assignedGroups = GetUserRestrictionsViewUserToGroups(SelectedUser).ToArray();
        _controlListGroupsRight.AddRange(_showOnlyAssignments ? assignedGroups : SelectedPlan.GetAvailableGroups());
        // Checkmarks are set only when at least one available group has RestrictedReportAccess;
        // otherwise the groups are listed unchecked.
        if (SelectedPlan.GetAvailableGroups().Any((Group gr) => gr.RestrictedReportAccess))
        {
            _controlListGroupsRight.SetChecked(assignedGroups);
        }
        _buttonToggleViewGroupsRight.Text = GetTextButtonToggleViewGroupsRight();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds both views. Each is a split container with a header panel and a list on either side.
    /// The view-switch buttons call the click handlers above, and each column format matches a case
    /// in Format.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BellaZo.Budget.Lib.ControlGroupReportUserRestrictions));
        this._panelViewGroupToUsers = new System.Windows.Forms.Panel();
        this._splitContainerViewGroupToUsers = new System.Windows.Forms.SplitContainer();
        this._controlListGroupsLeft = new BellaZo.MelnoFen.Lib.ControlUserDeletableObjectList();
        this._panelLeftTopGroups = new System.Windows.Forms.Panel();
        this._toolStripViewGroupToUsers = new System.Windows.Forms.ToolStrip();
        this._buttonViewUserToGroups = new System.Windows.Forms.ToolStripButton();
        this._labelGroupsLeft = new System.Windows.Forms.Label();
        this._controlListUsersRight = new BellaZo.MelnoFen.Lib.ControlList();
        this._panelRightTopUsers = new System.Windows.Forms.Panel();
        this._labelUsersRight = new System.Windows.Forms.Label();
        this._panelViewUserToGroups = new System.Windows.Forms.Panel();
        this._splitContainerViewUserToGroups = new System.Windows.Forms.SplitContainer();
        this._controlListUsersLeft = new BellaZo.MelnoFen.Lib.ControlList();
        this._panelLeftTopUsers = new System.Windows.Forms.Panel();
        this._toolStripViewUserToGroups = new System.Windows.Forms.ToolStrip();
        this._buttonViewGroupToUsers = new System.Windows.Forms.ToolStripButton();
        this._labelUsersLeft = new System.Windows.Forms.Label();
        this._controlListGroupsRight = new BellaZo.MelnoFen.Lib.ControlUserDeletableObjectList();
        this._panelRightTopGroups = new System.Windows.Forms.Panel();
        this._toolStripGroupsRight = new System.Windows.Forms.ToolStrip();
        this._buttonToggleViewGroupsRight = new System.Windows.Forms.ToolStripButton();
        this._labelGroupsRigth = new System.Windows.Forms.Label();
        this._panelViewGroupToUsers.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this._splitContainerViewGroupToUsers).BeginInit();
        this._splitContainerViewGroupToUsers.Panel1.SuspendLayout();
        this._splitContainerViewGroupToUsers.Panel2.SuspendLayout();
        this._splitContainerViewGroupToUsers.SuspendLayout();
        this._panelLeftTopGroups.SuspendLayout();
        this._toolStripViewGroupToUsers.SuspendLayout();
        this._panelRightTopUsers.SuspendLayout();
        this._panelViewUserToGroups.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this._splitContainerViewUserToGroups).BeginInit();
        this._splitContainerViewUserToGroups.Panel1.SuspendLayout();
        this._splitContainerViewUserToGroups.Panel2.SuspendLayout();
        this._splitContainerViewUserToGroups.SuspendLayout();
        this._panelLeftTopUsers.SuspendLayout();
        this._toolStripViewUserToGroups.SuspendLayout();
        this._panelRightTopGroups.SuspendLayout();
        this._toolStripGroupsRight.SuspendLayout();
        base.SuspendLayout();
        this._panelViewGroupToUsers.Controls.Add(this._splitContainerViewGroupToUsers);
        this._panelViewGroupToUsers.Dock = System.Windows.Forms.DockStyle.Top;
        this._panelViewGroupToUsers.Location = new System.Drawing.Point(0, 0);
        this._panelViewGroupToUsers.Margin = new System.Windows.Forms.Padding(0);
        this._panelViewGroupToUsers.Name = "_panelViewGroupToUsers";
        this._panelViewGroupToUsers.Size = new System.Drawing.Size(1083, 384);
        this._panelViewGroupToUsers.TabIndex = 0;
        this._splitContainerViewGroupToUsers.Dock = System.Windows.Forms.DockStyle.Fill;
        this._splitContainerViewGroupToUsers.Location = new System.Drawing.Point(0, 0);
        this._splitContainerViewGroupToUsers.Margin = new System.Windows.Forms.Padding(0);
        this._splitContainerViewGroupToUsers.Name = "_splitContainerViewGroupToUsers";
        this._splitContainerViewGroupToUsers.Panel1.Controls.Add(this._controlListGroupsLeft);
        this._splitContainerViewGroupToUsers.Panel1.Controls.Add(this._panelLeftTopGroups);
        this._splitContainerViewGroupToUsers.Panel2.Controls.Add(this._controlListUsersRight);
        this._splitContainerViewGroupToUsers.Panel2.Controls.Add(this._panelRightTopUsers);
        this._splitContainerViewGroupToUsers.Size = new System.Drawing.Size(1083, 384);
        this._splitContainerViewGroupToUsers.SplitterDistance = 450;
        this._splitContainerViewGroupToUsers.TabIndex = 0;
        this._controlListGroupsLeft.CheckBoxes = false;
        this._controlListGroupsLeft.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[2]
        {
            System.Windows.Forms.HorizontalAlignment.Left,
            System.Windows.Forms.HorizontalAlignment.Left
        };
        this._controlListGroupsLeft.ColumnCaptions = new string[2] { "Nummer", "Name" };
        this._controlListGroupsLeft.ColumnCount = 2;
        this._controlListGroupsLeft.ColumnFormats = new string[2] { "fGroupNumber", "fGroupName" };
        this._controlListGroupsLeft.ColumnNames = new string[2] { "colNumer", "colName" };
        this._controlListGroupsLeft.ColumnWidths = new int[2] { 120, 400 };
        this._controlListGroupsLeft.ContextMain = null;
        this._controlListGroupsLeft.DefaultContextMenuStrip = null;
        this._controlListGroupsLeft.Dock = System.Windows.Forms.DockStyle.Fill;
        this._controlListGroupsLeft.Formatter = null;
        this._controlListGroupsLeft.ImageList = null;
        this._controlListGroupsLeft.Location = new System.Drawing.Point(0, 24);
        this._controlListGroupsLeft.Name = "_controlListGroupsLeft";
        this._controlListGroupsLeft.OrderingColumn = "colNumer";
        this._controlListGroupsLeft.Selected = null;
        this._controlListGroupsLeft.Size = new System.Drawing.Size(450, 360);
        this._controlListGroupsLeft.TabIndex = 2;
        this._panelLeftTopGroups.Controls.Add(this._toolStripViewGroupToUsers);
        this._panelLeftTopGroups.Controls.Add(this._labelGroupsLeft);
        this._panelLeftTopGroups.Dock = System.Windows.Forms.DockStyle.Top;
        this._panelLeftTopGroups.Location = new System.Drawing.Point(0, 0);
        this._panelLeftTopGroups.Margin = new System.Windows.Forms.Padding(0);
        this._panelLeftTopGroups.Name = "_panelLeftTopGroups";
        this._panelLeftTopGroups.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
        this._panelLeftTopGroups.Size = new System.Drawing.Size(450, 24);
        this._panelLeftTopGroups.TabIndex = 1;
        this._toolStripViewGroupToUsers.Dock = System.Windows.Forms.DockStyle.Right;
        this._toolStripViewGroupToUsers.Items.AddRange(new System.Windows.Forms.ToolStripItem[1] { this._buttonViewUserToGroups });
        this._toolStripViewGroupToUsers.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
        this._toolStripViewGroupToUsers.Location = new System.Drawing.Point(417, 4);
        this._toolStripViewGroupToUsers.Name = "_toolStripViewGroupToUsers";
        this._toolStripViewGroupToUsers.Size = new System.Drawing.Size(33, 16);
        this._toolStripViewGroupToUsers.TabIndex = 1;
        this._buttonViewUserToGroups.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this._buttonViewUserToGroups.Image = (System.Drawing.Image)resources.GetObject("_buttonViewUserToGroups.Image");
        this._buttonViewUserToGroups.ImageTransparentColor = System.Drawing.Color.Magenta;
        this._buttonViewUserToGroups.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
        this._buttonViewUserToGroups.Name = "_buttonViewUserToGroups";
        this._buttonViewUserToGroups.Size = new System.Drawing.Size(32, 19);
        this._buttonViewUserToGroups.Text = "<->";
        this._buttonViewUserToGroups.ToolTipText = "Darstellung wechseln";
        this._buttonViewUserToGroups.Click += new System.EventHandler(ButtonViewUserToGroups_Click);
        this._labelGroupsLeft.AutoSize = true;
        this._labelGroupsLeft.Dock = System.Windows.Forms.DockStyle.Fill;
        this._labelGroupsLeft.Location = new System.Drawing.Point(0, 4);
        this._labelGroupsLeft.Margin = new System.Windows.Forms.Padding(0);
        this._labelGroupsLeft.Name = "_labelGroupsLeft";
        this._labelGroupsLeft.Padding = new System.Windows.Forms.Padding(4, 2, 0, 0);
        this._labelGroupsLeft.Size = new System.Drawing.Size(81, 15);
        this._labelGroupsLeft.TabIndex = 0;
        this._labelGroupsLeft.Text = "Gruppierungen";
        this._labelGroupsLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this._controlListUsersRight.AllowSort = true;
        this._controlListUsersRight.CheckBoxes = true;
        this._controlListUsersRight.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[2]
        {
            System.Windows.Forms.HorizontalAlignment.Left,
            System.Windows.Forms.HorizontalAlignment.Left
        };
        this._controlListUsersRight.ColumnCaptions = new string[2] { "Login", "Name" };
        this._controlListUsersRight.ColumnCount = 2;
        this._controlListUsersRight.ColumnFormats = new string[2] { "fUserLogin", "fUserName" };
        this._controlListUsersRight.ColumnNames = new string[2] { "colUserLogin", "colUserName" };
        this._controlListUsersRight.ColumnWidths = new int[2] { 120, 420 };
        this._controlListUsersRight.ContextMain = null;
        this._controlListUsersRight.DefaultContextMenuStrip = null;
        this._controlListUsersRight.Dock = System.Windows.Forms.DockStyle.Fill;
        this._controlListUsersRight.Enabled = false;
        this._controlListUsersRight.Formatter = null;
        this._controlListUsersRight.ImageList = null;
        this._controlListUsersRight.Location = new System.Drawing.Point(0, 24);
        this._controlListUsersRight.Name = "_controlListUsersRight";
        this._controlListUsersRight.OrderingColumn = "colUserLogin";
        this._controlListUsersRight.Selected = null;
        this._controlListUsersRight.Size = new System.Drawing.Size(629, 360);
        this._controlListUsersRight.TabIndex = 3;
        this._panelRightTopUsers.Controls.Add(this._labelUsersRight);
        this._panelRightTopUsers.Dock = System.Windows.Forms.DockStyle.Top;
        this._panelRightTopUsers.Location = new System.Drawing.Point(0, 0);
        this._panelRightTopUsers.Margin = new System.Windows.Forms.Padding(0);
        this._panelRightTopUsers.Name = "_panelRightTopUsers";
        this._panelRightTopUsers.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
        this._panelRightTopUsers.Size = new System.Drawing.Size(629, 24);
        this._panelRightTopUsers.TabIndex = 2;
        this._labelUsersRight.AutoSize = true;
        this._labelUsersRight.Dock = System.Windows.Forms.DockStyle.Fill;
        this._labelUsersRight.Location = new System.Drawing.Point(0, 4);
        this._labelUsersRight.Margin = new System.Windows.Forms.Padding(0);
        this._labelUsersRight.Name = "_labelUsersRight";
        this._labelUsersRight.Padding = new System.Windows.Forms.Padding(4, 2, 0, 0);
        this._labelUsersRight.Size = new System.Drawing.Size(199, 15);
        this._labelUsersRight.TabIndex = 1;
        this._labelUsersRight.Text = "Rechte zur Auswertung im Budgetreport";
        this._labelUsersRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this._panelViewUserToGroups.Controls.Add(this._splitContainerViewUserToGroups);
        this._panelViewUserToGroups.Dock = System.Windows.Forms.DockStyle.Fill;
        this._panelViewUserToGroups.Location = new System.Drawing.Point(0, 384);
        this._panelViewUserToGroups.Margin = new System.Windows.Forms.Padding(0);
        this._panelViewUserToGroups.Name = "_panelViewUserToGroups";
        this._panelViewUserToGroups.Size = new System.Drawing.Size(1083, 452);
        this._panelViewUserToGroups.TabIndex = 1;
        this._splitContainerViewUserToGroups.Dock = System.Windows.Forms.DockStyle.Fill;
        this._splitContainerViewUserToGroups.Location = new System.Drawing.Point(0, 0);
        this._splitContainerViewUserToGroups.Margin = new System.Windows.Forms.Padding(0);
        this._splitContainerViewUserToGroups.Name = "_splitContainerViewUserToGroups";
        this._splitContainerViewUserToGroups.Panel1.Controls.Add(this._controlListUsersLeft);
        this._splitContainerViewUserToGroups.Panel1.Controls.Add(this._panelLeftTopUsers);
        this._splitContainerViewUserToGroups.Panel2.Controls.Add(this._controlListGroupsRight);
        this._splitContainerViewUserToGroups.Panel2.Controls.Add(this._panelRightTopGroups);
        this._splitContainerViewUserToGroups.Size = new System.Drawing.Size(1083, 452);
        this._splitContainerViewUserToGroups.SplitterDistance = 450;
        this._splitContainerViewUserToGroups.TabIndex = 0;
        this._controlListUsersLeft.AllowSort = true;
        this._controlListUsersLeft.CheckBoxes = false;
        this._controlListUsersLeft.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[2]
        {
            System.Windows.Forms.HorizontalAlignment.Left,
            System.Windows.Forms.HorizontalAlignment.Left
        };
        this._controlListUsersLeft.ColumnCaptions = new string[2] { "Login", "Name" };
        this._controlListUsersLeft.ColumnCount = 2;
        this._controlListUsersLeft.ColumnFormats = new string[2] { "fUserLogin", "fUserName" };
        this._controlListUsersLeft.ColumnNames = new string[2] { "colUserLogin", "colUserName" };
        this._controlListUsersLeft.ColumnWidths = new int[2] { 120, 420 };
        this._controlListUsersLeft.ContextMain = null;
        this._controlListUsersLeft.DefaultContextMenuStrip = null;
        this._controlListUsersLeft.Dock = System.Windows.Forms.DockStyle.Fill;
        this._controlListUsersLeft.Formatter = null;
        this._controlListUsersLeft.ImageList = null;
        this._controlListUsersLeft.Location = new System.Drawing.Point(0, 24);
        this._controlListUsersLeft.Name = "_controlListUsersLeft";
        this._controlListUsersLeft.OrderingColumn = "colUserLogin";
        this._controlListUsersLeft.Selected = null;
        this._controlListUsersLeft.Size = new System.Drawing.Size(450, 428);
        this._controlListUsersLeft.TabIndex = 3;
        this._panelLeftTopUsers.Controls.Add(this._toolStripViewUserToGroups);
        this._panelLeftTopUsers.Controls.Add(this._labelUsersLeft);
        this._panelLeftTopUsers.Dock = System.Windows.Forms.DockStyle.Top;
        this._panelLeftTopUsers.Location = new System.Drawing.Point(0, 0);
        this._panelLeftTopUsers.Margin = new System.Windows.Forms.Padding(0);
        this._panelLeftTopUsers.Name = "_panelLeftTopUsers";
        this._panelLeftTopUsers.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
        this._panelLeftTopUsers.Size = new System.Drawing.Size(450, 24);
        this._panelLeftTopUsers.TabIndex = 1;
        this._toolStripViewUserToGroups.Dock = System.Windows.Forms.DockStyle.Right;
        this._toolStripViewUserToGroups.Items.AddRange(new System.Windows.Forms.ToolStripItem[1] { this._buttonViewGroupToUsers });
        this._toolStripViewUserToGroups.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
        this._toolStripViewUserToGroups.Location = new System.Drawing.Point(417, 4);
        this._toolStripViewUserToGroups.Name = "_toolStripViewUserToGroups";
        this._toolStripViewUserToGroups.Size = new System.Drawing.Size(33, 16);
        this._toolStripViewUserToGroups.TabIndex = 1;
        this._buttonViewGroupToUsers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this._buttonViewGroupToUsers.Image = (System.Drawing.Image)resources.GetObject("_buttonViewGroupToUsers.Image");
        this._buttonViewGroupToUsers.ImageTransparentColor = System.Drawing.Color.Magenta;
        this._buttonViewGroupToUsers.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
        this._buttonViewGroupToUsers.Name = "_buttonViewGroupToUsers";
        this._buttonViewGroupToUsers.Size = new System.Drawing.Size(32, 19);
        this._buttonViewGroupToUsers.Text = "<->";
        this._buttonViewGroupToUsers.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        this._buttonViewGroupToUsers.ToolTipText = "alle Gruppierungen anzeigen";
        this._buttonViewGroupToUsers.Click += new System.EventHandler(ButtonViewGroupToUsers_Click);
        this._labelUsersLeft.AutoSize = true;
        this._labelUsersLeft.Dock = System.Windows.Forms.DockStyle.Fill;
        this._labelUsersLeft.Location = new System.Drawing.Point(0, 4);
        this._labelUsersLeft.Margin = new System.Windows.Forms.Padding(0);
        this._labelUsersLeft.Name = "_labelUsersLeft";
        this._labelUsersLeft.Padding = new System.Windows.Forms.Padding(4, 2, 0, 0);
        this._labelUsersLeft.Size = new System.Drawing.Size(81, 15);
        this._labelUsersLeft.TabIndex = 0;
        this._labelUsersLeft.Text = "Benutzerprofile";
        this._labelUsersLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this._controlListGroupsRight.CheckBoxes = true;
        this._controlListGroupsRight.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[2]
        {
            System.Windows.Forms.HorizontalAlignment.Left,
            System.Windows.Forms.HorizontalAlignment.Left
        };
        this._controlListGroupsRight.ColumnCaptions = new string[2] { "Nummer", "Name" };
        this._controlListGroupsRight.ColumnCount = 2;
        this._controlListGroupsRight.ColumnFormats = new string[2] { "fGroupNumber", "fGroupName" };
        this._controlListGroupsRight.ColumnNames = new string[2] { "colNumer", "colName" };
        this._controlListGroupsRight.ColumnWidths = new int[2] { 120, 400 };
        this._controlListGroupsRight.ContextMain = null;
        this._controlListGroupsRight.DefaultContextMenuStrip = null;
        this._controlListGroupsRight.Dock = System.Windows.Forms.DockStyle.Fill;
        this._controlListGroupsRight.Enabled = false;
        this._controlListGroupsRight.Formatter = null;
        this._controlListGroupsRight.ImageList = null;
        this._controlListGroupsRight.Location = new System.Drawing.Point(0, 24);
        this._controlListGroupsRight.Name = "_controlListGroupsRight";
        this._controlListGroupsRight.OrderingColumn = "colNumer";
        this._controlListGroupsRight.Selected = null;
        this._controlListGroupsRight.Size = new System.Drawing.Size(629, 428);
        this._controlListGroupsRight.TabIndex = 4;
        this._panelRightTopGroups.Controls.Add(this._toolStripGroupsRight);
        this._panelRightTopGroups.Controls.Add(this._labelGroupsRigth);
        this._panelRightTopGroups.Dock = System.Windows.Forms.DockStyle.Top;
        this._panelRightTopGroups.Location = new System.Drawing.Point(0, 0);
        this._panelRightTopGroups.Margin = new System.Windows.Forms.Padding(0);
        this._panelRightTopGroups.Name = "_panelRightTopGroups";
        this._panelRightTopGroups.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
        this._panelRightTopGroups.Size = new System.Drawing.Size(629, 24);
        this._panelRightTopGroups.TabIndex = 3;
        this._toolStripGroupsRight.Dock = System.Windows.Forms.DockStyle.Left;
        this._toolStripGroupsRight.Items.AddRange(new System.Windows.Forms.ToolStripItem[1] { this._buttonToggleViewGroupsRight });
        this._toolStripGroupsRight.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
        this._toolStripGroupsRight.Location = new System.Drawing.Point(81, 4);
        this._toolStripGroupsRight.Name = "_toolStripGroupsRight";
        this._toolStripGroupsRight.Size = new System.Drawing.Size(30, 16);
        this._toolStripGroupsRight.TabIndex = 2;
        this._buttonToggleViewGroupsRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this._buttonToggleViewGroupsRight.ImageTransparentColor = System.Drawing.Color.Magenta;
        this._buttonToggleViewGroupsRight.Name = "_buttonToggleViewGroupsRight";
        this._buttonToggleViewGroupsRight.Size = new System.Drawing.Size(29, 19);
        this._buttonToggleViewGroupsRight.Text = "alle";
        this._buttonToggleViewGroupsRight.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        this._buttonToggleViewGroupsRight.Click += new System.EventHandler(ButtonToggleViewGroupsRight_Click);
        this._labelGroupsRigth.AutoSize = true;
        this._labelGroupsRigth.Dock = System.Windows.Forms.DockStyle.Left;
        this._labelGroupsRigth.Location = new System.Drawing.Point(0, 4);
        this._labelGroupsRigth.Margin = new System.Windows.Forms.Padding(0);
        this._labelGroupsRigth.Name = "_labelGroupsRigth";
        this._labelGroupsRigth.Padding = new System.Windows.Forms.Padding(4, 2, 0, 0);
        this._labelGroupsRigth.Size = new System.Drawing.Size(81, 15);
        this._labelGroupsRigth.TabIndex = 1;
        this._labelGroupsRigth.Text = "Gruppierungen";
        this._labelGroupsRigth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        base.Controls.Add(this._panelViewUserToGroups);
        base.Controls.Add(this._panelViewGroupToUsers);
        base.Name = "ControlGroupReportUserRestrictions";
        base.Size = new System.Drawing.Size(1083, 836);
        this._panelViewGroupToUsers.ResumeLayout(false);
        this._splitContainerViewGroupToUsers.Panel1.ResumeLayout(false);
        this._splitContainerViewGroupToUsers.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this._splitContainerViewGroupToUsers).EndInit();
        this._splitContainerViewGroupToUsers.ResumeLayout(false);
        this._panelLeftTopGroups.ResumeLayout(false);
        this._panelLeftTopGroups.PerformLayout();
        this._toolStripViewGroupToUsers.ResumeLayout(false);
        this._toolStripViewGroupToUsers.PerformLayout();
        this._panelRightTopUsers.ResumeLayout(false);
        this._panelRightTopUsers.PerformLayout();
        this._panelViewUserToGroups.ResumeLayout(false);
        this._splitContainerViewUserToGroups.Panel1.ResumeLayout(false);
        this._splitContainerViewUserToGroups.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this._splitContainerViewUserToGroups).EndInit();
        this._splitContainerViewUserToGroups.ResumeLayout(false);
        this._panelLeftTopUsers.ResumeLayout(false);
        this._panelLeftTopUsers.PerformLayout();
        this._toolStripViewUserToGroups.ResumeLayout(false);
        this._toolStripViewUserToGroups.PerformLayout();
        this._panelRightTopGroups.ResumeLayout(false);
        this._panelRightTopGroups.PerformLayout();
        this._toolStripGroupsRight.ResumeLayout(false);
        this._toolStripGroupsRight.PerformLayout();
        base.ResumeLayout(false);
    }
}
