using System;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// What an export made of one instruction: its state, the group (file or bank access) it went
    /// into, the error text and the execution date asked for.
    /// </summary>
    public sealed class ExportInfo
    {
        public ExportInfo(Instruction instruction, DateTime executionDate)
        {
            Instruction = instruction;
            ExecutionDate = executionDate;
        }

        public string Error { get; set; }

        public DateTime ExecutionDate { get; }

        public string Group { get; set; }

        public Instruction Instruction { get; }

        public ExportState State { get; set; }

        public ExportInfo Clone()
        {
            return new ExportInfo(Instruction, ExecutionDate) { State = State, Group = Group, Error = Error };
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Error) ? Instruction + ": " + State : Instruction + ": " + Error;
        }
    }
}
