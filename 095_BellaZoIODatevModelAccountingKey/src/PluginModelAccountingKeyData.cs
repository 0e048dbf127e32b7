/*
 * Maps accounting key records between database rows and AccountingKeyData objects for a plugin
 * model whose configuration comes from the project resources. Each inserted or selected record is
 * then added to its parent accounting key's collection, so the parent's list reflects what was
 * saved or loaded.
 */
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.ModelAccountingKeyData {
    public sealed class PluginModelAccountingKeyData : PluginModel<AccountingKeyData> {
        public PluginModelAccountingKeyData() {
            this.Namespace = "BellaZo.IO.Datev.Model.AccountingKeyData";
            this.Config = Properties.Resources.Config;
            this.AutoLoad = false;
        }

        /// <summary>
        /// The containment check keeps a record that is already in its parent's collection from
        /// being listed twice.
        /// </summary>
        protected override void AfterInsert(AccountingKeyData data) {
            if (!data.AccountingKey.Data.Contains(data)) {
                data.AccountingKey.Add(data);
            }
        }

        /// <summary>
        /// Loaded records are added to their parent without the duplicate check that AfterInsert
        /// performs.
        /// </summary>
        protected override void AfterSelect(AccountingKeyData data) {
            data.AccountingKey.Add(data);
        }

        /// <summary>
        /// The parameters follow the same field order as the column indexes RowToObject reads, 1
        /// through 12, so saved and loaded records line up.
        /// </summary>
        protected override object[] ObjectToInsertParams(AccountingKeyData data) {
            return new object[] {
                data.AccountingKey,
                data.Key,
                data.Percentage,
                data.NetGross,
                data.Description,
                data.KeyGeneralReversal,
                data.Begin,
                data.End,
                data.RelationAccountingDocumentDate,
                data.KeySub1,
                data.KeySub2,
                data.AccountContraSplitZero
            };
        }

        /// <summary>
        /// The reference columns (parent key, two sub keys, contra account) are read first, then
        /// passed to the constructor with the plain columns in field order.
        /// </summary>
        protected override AccountingKeyData RowToObject() {
            var accountingKey = Read<IAccountingKey>(1);
            var keySub1 = Read<IAccountingKey>(10);
            var keySub2 = Read<IAccountingKey>(11);
            var accountContraSplitZero = Read<Base.Lib.IMainAccount>(12);

            return new AccountingKeyData(
                accountingKey,
                ReadString(2),
                ReadDecimal(3),
                ReadEnum<NetGrossEnum>(4),
                ReadString(5),
                ReadString(6),
                ReadDateTime(7),
                ReadDateTime(8),
                ReadEnum<RelationAccountingDocumentDate>(9),
                keySub1,
                keySub2,
                accountContraSplitZero
            );
        }
    }
}
