/*
 * Holds one protocol entry: a row number and its status text, both writable after construction.
 */
namespace BellaZo.IO.Datev.Lib
{
    public sealed class ProtocolRow
    {
        public ProtocolRow(uint rowNumber, string status)
        {
            RowNumber = rowNumber;
            Status = status;
        }

        public uint RowNumber { get; set; }

        public string Status { get; set; }
    }
}
