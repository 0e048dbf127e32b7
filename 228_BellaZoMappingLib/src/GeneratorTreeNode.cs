/*
 * Holds one node of the generator tree: per-column forward and progression values, a factor, links
 * to its normal and alternative parent, and child nodes. ValuesForAggregate adds the two value
 * sets column by column. AllZero uses that sum to test a whole subtree, and ToRow turns the node
 * into a GeneratorRow whose cells are the aggregated values scaled by Factor.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
    public class GeneratorTreeNode : INumberNameDescriptionObject
    {
        public GeneratorTreeNode AlternativeParent;
        public Dictionary<IColumn, CellType> CellTypes;
        public decimal Factor;
        public int Id;
        public ILinkedObject Object;
        public GeneratorTreeNode Parent;
        public int? ParentId;
        public Switch Switch;
        public Dictionary<IColumn, decimal> ValuesForForward;
        public Dictionary<IColumn, decimal> ValuesForProgression;
        private readonly List<GeneratorTreeNode> _nodes = new List<GeneratorTreeNode>();

        public string AlternativeName{get; set;}
        public string AlternativeNumber{get; set;}

        public string Description{ get { return string.Empty; } }

        public string Name{get; set;}

        public IList<GeneratorTreeNode> Nodes{ get { return _nodes; } }

        public string Number{get; set;}
        /// <summary>
        /// Returns null if either dictionary is missing. Keys come from ValuesForForward, so every
        /// one of them must also exist in ValuesForProgression or the indexer throws; for example
        /// forward 10 and progression 5 give 15.
        /// </summary>
        public Dictionary<IColumn, decimal> ValuesForAggregate
        {
            get
            {
                if (ValuesForForward == null || ValuesForProgression == null)
                {
                    return null;
                }
                var result = new Dictionary<IColumn, decimal>();
                foreach (IColumn column in ValuesForForward.Keys)
                {
                    result[column] = ValuesForForward[column] + ValuesForProgression[column];
                }
                return result;
            }
        }

        /// <summary>
        /// A subtree counts as zero only if this node's aggregated values are all zero and,
        /// recursively, every child's are too. ValuesForAggregate must not be null here.
        /// </summary>
        public bool AllZero()
        {
            if (ValuesForAggregate.All(v => v.Value == decimal.Zero))
            {
                return Nodes.None() || Nodes.All(n=>n.AllZero());
            }
            return false;
        }

        /// <summary>
        /// The three dictionaries are copied, so editing the clone's values leaves this node
        /// untouched. Parent, AlternativeParent and Object are shared references, and the clone
        /// starts with an empty child list.
        /// </summary>
        public GeneratorTreeNode Clone()
        {
            return new GeneratorTreeNode
            {
                Id = Id,
                Factor = Factor,
                Object = Object,
                Parent = Parent,
                ParentId = ParentId, 
                Number = Number,
                Name = Name,
                AlternativeParent = AlternativeParent, 
                AlternativeNumber = AlternativeNumber,
                AlternativeName = AlternativeName,
                ValuesForForward = ValuesForForward.ToDictionary(p => p.Key, p => p.Value),
                ValuesForProgression = ValuesForProgression.ToDictionary(p => p.Key, p => p.Value),
                CellTypes = CellTypes.ToDictionary(p => p.Key, p => p.Value) 
            };
        }

        public GeneratorRow ToRow(string path)
        {
            var row = new GeneratorRow
            {
                Path = path,
                Name = Name,
                Number = Number,
                Object = Object,
                Factor = Factor,
                Id = Id,
                ParentId = ParentId
            };
            row.Cells = GetCells(row);
            return row;
        }

        /// <summary>
        /// Cells are keyed 0, 1, 2 … in order of the columns' Number strings. Each value is
        /// multiplied by Factor, so an aggregate of 15 with factor -1 becomes -15. CellTypes needs
        /// an entry for every column.
        /// </summary>
        private Dictionary<int, GeneratorCell> GetCells(GeneratorRow row)
        {
            int index = 0;
            return ValuesForAggregate.OrderBy(p => ((INumberNameDescriptionObject)p.Key).Number).ToDictionary(p => index++, p =>
                new GeneratorCell
                {
                    Type = CellTypes[p.Key],
                    Value = p.Value * Factor,
                    Column = p.Key,
                    Row = row
                });
        }
    }
}
