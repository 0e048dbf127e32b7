// Part of the stand-in for the Starke DMS server (see StandInServer).
using System.Collections.Generic;

namespace StarkeDms.StandIn
{
    /// <summary>
    /// A document the stand-in server holds: its file and its index values (index id, rows of
    /// values; a row has one value per sub-index).
    /// </summary>
    public class StandInDocument
    {
        public int Id { get; set; }

        public byte[] File { get; set; } = new byte[0];

        public Dictionary<int, List<string[]>> Indexes { get; set; } = new Dictionary<int, List<string[]>>();

        /// <summary>
        /// The first value of the index; null for none.
        /// </summary>
        public string Get(int index) =>
            Indexes.TryGetValue(index, out var rows) && rows.Count > 0 && rows[0].Length > 0 ? rows[0][0] : null;

        public void Set(int index, params string[] values)
        {
            Indexes[index] = new List<string[]>();
            foreach (var value in values)
            {
                Indexes[index].Add(new[] { value });
            }
        }
    }
}
