/*
 * Maps ChangeInValueBaseData records to and from database rows through the PluginModel base, and
 * puts each inserted or selected record into its parent ChangeInValueBase collection. Amounts go
 * through the parent assessment item's accounting unit Convert both when written and when read.
 */
using System;

namespace BellaZo.GARVALIA.ModelChangeInValueBaseData {
    
    public class PluginModelChangeInValueBaseData : BellaZo.MelnoFen.Lib.PluginModel<BellaZo.GARVALIA.Lib.ChangeInValueBaseData> {
        
        public PluginModelChangeInValueBaseData() {
            this.Namespace = "Accountancy.GARVALIA.Model.ChangeInValueBaseData";
            this.Config = BellaZo.GARVALIA.ModelChangeInValueBaseData.Properties.Resources.@Config;
            this.AutoLoad = false;
        }
        
        protected override void AfterInsert(BellaZo.GARVALIA.Lib.ChangeInValueBaseData data) {
            if ((data.ChangeInValueBase != null)) {
                // The Contains check keeps a record from being added twice after insert, while
                // AfterSelect adds without it.
                if (!data.ChangeInValueBase.Contains(data)) {
                    data.ChangeInValueBase.Add(data);
                }
            }
        }
        
        protected override void AfterSelect(BellaZo.GARVALIA.Lib.ChangeInValueBaseData data) {
            if ((data.ChangeInValueBase != null)) {
                data.ChangeInValueBase.Add(data);
            }
        }
        
        protected override object[] ObjectToInsertParams(BellaZo.GARVALIA.Lib.ChangeInValueBaseData data) {
            // Needs ChangeInValueBase and its AssessmentItem to be non-null; the converted amount
            // is the fifth insert parameter.
            BellaZo.Base.Lib.IAccountingUnit inam = data.ChangeInValueBase.AssessmentItem.AccountingUnit;
            return new object[] {
                    data.ChangeInValueBase,
                    data.FunctionConfiguration,
                    data.Begin,
                    data.Periods,
                    inam.Convert(data.Amount),
                    data.RatePercentage,
                    data.Notice};
        }
        
        protected override BellaZo.GARVALIA.Lib.ChangeInValueBaseData RowToObject() {
            BellaZo.GARVALIA.Lib.IChangeInValueBase changeInValueBase = this.Read<BellaZo.GARVALIA.Lib.IChangeInValueBase>(1);
            // Column 5 is read as an int and converted by the parent's accounting unit, so the
            // parent from column 1 must be read first.
            decimal accAmount = changeInValueBase.AssessmentItem.AccountingUnit.Convert(this.ReadInt(5));
            // Constructor arguments follow the insert parameter order, from columns 1 to 7.
            return new BellaZo.GARVALIA.Lib.ChangeInValueBaseData(changeInValueBase, this.Read<BellaZo.GARVALIA.Lib.IFunctionConfiguration>(2), this.ReadDateTime(3), this.ReadShort(4), accAmount, this.ReadShort(6), this.ReadString(7));
        }
    }
}
