/*
 * Maps TransferProtocol objects to and from stored rows for PluginModel: one method flattens an
 * object into insert parameters, the other rebuilds it from a row through its banking type.
 */
using System;

using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.ModelTransferProtocol.Properties;

namespace BellaZo.Payment.ModelTransferProtocol
{
    public class PluginModelTransferProtocol : PluginModel<TransferProtocol>
    {
        public PluginModelTransferProtocol()
        {
            Config = Resources.Config;
            AutoLoad = false;
        }

        protected override object[] ObjectToInsertParams(TransferProtocol transferProtocol)
        {
            // The order here matches the column indexes 1 to 6 that RowToObject reads, so
            // reordering either side mixes up the fields.
            return new object[] { transferProtocol.BankingType, transferProtocol.TransferInformation, transferProtocol.FileInformation, transferProtocol.Hash, transferProtocol.BankingAccount, transferProtocol.BankingContact };
        }

        protected override TransferProtocol RowToObject()
        {
            var bankingType = ReadEnum<BankingType>(1);
            var transferProtocol = bankingType.Create(ReadString(2), ReadString(3), ReadString(4), Read<BankingAccount>(5), Read<IBankingContact>(6));

            // A null result means this banking type has no creation path, so the type's name is
            // reported in the exception.
            if (transferProtocol.IsNotNull()) return transferProtocol;
            throw new NotImplementedException($"{bankingType.ToString()}");
        }
    }
}
