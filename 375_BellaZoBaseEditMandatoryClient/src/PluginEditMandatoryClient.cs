/*
 * Edits a single mandatory client through a ControlMandatoryClient control: FillControl copies the
 * Current record's fields into the control, IsModified compares the control's fields against that
 * record, and Save builds a MandatoryClientData from the control and saves it inside a transaction
 * repeater. Three access paths gate general editing, finishing and locking separately, and
 * UpdateAccess turns each one into a read-only flag on the control. PrepareControl subscribes to
 * the control's tag-edit request and UnPrepareControl removes that subscription, so the two calls
 * must stay paired.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.EditMandatoryClient.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.EditMandatoryClient;

public sealed class PluginEditMandatoryClient : TemplatePluginControlContext<IMandatoryClient, ControlMandatoryClient>, IPluginManagementControl
{

    public PluginEditMandatoryClient()
    {
        Caption = Resources.MenuCaption;
        Rank = 1;

        HelpTopic = "249.html#c898";

    }

    [Requirement]
    public IPluginModelFacade PluginModelFacade { get; set; }

    [Requirement]
    public IPluginTagCollectorTagHolderObjects PluginTagCollectorTagHolderObjects { get; set; }

    [Requirement]
    public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }


    protected override void ClearControl() => BaseControl.Clear();

    protected override void DefineAccess()
    {

        // These path strings are checked again in UpdateAccess, so a renamed path has to be
        // changed in both places.
        DefineAccess("accounting/management/edit_mandatory_client",
            Resources.AccessCaption,
            Resources.AccessDescription);

        DefineAccess("accounting/management/finish_mandatory_client",
            Resources.AccessFinishCaption,
            Resources.AccessFinishDescription);

        DefineAccess("accounting/management/lock_mandatory_client",
            Resources.AccessLockCaption,
            Resources.AccessLockDescription);

    }

    protected override void FillControl()
    {

        BaseControl.MandatoryClientId = Current.Id;
        BaseControl.MandatoryClientNumber = Current.Number;
        BaseControl.MandatoryClientName = Current.Name;
        BaseControl.MandatoryClientDescription = Current.Description;
        BaseControl.DisplayTags = Current.TagsToString();
        BaseControl.MandatoryClientDateFinish = Current.DateFinish;
        BaseControl.MandatoryClientDateLock = Current.DateLock;

    }

    /// <summary>
    /// Each field is OR-ed in, so a single differing field is enough to return true; tags are
    /// compared as the TagsToString text, the same form FillControl writes to DisplayTags.
    /// </summary>
    protected override bool IsModified()
    {

        var isModified = false;

        isModified |= Current.Number != BaseControl.MandatoryClientNumber;
        isModified |= Current.Name != BaseControl.MandatoryClientName;
        isModified |= Current.Description != BaseControl.MandatoryClientDescription;
        isModified |= Current.TagsToString() != BaseControl.DisplayTags;
        isModified |= Current.DateFinish != BaseControl.MandatoryClientDateFinish;
        isModified |= Current.DateLock != BaseControl.MandatoryClientDateLock;

        return isModified;
    }

    protected override bool IsSavable() => BaseControl.IsSufficient();

    protected override void PrepareControl()
    {

        BaseControl.Dock = DockStyle.Top;

        // UnPrepareControl removes this handler; without that removal, repeated preparation would
        // attach it more than once.
        BaseControl.DemandEditTags += BaseControl_DemandEditTags;

    }

    protected override void UnPrepareControl() => BaseControl.DemandEditTags -= BaseControl_DemandEditTags;

    private void BaseControl_DemandEditTags(object sender, EventArgs e)
    {

        // Hands the dialog helper two arrays: the tags gathered programmatically for Current, and
        // every tag available across mandatory clients.
        DialogSetTagsSupporter.AssignTags(BaseControl,
            PluginTagCollectorTagHolderObjects.GetProgrammaticallyTags(Current).ToArray(),
            PluginModelFacade.GetAvailable<IMandatoryClient>().GetAvailableTags().ToArray());

    }

    protected override void Save()
    {

        var data = GetDataToSave();

        // Start runs the save lambda on a clone of the repeater named with ActionSaveName and
        // returns a bool; only on true are the two dates from data copied back into the control.
        if (PluginTransactionRepeater.Clone(Resources.ActionSaveName).Start(() =>
            PluginModelFacade.Save(data)
        ))
        {
            BaseControl.MandatoryClientDateFinish = data.DateFinish;
            BaseControl.MandatoryClientDateLock = data.DateLock;
        }

    }

    protected override void UpdateAccess()
    {
        BaseControl.ReadOnly = !Access("accounting/management/edit_mandatory_client");
        BaseControl.ReadOnlyFinish = !Access("accounting/management/finish_mandatory_client");
        BaseControl.ReadOnlyLock = !Access("accounting/management/lock_mandatory_client");
    }

    private MandatoryClientData GetDataToSave()
    {

        var number = BaseControl.MandatoryClientNumber;
        var name = BaseControl.MandatoryClientName;
        // Reads MandatoryClientDescriptionTagsIncluded, not the plain MandatoryClientDescription
        // that FillControl and IsModified use.
        var description = BaseControl.MandatoryClientDescriptionTagsIncluded;
        var dateLock = BaseControl.MandatoryClientDateLock;
        var dateFinish = BaseControl.MandatoryClientDateFinish;

        // The constructor receives dateLock before dateFinish, the reverse of the order in which
        // they are read above.
        return
            new MandatoryClientData(Current, number, name, description, dateLock, dateFinish, true);

    }

}
