/*
 * Stores DATEV account class mappings through the deletable plugin model base. Each mapping is
 * flattened into four insert parameters and rebuilt from a row whose columns 1 to 4 hold the same
 * fields in the same order.
 */
using BellaZo.Base.Lib;
using System;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.ModelDatevAccountClassMapping
{
    public sealed class PluginModelDatevAccountClassMapping : PluginModelDeletable<IDatevAccountClassMapping>
    {
        public PluginModelDatevAccountClassMapping()
        {
            Namespace = "BellaZo.IO.Datev.Model.PluginModelDatevAccountClassMapping";
            Config = Properties.Resources.Config;
            AutoLoad = false;
        }

        /// <summary>
        /// The parameter order here must match the column indices read back in RowToObject.
        /// </summary>
        protected override object[] ObjectToInsertParams(IDatevAccountClassMapping datevAccountClassMapping)
        {
            return new object[] {
                datevAccountClassMapping.AccountClassBellaZo,
                datevAccountClassMapping.AccountPrefixDatev,
                datevAccountClassMapping.AccountLength,
                datevAccountClassMapping.AccountType
            };
        }

        protected override IDatevAccountClassMapping RowToObject()
        {
            // Convert.ToUInt16 throws OverflowException when the stored prefix falls outside 0 to
            // 65535, rather than truncating it.
            UInt16 prefix = Convert.ToUInt16(ReadValue(2));

            return new DatevAccountClassMapping(
                Read<AccountClass>(1),
                prefix,
                ReadByte(3),
                ReadEnum<DatevAccountType>(4));
        }
    }
}
