using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The outcome of an export, one entry per step an instruction went through (an instruction can
    /// stand more than once). Prepared are the entries ready to be executed (prepared or built),
    /// succeeded those built, sent or written, failed those canceled or failed; skipped
    /// instructions are kept apart.
    /// </summary>
    public sealed class ExportResult
    {
        private readonly List<ExportInfo> _infos = new List<ExportInfo>();
        private readonly List<ExportInfo> _skipped = new List<ExportInfo>();

        public void Add(ExportInfo info)
        {
            _infos.Add(info);
        }

        public void AddFailure(Instruction instruction, string text)
        {
            _infos.Add(new ExportInfo(instruction, instruction.Date) { State = ExportState.Failure, Error = text });
        }

        public void AddSkipped(IEnumerable<Instruction> instructions, string text)
        {
            _skipped.AddRange(instructions.Select(i => new ExportInfo(i, i.Date) { State = ExportState.Canceled, Error = text }));
        }

        public IEnumerable<ExportInfo> GetFailed()
        {
            return _infos.Where(i => i.State == ExportState.Canceled || i.State == ExportState.Failure).ToList();
        }

        public IEnumerable<ExportInfo> GetPrepared()
        {
            return _infos.Where(i => i.State == ExportState.Prepared || i.State == ExportState.Success).ToList();
        }

        public IEnumerable<ExportInfo> GetSkipped()
        {
            return _skipped.ToList();
        }

        public IEnumerable<ExportInfo> GetSucceeded()
        {
            return _infos.Where(i => i.State == ExportState.Success || i.State == ExportState.Transmitted).ToList();
        }

        public void Merge(ExportResult other)
        {
            if (other == null)
            {
                return;
            }
            _infos.AddRange(other._infos);
            _skipped.AddRange(other._skipped);
        }
    }
}
