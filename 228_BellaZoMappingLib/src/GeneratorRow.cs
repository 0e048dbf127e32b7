/*
 * Flat row produced from a tree node, carrying its slash-separated path, optional parent id, cells
 * keyed by integer and a list of values.
 */
using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;
namespace BellaZo.Mapping.Lib
{
    public sealed class GeneratorRow
    {
        public Dictionary<int, GeneratorCell> Cells;
        public decimal Factor;
        public int Id;
        public string Name;
        public string Number;
        public ILinkedObject Object;
        public int? ParentId;
        public string Path;

        public List<decimal> Values = new List<decimal>();
    }
}
