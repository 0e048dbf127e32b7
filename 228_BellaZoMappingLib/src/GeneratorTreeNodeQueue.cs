/*
 * Hands out generator tree nodes bottom-up: a node is released only after every node that names it
 * as Parent, or as AlternativeParent when its Switch is not Never, has been released. The
 * constructor counts these pending children per node; GetNext picks a node with count zero,
 * removes it and decrements its parents. If nodes remain but none has count zero, the parent links
 * form a loop, and GetNext throws an ApplicationException that lists the objects involved.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
    public sealed class GeneratorTreeNodeQueue
    {
        /// <summary>
        /// Parents that were not in the constructor's input are added here too when a child refers
        /// to them, so they are also handed out once their children are done.
        /// </summary>
        private readonly Dictionary<GeneratorTreeNode, int> _potentialChildCount = new Dictionary<GeneratorTreeNode, int>();

        public GeneratorTreeNodeQueue(IEnumerable<GeneratorTreeNode> treeNodes)
        {
            foreach (var treeNode in treeNodes)
            {
                EnsureInsertion(treeNode);
                UpdateChildCount(treeNode.Parent);
                if (treeNode.Switch != Switch.Never)
                {
                    UpdateChildCount(treeNode.AlternativeParent);
                }
            }
        }

        public GeneratorTreeNode GetNext()
        {
            // Any node with zero pending children qualifies, and which one is taken depends on
            // dictionary enumeration order.
            GeneratorTreeNode result = _potentialChildCount.Where(p => p.Value == 0).Select(p => p.Key).FirstOrDefault();
            if (result != null)
            {
                DecrementPotentialChildCount(result);
            }
            if (result == null && !IsEmpty())
            {
                string issue = FindLoop(_potentialChildCount.Keys.Select(n => n.Object));
                throw new System.ApplicationException("Schleife im Zeilen-Schema:\n" + issue);
            }
            // Null means the queue is empty.
            return result;
        }

        public bool IsEmpty()
        {
            return _potentialChildCount.Count == 0;
        }

        private void DecrementPotentialChildCount(GeneratorTreeNode treeNode)
        {
            if (treeNode.Parent != null)
            {
                --_potentialChildCount[treeNode.Parent];
            }
            if (treeNode.Switch != Switch.Never)
            {
                if (treeNode.AlternativeParent != null)
                {
                    --_potentialChildCount[treeNode.AlternativeParent];
                }
            }
            _potentialChildCount.Remove(treeNode);
        }

        private void EnsureInsertion(GeneratorTreeNode treeNode)
        {
            if (!_potentialChildCount.ContainsKey(treeNode))
            {
                _potentialChildCount.Add(treeNode, 0);
            }
        }

        /// <summary>
        /// Starts from objects that have a standard parent and removes, pass after pass, those
        /// whose standard parent, and alternative parent when Switch is not Never, are no longer in
        /// the set; it stops once a pass removes nothing. What remains are the objects on a loop
        /// and those hanging below one.
        /// </summary>
        private static string FindLoop(IEnumerable<ILinkedObject> linkedObjects)
        {
            var check = true;
            var problem = linkedObjects.Where(o => o.StandardParent != null).ToList();
            while (check)
            {
                check = false;
                var predecessorFree = problem.Where(o => !problem.Contains((ILinkedObject)o.StandardParent) && (o.Switch == Switch.Never || !problem.Contains((ILinkedObject)o.AlternativeParent)));
                if (predecessorFree.Any())
                {
                    check = true;
                    problem = problem.Except(predecessorFree).ToList();
                }
            }

            return problem.Select(o => GetComposedNumber(o, "-") + " - " + o.StandardName).Concat(",\n");
        }

        /// <summary>
        /// Walks up the StandardParent chain, and the visited set ends the walk if the chain cycles
        /// back. After reversing, the list reads root first, e.g. [1, 2, 3] for object 3 under 2
        /// under 1, and is then combined with the delimiter via Concat.
        /// </summary>
        private static string GetComposedNumber(ILinkedObject obj, string delimiter)
        {
            var numbers = new List<string> { obj.StandardNumber };
            var node = obj.StandardParent;
            var visited = new HashSet<object> { obj };
            while (node != null && visited.Add(node))
            {
                numbers.Add(node.StandardNumber);
                node = node.StandardParent;
            }
            numbers.Reverse();
            return numbers.Concat(delimiter);
        }

        private void IncrementExisting(GeneratorTreeNode treeNode)
        {
            ++_potentialChildCount[treeNode];
        }

        private void SafeIncrement(GeneratorTreeNode treeNode)
        {
            EnsureInsertion(treeNode);
            IncrementExisting(treeNode);
        }

        private void UpdateChildCount(GeneratorTreeNode treeNode)
        {
            if (treeNode != null)
            {
                SafeIncrement(treeNode);
            }
        }
    }
}
