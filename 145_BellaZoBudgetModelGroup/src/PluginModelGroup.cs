/*
 * Stores groups by their plan and account, and after an insert or a read attaches each group to
 * its plan's collection.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Budget.Lib;

namespace BellaZo.Budget.ModelGroup;

public sealed class PluginModelGroup : PluginModelDeletable<Group>
{
    public PluginModelGroup()
    {
        AutoLoad = false;
        Config = ModelGroup.Properties.Resources.Config;
    }

    //Events
    protected override void AfterInsert(Group group)
    {
        // The Contains check keeps the plan from holding the same group twice if it was already
        // added.
        if (!group.Plan.Contains(group)) group.Plan.Add(group);
    }

    protected override void AfterSelect(Group group)
    {
        group.Plan.Add(group);
    }

    //Queries
    protected override object[] ObjectToInsertParams(Group group)
    {
        return [group.Plan, group.Account];
    }

    //Read - RowToObject

    protected override Group? RowToObject()
    {
        // Plan comes from column 1 and account from column 2, the same order as the insert
        // parameters.
        return new(Read<IPlan>(1), Read<Base.Lib.IAccount>(2));
    }
}
