/*
 * Shows a user list beside a container of extension panels that edit the selected user. Picking a
 * user in the list loads it into the container and into the form's context. Edits in the container
 * enable the save and reset buttons, which commit or discard through the container. Dropping one
 * user onto another raises a copy event, or a duplicate event when Ctrl is held, for the host to
 * handle. DragOver decides which drops are allowed, based on the two access flags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.ManageUser;

public sealed partial class FormManagement : FormStandard
{
    /// <summary>
    /// Updated with the selected user on every list change.
    /// </summary>
    private readonly Context _context = new();

    public FormManagement()
    {
        InitializeComponent();
        // Must follow InitializeComponent, which is where the list control is created.
        _controlUserList.ImageIndexer = ImageIndexer;
    }

    public event EventHandler<TypedEventArgs<DragDropUserData>>? DemandCopyAuthorizations;
    public event EventHandler<TypedEventArgs<DragDropUserData>>? DemandDuplicateAuthorizations;

    public bool HasAccessGrantAll { get; set; }
    public bool HasAccessGrantOwn { get; set; }

    private void ControlUserList_DragDrop(object? sender, DragEventArgs e)
    {
        var data = e.Data!;
        // The source is the dragged user. The target is the user under the cursor and is null when
        // no item is hit.
        var dragDropUserData = new DragDropUserData(data.GetData<User>(), GetListViewItem(sender, e)?.Tag as User);

        // WinForms raises DragDrop only when DragOver left an effect other than None, so the
        // permission checks there also guard this handler.
        if (DragAndDropKeyStateHelper.IsKeyCtrlPressed(e.KeyState))
            OnDemandDuplicateAuthorizations(dragDropUserData);
        else
            OnDemandCopyAuthorizations(dragDropUserData);
    }

    private void ControlUserList_DragOver(object? sender, DragEventArgs e)
    {
        if (!HasAccessGrantAll && !HasAccessGrantOwn)
        {
            e.Effect = DragDropEffects.None;
            return;
        }

        var listViewItem = GetListViewItem(sender, e);

        if (listViewItem == null)
        {
            e.Effect = DragDropEffects.None;
            return;
        }

        var data = e.Data?.GetData<User>();
        var user = listViewItem.Tag as User;

        if (data == null || user == null || user.IsAdmin)
        {
            e.Effect = DragDropEffects.None;
            return;
        }

        // With grant-all, any drop onto a different non-admin user is allowed. With grant-own,
        // only the current user may be dragged, onto someone else, and never with Ctrl. Such users
        // can therefore copy but not duplicate.
        if (HasAccessGrantAll)
            e.Effect = data == user ? DragDropEffects.None : DragDropEffects.Copy;
        else
            e.Effect = data != CurrentUser || data == user || DragAndDropKeyStateHelper.IsKeyCtrlPressed(e.KeyState) ? DragDropEffects.None : DragDropEffects.Copy;
    }

    /// <summary>
    /// Hit-tests the drop point through nested list controls until it reaches a non-list child. It
    /// returns that child only if it is a ListView.
    /// </summary>
    private static Control? GetEmbeddedListView(object? control, DragEventArgs e)
    {
        while (true)
        {
            switch (control)
            {
                case null:
                    return null;

                case ControlListNumberNameDescriptionObject controlList:
                    {
                        var point = controlList.PointToClient(new Point(e.X, e.Y));
                        control = controlList.GetChildAtPoint(point);
                        continue;
                    }

                case ControlList controlList:
                    {
                        var point = controlList.PointToClient(new Point(e.X, e.Y));
                        control = controlList.GetChildAtPoint(point);
                        continue;
                    }

                default:
                    return control as ListView;
            }
        }
    }

    private ListViewItem? GetListViewItem(object? sender, DragEventArgs e)
    {
        if (GetEmbeddedListView(sender, e) is not ListView listView)
            return null;

        // e.X and e.Y are screen coordinates, so they are converted to the list view's client
        // coordinates first.
        var point = listView.PointToClient(new Point(e.X, e.Y));
        return listView.GetItemAt(point.X, point.Y);
    }

    private void OnDemandCopyAuthorizations(DragDropUserData dragDropUserData)
    {
        DemandCopyAuthorizations?.Invoke(this, new TypedEventArgs<DragDropUserData>(dragDropUserData));
    }

    private void OnDemandDuplicateAuthorizations(DragDropUserData dragDropUserData)
    {
        DemandDuplicateAuthorizations?.Invoke(this, new TypedEventArgs<DragDropUserData>(dragDropUserData));
    }

    public override void Select(object? obj)
    {
        if (obj is User user)
            _controlUserList.Selected = user;
    }

    private void ButtonCancel_Click(object sender, EventArgs e)
    {
        _controlExtensionContainer.Cancel();
        UpdateButtons();
    }

    private void ButtonSave_Click(object sender, EventArgs e)
    {
        _controlExtensionContainer.Save();
        UpdateButtons();
    }

    private void ControlExtensionContainer_Changed(object sender, EventArgs e)
    {
        UpdateButtons();
    }

    private void ControlUserList_Changed(object sender, EventArgs e)
    {
        _controlExtensionContainer.Set(_controlUserList.Selected, false, false, true);
        _context.Set(_controlUserList.Selected);
    }

    public void Add(IExtensionContext extension)
    {
        Condition.ArgumentIsNotNull(extension, nameof(extension));

        _controlExtensionContainer.Add(extension);
    }

    [AddData(AddDataEnum.Users)]
    public void Add(IEnumerable<User> users)
    {
        // Materializing first means a null argument becomes a null array, which is then reported
        // under the parameter name users.
        var array = users?.ToArray();

        Condition.ArgumentIsNotNull(array, nameof(users));

        _controlUserList.AddRange(array);
    }

    private static int ImageIndexer(INumberNameDescriptionObject obj)
    {
        // Every user gets image 0, the only image the designer loads.
        return 0;
    }

    private void UpdateButtons()
    {
        // Both buttons are enabled together, and only while the container reports unsaved changes.
        var modified = _controlExtensionContainer.Modified;

        _buttonSave.Enabled = modified;
        _buttonCancel.Enabled = modified;
    }
}
