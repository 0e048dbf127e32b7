/*
 * Read-only summary of a generated payment file: label, file name, record count, amount total and
 * transmission time.
 */
using System;

namespace BellaZo.Payment.Lib
{
    public interface IDtaBuilder
    {
        string Description { get; }
        string FileName { get; }
        int RecordCount { get; }
        decimal RecordAmountSum { get; }
        DateTime DateTransmission { get; }
    }
}
