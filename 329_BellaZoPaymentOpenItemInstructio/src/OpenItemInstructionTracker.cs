using System.Collections.Generic;
using System.Linq;

using BellaZo.Payment.Lib;

namespace BellaZo.Payment.OpenItemInstructionTracking
{
	/// <summary>
	/// The instructions of one open item, deleted ones included, in id order. Saving an instruction
	/// again (accepting it, transmitting it) replaces it by a new one with the same uid, so the
	/// instructions of one uid are the stages of one payment: the first is its allocation.
	/// </summary>
	public class OpenItemInstructionTracker
	{
		private readonly Instruction[] _instructions;

		public OpenItemInstructionTracker(Instruction[] instructions)
		{
			_instructions = instructions.OrderBy(i => i.Id).ToArray();
		}

		/// <summary>
		/// The first instruction of each payment.
		/// </summary>
		public IEnumerable<Instruction> GetInstructions() => _instructions.GroupBy(i => i.Uid).Select(g => g.First());

		public bool GetStatusAccepted(Instruction instruction) => GetStages(instruction).Any(i => i.ReadyToExecute);

		/// <summary>
		/// Whether the instruction has another stage, which replaced it.
		/// </summary>
		public bool HasCorrespondingInstruction(Instruction instruction) => GetStages(instruction).Any(i => !ReferenceEquals(i, instruction));

		/// <summary>
		/// The accepted stage: the transmitted one if any, else the latest accepted.
		/// </summary>
		public Instruction GetInstructionAccepted(Instruction instruction)
		{
			var accepted = GetStages(instruction).Where(i => i.ReadyToExecute).ToArray();
			return accepted.FirstOrDefault(i => i.Transmitted) ?? accepted.LastOrDefault();
		}

		public Instruction GetInstructionTransmitted(Instruction instruction) => GetStages(instruction).FirstOrDefault(i => i.Transmitted);

		private IEnumerable<Instruction> GetStages(Instruction instruction) => _instructions.Where(i => i.Uid == instruction.Uid);
	}
}
