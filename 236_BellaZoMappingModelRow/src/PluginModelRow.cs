/*
 * Turns IRow objects into insert parameters (schema, then side) and rebuilds them from columns 1
 * and 2, adding each inserted or selected row to its schema's collection and then loading IRowData
 * and ILink.
 */
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.ModelRow;

public sealed class PluginModelRow : PluginModelDeletable<IRow>
{
    public PluginModelRow()
    {
        Config      = Properties.Resources.Config;
        AutoLoad    = false;
    }
    
    protected override void AfterInsert(IRow row)
    {
        // Adds the row only if its schema does not hold it yet, so a repeated insert does not list
        // it twice.
        if (!row.Schema.Contains(row))
        {
            row.Schema.Add(row);
        }
    }
    
    protected override void AfterSelect(IRow row)
    {
        row.Schema.Add(row);
    }
    
    protected override object[] ObjectToInsertParams(IRow row)
    {
        // The cast throws InvalidCastException when the row does not implement ILinkedNode.
        return new object[] {row.Schema, ((ILinkedNode)row).Side};
    }
    
    protected override IRow RowToObject()
    {
        // Columns 1 and 2 are read in the same order as the insert parameters.
        return new Row(
                    Read<IRowSchema>(1),
                    ReadEnum<AccountingSide>(2));
    }
    
    protected override void UpdateDependedData()
    {
        Load<IRowData>();
        Load<ILink>();
    }
}
