/*
 * Records the bank movement that executed an instruction, for rows that are loaded and for
 * executions created through CreateExecution. After insert or select, it attaches each execution
 * to its instruction if that instruction is not yet marked executed. Insertion and reading both
 * use the column order instruction first, then movement.
 */
using System;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Plugins
{
    public class PluginModelInstructionExecution : PluginModel<InstructionExecution>, IPluginPayment
    {
        public PluginModelInstructionExecution()
        {
            Config = ModelInstruction.Properties.Resources.ConfigExecution;
            AutoLoad = true;
        }

        protected override void AfterInsert(InstructionExecution execution)
        {
            AssureInstructionIsExecuted(execution);
        }

        protected override void AfterSelect(InstructionExecution execution)
        {
            AssureInstructionIsExecuted(execution);
        }

        protected override object[] ObjectToInsertParams(InstructionExecution execution)
        {
            return new Object[]
            {
                execution.Instruction,
                execution.BankMovement
            };
        }

        protected override InstructionExecution RowToObject()
        {
            // The constructor takes the movement first, so column 2 is read before column 1 here.
            // Swapping the indexes would pass each value to the wrong parameter.
            var execution = new InstructionExecution(
                    Read<BankMovement>(2),
                    Read<Instruction>(1)
                    );
            return execution;
        }

        private static void AssureInstructionIsExecuted(InstructionExecution execution)
        {
            // An instruction that already reports Executed keeps its current Execution.
            if (!execution.Instruction.Executed)
            {
                execution.Instruction.Execution = execution;
            }
        }
        #region IPluginPayment

        /// <summary>
        /// Other payment code calls this method to build an execution from an instruction and a
        /// movement and insert it through this model.
        /// </summary>
        public void CreateExecution(Instruction instruction, BankMovement movement)
        {
            Insert(new InstructionExecution(movement, instruction));
        }
        #endregion
    }
}
