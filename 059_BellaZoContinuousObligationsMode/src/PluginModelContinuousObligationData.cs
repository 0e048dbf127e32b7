/*
 * Converts ContinuousObligationData records to and from database rows. After each insert or
 * select, it adds the record to the Add collection of its ContinuousObligation, so the in-memory
 * parent holds its data.
 */
using BellaZo.ContinuousObligations.Lib;
using BellaZo.ContinuousObligations.ModelContinuousObligationData.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ContinuousObligations.ModelContinuousObligationData;

public sealed class PluginModelContinuousObligationData : PluginModel<ContinuousObligationData>
{
    public PluginModelContinuousObligationData()
    {
        Config = Resources.Config;
        AutoLoad = false;
    }

    protected override void AfterInsert(ContinuousObligationData data)
    {
        // The Contains check stops a record that the parent already holds from being added to it a
        // second time.
        if (!data.ContinuousObligation.Contains(data))
        {
            data.ContinuousObligation.Add(data);
        }
    }

    protected override void AfterSelect(ContinuousObligationData data)
    {
        data.ContinuousObligation.Add(data);
    }

    /// <summary>
    /// The order of these values must match columns 1 to 12 read back in RowToObject. Dates is
    /// stored as its string form.
    /// </summary>
    protected override object[] ObjectToInsertParams(ContinuousObligationData data)
    {
        return new object[]
        {
            data.ContinuousObligation, data.DocumentType, data.TemplateAccountingCircle,
            data.Number, data.Name, data.Description, data.Begin, data.End,
            data.Dates.ToString(), data.Tags, data.Text, data.Memo
        };
    }

    protected override ContinuousObligationData RowToObject()
    {
        // Column 0 is not read here. End may come back null, and Dates is rebuilt from its stored
        // string.
        return new
        (
            Read<ContinuousObligation>(1),
            Read<Base.Lib.IDocumentType>(2),
            Read<Base.Lib.TemplateAccountingCircle>(3),
            ReadString(4), ReadString(5), ReadString(6),
            ReadDateTime(7), ReadNullableDateTime(8),
            new RecurringDates(ReadString(9)),
            ReadString(10), ReadString(11), ReadString(12)
        );
    }
}
