/*
 * Maps payment instructions to and from a stored row. ObjectToInsertParams flattens an Instruction
 * into fifteen values, and RowToObject reads the same fields back by column position 1 to 15,
 * rebuilding the target bank details as a BankContact. Both methods must keep the same field
 * order, because each column index in RowToObject matches a value's position in the insert array.
 */
using System;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.ModelInstruction
{
    public sealed class PluginModelInstruction : PluginModelDeletable<Instruction>
    {
        public PluginModelInstruction()
        {
            // The configuration comes from the assembly's resource class, and the booking,
            // execution and order models each take a sibling entry from it.
            Config = ModelInstruction.Properties.Resources.Config;
            AutoLoad = true;
        }

        protected override object[] ObjectToInsertParams(Instruction instruction)
        {
            // The array order defines the columns, from Source as column 1 to ReadyToExecute as
            // column 15. Underscores are trimmed from both ends of the BIC, so a value such as
            // "__AB__" is stored as "AB".
            return new Object[] {
                instruction.Source,
                instruction.OpenItem,
                instruction.Date,
                instruction.Clearing,
                instruction.Paying,
                instruction.TargetName,
                instruction.TargetOwner,
                instruction.TargetAccountNumber,
                instruction.TargetBankCodeNumber,
                instruction.TargetBank,
                instruction.TargetIban,
                instruction.TargetBic.Trim('_'),
                instruction.Mandate,
                instruction.Uid,
                instruction.ReadyToExecute
             };
        }

        protected override Instruction RowToObject()
        {
            IMainAccount source = Read<IMainAccount>(1);
            IOpenItemAccount openItem = Read<IOpenItemAccount>(2);
            var date = ReadDateTime(3);
            var clearing = ReadDecimal(4);
            var paying = ReadDecimal(5);
            var targetName = ReadString(6);
            var targetOwner = ReadString(7);
            var targetAccountNumber = ReadString(8);
            var targetBankCodeNumber = ReadString(9);
            var targetBank = ReadString(10);
            var targetIban = ReadString(11);
            var targetBic = ReadString(12);
            // Column 13 holds the mandate, which is read as an internal account rather than an
            // open-item account.
            var mandate = Read<IInternalAccount>(13);
            var uid = ReadString(14);
            var readyToExecute = ReadBool(15);
            var target = new BankContact() { 
                Name = targetName,
                Owner = targetOwner,
                Number = targetAccountNumber,
                BankCodeNumber = targetBankCodeNumber,
                Bank = targetBank,
                Bic = targetBic,
                Iban = targetIban
            };
            // The constructor order differs from the column order: the open item and the mandate
            // come first, and the source from column 1 is passed near the end.
            return new Instruction(openItem, mandate, date, clearing, paying, target, source, uid, readyToExecute);
        }

    }
}
