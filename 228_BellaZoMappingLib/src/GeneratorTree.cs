/*
 * Builds a report's row tree of GeneratorTreeNode objects that hold forward and progression values
 * per column, and moves parts of nodes to alternative parents according to each row's Switch.
 * CreateTreeNodes first makes one node per linked row or account, sets each node's Parent by
 * reference only, and loads account balances. BuildTree then takes nodes from
 * GeneratorTreeNodeQueue, sums children into parents, and inserts each node, or split copies of
 * it, under its standard or alternative parent. GetRootNodes then runs naming, factor, id and
 * formula passes in a fixed order and finally switches roots. When a part row is given, only that
 * row's subtree is returned.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Mapping.Lib
{
  public class GeneratorTree
  {
    /// <summary>
    /// Per column, the balances keyed by the first account of each FullBalance; a column or account
    /// missing here yields no values.
    /// </summary>
    private readonly Dictionary<IColumn, Dictionary<IAccount, FullBalance>> _balances;
    private readonly IGeneratorCalculator _calculator;
    /// <summary>
    /// Optional row; when set, it is built without its standard parent, becomes the returned root,
    /// and its own Credit or Debit switch is not applied.
    /// </summary>
    private readonly IRow _part;
    private readonly IReport _report;

    public GeneratorTree(IReport report, Dictionary<IColumn, List<FullBalance>> balances, IGeneratorCalculator calculator, IRow part)
    {
      Condition.ArgumentIsNotNull(report, "report");

      _report = report;
      _part = part;
      _calculator = calculator;
      // ToDictionary throws ArgumentException when two balances of one column share their first
      // account, and First throws for a balance with no accounts.
      _balances = balances.ToDictionary(p => p.Key, p => p.Value.ToDictionary(b => b.Accounts.First()));
    }

    public IEnumerable<GeneratorTreeNode> GetRootNodes()
    {
      // Gives a flat set of nodes whose Parent is set but whose Nodes are still empty; BuildTree
      // fills them.
      var tree = CreateTreeNodes();
      var root = BuildTree(tree);
      // Ids are assigned after all inserting and renaming, so they follow the final tree; the
      // formula pass runs on that tree before SwitchedRoots copies roots.
      CreateNameIfEmpty(root);
      PropagateFactor(root);
      SetIdAndParentId(root);
      SetValuesByFormula(root);
      return SwitchedRoots(root);
    }

    private IEnumerable<GeneratorTreeNode> BuildTree(IEnumerable<GeneratorTreeNode> treeNodes)
    {
      // Process adds a node to its parent's Nodes only when the node is taken from the queue, and
      // CalculateValues sums only what is already in Nodes, so children must come out before their
      // parent.
      var queue = new GeneratorTreeNodeQueue(treeNodes);
      while (!queue.IsEmpty())
        Process(queue.GetNext());

      // A part node was created without a Parent, so it is found by its object rather than by a
      // null Parent.
      if (_part != null)
        return treeNodes.Where(n => n.Object == _part);

      return treeNodes.Where(n => n.Parent == null);
    }

    private void CalculateValues(GeneratorTreeNode node)
    {
      // Reached only for nodes without values, which are linked nodes; account nodes got their
      // values in SetValues.
      node.ValuesForForward = CreateEmptyValues();
      node.ValuesForProgression = CreateEmptyValues();
      node.CellTypes = CreateCellTypes(CellType.Empty);

      // Both value maps are rebuilt as sums of the children, and the cell types are summed up from
      // the children's cell types.
      foreach (var child in node.Nodes)
        foreach (var column in GetColumns())
        {
          node.ValuesForForward[column] += child.ValuesForForward[column];
          node.ValuesForProgression[column] += child.ValuesForProgression[column];
          // Example: the first child turns Empty with ForwardOnly into ForwardOnly, and a second
          // child with ProgressionOnly turns that into Normal.
          node.CellTypes[column] = Sum(node.CellTypes[column], child.CellTypes[column]);
        }
    }

    private Dictionary<IColumn, CellType> CreateCellTypes(CellType type)
    {
      return GetColumns().ToDictionary(c => c, c => type);
    }

    private static Dictionary<IColumn, CellType> CreateCellTypes(GeneratorTreeNode treeNode, CellType type)
    {
      // Each cell type is combined by Join, so Ignored cells stay Ignored and Empty cells take the
      // new type.
      return treeNode.CellTypes.ToDictionary(c => c.Key, c => Join(c.Value, type));
    }

    private Dictionary<IColumn, decimal> CreateEmptyValues()
    {
      // Every available column gets an entry, so the += and index reads in the other methods find
      // each column.
      return GetColumns().ToDictionary(c => c, c => 0.0m);
    }

    private static void CreateNameIfEmpty(GeneratorTreeNode treeNode)
    {
      if (string.IsNullOrEmpty(treeNode.Name))
      {
        // Children are taken in Number order and empty names are dropped by GetAsCommaSeparated.
        var namesFromNodes = treeNode.Nodes.OrderBy(n => n.Number).Select(n => n.Name);
        treeNode.Name = GetAsCommaSeparated(namesFromNodes);
      }
    }

    /// <summary>
    /// Bottom-up: a node's descendants are named before the node, so an unnamed parent can use
    /// names its unnamed children just took from their own children.
    /// </summary>
    private static void CreateNameIfEmpty(IEnumerable<GeneratorTreeNode> treeNodes)
    {
      foreach (var child in treeNodes)
      {
        CreateNameIfEmpty(child.Nodes);
        CreateNameIfEmpty(child);
      }
    }

    private void CreateTreeNode(IDictionary<ILinkedObject, GeneratorTreeNode> dictionary, ILinkedObject obj)
    {
      var node = new GeneratorTreeNode {Object = obj};
      // The parent must already be in the dictionary; creation runs top-down from rows without a
      // standard parent, so a node is added before the recursion reaches its linked objects.
      if (obj.StandardParent != null && obj != _part)
        node.Parent = dictionary[obj.StandardParent];

      // A part never keeps its own Credit or Debit switch; GetPartSwitch yields Forward,
      // Progression or Never.
      node.Switch = obj != _part ? obj.Switch : GetPartSwitch(obj);
      node.Number = obj.StandardNumber;
      node.Name = obj.StandardName;
      node.AlternativeNumber = obj.AlternativeNumber;
      node.AlternativeName = obj.AlternativeName;

      // Add throws ArgumentException if the same object is reached twice.
      dictionary.Add(obj, node);

      // Accounts are leaves: they take balances and have no linked objects.
      if (obj is ILinkedAccount)
      {
        SetValues(node);
        return;
      }

      // Anything that is not an account must be an ILinkedNode, or the cast throws
      // InvalidCastException.
      var linkedNode = (ILinkedNode) obj;
      // Debit side gives 1, any other side -1; PropagateFactor later overwrites the Factor of
      // every node below a root.
      node.Factor = linkedNode.Side == AccountingSide.Debit ? 1.0m : -1.0m;
      CreateTreeNodes(dictionary, linkedNode.GetLinkedObjects());
    }

    private void CreateTreeNodes(IDictionary<ILinkedObject, GeneratorTreeNode> dictionary, IEnumerable<ILinkedObject> objs)
    {
      foreach (var obj in objs)
        CreateTreeNode(dictionary, obj);
    }

    private IEnumerable<GeneratorTreeNode> CreateTreeNodes()
    {
      var dictionary = new Dictionary<ILinkedObject, GeneratorTreeNode>();

      // Only top rows start the recursion; all other rows are reached through their parents'
      // linked objects.
      var objs = _report.RowSchema.GetAvailableRows().Where(r => r.StandardParent == null).OrderByNumber();
      CreateTreeNodes(dictionary, objs);

      // Alternative parents are resolved only after every node exists, because an alternative
      // parent can lie in a part of the tree created later.
      SetAlternativeParents(dictionary);

      return dictionary.Values;
    }

    private GeneratorTreeNode ExtractByColumn(GeneratorTreeNode treeNode, ICollection<IColumn> columns)
    {
      // Works on a copy, so the node passed in keeps all its columns; each child is copied the
      // same way and hung under the copy.
      var node = treeNode.Clone();

      foreach (var column in GetColumns())
        if (!columns.Contains(column))
        {
          node.ValuesForForward[column] = 0.0m;
          node.ValuesForProgression[column] = 0.0m;
          node.CellTypes[column] = CellType.Ignored;
        }

      foreach (var child in treeNode.Nodes)
      {
        var newChild = ExtractByColumn(child, columns);
        newChild.Parent = node;
        node.Nodes.Add(newChild);
      }
      return node;
    }

    private GeneratorTreeNode ExtractCredit(GeneratorTreeNode treeNode)
    {
      // No positive column gives the whole node; all positive gives null; otherwise a copy with
      // the columns at or below zero, so zero columns stay with this side.
      if (HasNoDebits(treeNode))
        return treeNode;

      if (HasOnlyDebits(treeNode))
        return null;

      return ExtractByColumn(
        treeNode,
        treeNode.ValuesForAggregate
          .Where(p => p.Value <= 0.0m)
          .Select(p => p.Key)
          .ToList()
       );
    }

    /// <summary>
    /// Returns the part moved to the alternative parent. Example with values A 5, B -3, C 0:
    /// ExtractDebit keeps A and C, this keeps only B, and its copy has A and C zeroed and Ignored.
    /// </summary>
    private GeneratorTreeNode ExtractCreditSwitched(GeneratorTreeNode treeNode)
    {
      if (HasNoCredits(treeNode))
        return null;

      return ExtractByColumn(
        treeNode,
        treeNode.ValuesForAggregate
          .Where(p => p.Value < 0.0m)
          .Select(p => p.Key)
          .ToList()
      );
    }

    private GeneratorTreeNode ExtractDebit(GeneratorTreeNode treeNode)
    {
      // Mirror of ExtractCredit: no negative column gives the whole node, all negative gives null,
      // otherwise the columns at or above zero.
      if (HasNoCredits(treeNode))
        return treeNode;

      if (HasOnlyCredits(treeNode))
        return null;

      return ExtractByColumn(
        treeNode,
        treeNode.ValuesForAggregate
          .Where(p => p.Value >= 0.0m)
          .Select(p => p.Key)
          .ToList()
        );
    }

    private GeneratorTreeNode ExtractDebitSwitched(GeneratorTreeNode treeNode)
    {
      // Only strictly positive columns move, so a zero column stays with the copy from
      // ExtractCredit.
      if (HasNoDebits(treeNode))
        return null;

      return ExtractByColumn(
        treeNode,
        treeNode.ValuesForAggregate
          .Where(p => p.Value > 0.0m)
          .Select(p => p.Key)
          .ToList()
        );
    }

    private GeneratorTreeNode ExtractForward(GeneratorTreeNode treeNode)
    {
      // Forward-only copy: progression values cleared and cell types joined with ForwardOnly, with
      // every child copied the same way.
      var node = treeNode.Clone();
      node.ValuesForProgression = CreateEmptyValues();
      node.CellTypes = CreateCellTypes(treeNode, CellType.ForwardOnly);

      foreach (var child in treeNode.Nodes)
      {
        var newChild = ExtractForward(child);
        if (newChild != null)
        {
          newChild.Parent = node;
          node.Nodes.Add(newChild);
        }
      }

      return node;
    }

    private GeneratorTreeNode ExtractProgression(GeneratorTreeNode treeNode)
    {
      // Progression-only counterpart of ExtractForward, clearing the forward values instead.
      var node = treeNode.Clone();
      node.ValuesForForward = CreateEmptyValues();
      node.CellTypes = CreateCellTypes(treeNode, CellType.ProgressionOnly);

      foreach (var child in treeNode.Nodes)
      {
        var newChild = ExtractProgression(child);
        if (newChild != null)
        {
          newChild.Parent = node;
          node.Nodes.Add(newChild);
        }
      }

      return node;
    }

    private static string GetAsCommaSeparated(IEnumerable<string> strings)
    {
      strings = strings.Where(s => !string.IsNullOrEmpty(s));

      // Example: "A", "", "B" gives ", A, B" after Aggregate, and Substring(2) drops the leading
      // separator to give "A, B".
      return !strings.Any() ? string.Empty : strings.Aggregate(string.Empty, (a, s) => a + ", " + s).Substring(2);
    }

    private FullBalance GetBalance(IColumn column, IAccount account)
    {
      // A missing column is treated as having no balances.
      var map = _balances.ContainsKey(column) ? _balances[column] : new Dictionary<IAccount, FullBalance>();
      if (!map.ContainsKey(account))
        return null;

      return map[account];
    }

    private IEnumerable<IColumn> GetColumns()
    {
      return _report.ColumnSchema.GetAvailableColumns();
    }

    private IEnumerable<IColumn> GetDataColumns()
    {
      return GetColumns().Where(c => c.Type == ColumnType.Data);
    }

    private IEnumerable<IColumn> GetFormulaColumns()
    {
      return GetColumns().Where(c => c.Type == ColumnType.Formula);
    }

    private static Switch GetPartSwitch(ILinkedObject linkedObject)
    {
      // Walks up StandardParent until a Forward or Progression switch appears; Credit and Debit
      // are passed over. Example: a Debit row under a Forward row gets Forward, and with no such
      // ancestor the result is Never.
      if (linkedObject == null)
        return Switch.Never;

      if (linkedObject.Switch == Switch.Forward || linkedObject.Switch == Switch.Progression)
        return linkedObject.Switch;

      return GetPartSwitch(linkedObject.StandardParent);
    }

    private static bool HasNoCredits(GeneratorTreeNode treeNode)
    {
      // Negative values count as credit and positive as debit; zero counts as neither, so a node
      // of all zeros has no credits and no debits.
      return treeNode.ValuesForAggregate.Values.None(v => v < 0.0m);
    }

    private static bool HasNoDebits(GeneratorTreeNode treeNode)
    {
      return treeNode.ValuesForAggregate.Values.None(v => v > 0.0m);
    }

    private static bool HasOnlyCredits(GeneratorTreeNode treeNode)
    {
      return treeNode.ValuesForAggregate.Values.All(v => v < 0.0m);
    }

    private static bool HasOnlyDebits(GeneratorTreeNode treeNode)
    {
      return treeNode.ValuesForAggregate.Values.All(v => v > 0.0m);
    }

    private bool IgnoreSwitch(ILinkedObject linkedObject)
    {
      // A part with Credit or Debit gets no alternative parent, matching GetPartSwitch never
      // returning those switches.
      return linkedObject == _part && (linkedObject.Switch == Switch.Credit || linkedObject.Switch == Switch.Debit);
    }

    private static void InsertAlternative(GeneratorTreeNode node)
    {
      // Without an alternative parent the alternative copy is not inserted.
      if (node == null || node.AlternativeParent == null)
        return;

      // Alternative number and name replace the standard ones only when non-empty.
      if (!string.IsNullOrEmpty(node.AlternativeNumber))
        node.Number = node.AlternativeNumber;

      if (!string.IsNullOrEmpty(node.AlternativeName))
        node.Name = node.AlternativeName;

      node.Parent = node.AlternativeParent;
      node.Parent.Nodes.Add(node);
    }

    private static void InsertStandard(GeneratorTreeNode node)
    {
      // Nodes without a Parent are not inserted; BuildTree returns them as roots.
      if (node == null || node.Parent == null)
        return;

      node.Parent.Nodes.Add(node);
    }

    private static void InsertSwitched(GeneratorTreeNode standard, GeneratorTreeNode alternative)
    {
      // Either argument may be null from the Extract methods; both inserts skip null.
      InsertStandard(standard);
      InsertAlternative(alternative);
    }

    private static CellType Join(CellType value, CellType type)
    {
      // Ignored wins on either side, Empty yields, equal types stay, and differing non-empty types
      // become Ignored; Join(Empty, ForwardOnly) gives ForwardOnly.
      if (value == CellType.Ignored)
        return value;

      if (type == CellType.Ignored)
        return type;

      if (type == CellType.Empty)
        return value;

      if (value == CellType.Empty)
        return type;

      if (type == value)
        return type;

      return CellType.Ignored;
    }

    /// <summary>
    /// The type of a sum: Empty and Ignored parts yield to the others, equal types keep their
    /// type, and any other mix, such as Normal with ForwardOnly, is Normal.
    /// </summary>
    private static CellType Sum(CellType value, CellType type)
    {
      // Example: Sum(Empty, Ignored) fails the first test because value is Empty, and returns
      // Ignored from the second.
      if (value == type || type == CellType.Empty || type == CellType.Ignored && value != CellType.Empty)
        return value;

      if (value == CellType.Empty || value == CellType.Ignored)
        return type;

      return CellType.Normal;
    }

    private void Process(GeneratorTreeNode node)
    {
      // Account nodes keep the balances set at creation; only nodes with no values yet are summed
      // from their children.
      if (node.ValuesForForward == null && node.ValuesForProgression == null)
        CalculateValues(node);

      switch (node.Switch)
      {
        case Switch.Never:
          SwitchNever(node);
          break;
        case Switch.Debit:
          SwitchDebit(node);
          break;
        case Switch.Credit:
          SwitchCredit(node);
          break;
        case Switch.Forward:
          SwitchForward(node);
          break;
        case Switch.Progression:
          SwitchProgression(node);
          break;
      }
    }

    private static void PropagateFactor(IEnumerable<GeneratorTreeNode> treeNodes)
    {
      foreach (var child in treeNodes)
      {
        // Top-down: a child's Factor is set before it passes it on, so every node below a root
        // ends with the root's Factor, e.g. a Debit child under a root of -1 becomes -1, as do its
        // children.
        PropagateFactor(child);
        PropagateFactor(child.Nodes);
      }
    }

    private static void PropagateFactor(GeneratorTreeNode treeNode)
    {
      foreach (var child in treeNode.Nodes)
        child.Factor = treeNode.Factor;
    }

    private void SetAlternativeParents(IDictionary<ILinkedObject, GeneratorTreeNode> dictionary)
    {
      foreach (var pair in dictionary)
        if (pair.Key.AlternativeParent != null && !IgnoreSwitch(pair.Key))
          pair.Value.AlternativeParent = dictionary[pair.Key.AlternativeParent];
    }

    private void SetEmptyValues(GeneratorTreeNode node)
    {
      node.ValuesForForward = CreateEmptyValues();
      node.ValuesForProgression = CreateEmptyValues();
      node.CellTypes = CreateCellTypes(CellType.Empty);
    }

    private static void SetIdAndParentId(IEnumerable<GeneratorTreeNode> treeNodes)
    {
      // Numbering starts at 1 and runs on across all roots.
      SetIdAndParentId(treeNodes, 1);
    }

    private static int SetIdAndParentId(IEnumerable<GeneratorTreeNode> treeNodes, int id)
    {
      foreach (var child in treeNodes)
      {
        // Preorder: a root gets 1, its two children 2 and 3, the next root 4; the returned id is
        // the next free one.
        child.Id = id++;
        // The parent's Id is already set, since preorder numbers a parent before its children.
        child.ParentId = child.Parent == null ? null : (int?) child.Parent.Id;
        id = SetIdAndParentId(child.Nodes, id);
      }

      return id;
    }

    private void SetNormalForFormula(GeneratorTreeNode node)
    {
      foreach (var column in GetFormulaColumns())
        node.CellTypes[column] = CellType.Normal;
    }

    private void SetValues(GeneratorTreeNode node)
    {
      // Order matters: everything is reset to zero and Empty, formula cells are marked Normal,
      // then balances fill data columns.
      SetEmptyValues(node);

      SetNormalForFormula(node);

      SetValuesFromBalance(node);
    }

    private void SetValuesByFormula(IEnumerable<GeneratorTreeNode> treeNodes)
    {
      foreach (var child in treeNodes)
      {
        SetValuesByFormula(child);
        SetValuesByFormula(child.Nodes);
      }
    }

    private void SetValuesByFormula(GeneratorTreeNode treeNode)
    {
      var formulaColumns = GetFormulaColumns().ToList();
      // Without formula columns the calculator is not called at all.
      if (!formulaColumns.Any())
        return;

      // Each node, parents included, gets both its maps completed separately.
      _calculator.Complete(treeNode.ValuesForForward);
      _calculator.Complete(treeNode.ValuesForProgression);
      foreach (var column in formulaColumns)
        treeNode.CellTypes[column] = CellType.Normal;
    }

    private void SetValuesFromBalance(GeneratorTreeNode treeNode)
    {
      // Called only for account nodes, so the cast holds.
      var linked = (ILinkedAccount) treeNode.Object;

      // Only data columns are read from balances; formula columns are left to the calculator.
      foreach (var column in GetDataColumns())
      {
        var balance = GetBalance(column, linked.Account);
        if (balance == null)
          continue;

        treeNode.ValuesForForward[column] = balance.Forward;
        treeNode.ValuesForProgression[column] = balance.Progression;
        treeNode.CellTypes[column] = CellType.Normal;
      }
    }

    private void SwitchCredit(GeneratorTreeNode treeNode)
    {
      // Non-negative columns stay under the standard parent and negative ones move to the
      // alternative parent.
      InsertSwitched(ExtractDebit(treeNode), ExtractCreditSwitched(treeNode));
    }

    private void SwitchDebit(GeneratorTreeNode treeNode)
    {
      // Zero and negative columns stay under the standard parent and positive ones move to the
      // alternative parent.
      InsertSwitched(ExtractCredit(treeNode), ExtractDebitSwitched(treeNode));
    }

    private IEnumerable<GeneratorTreeNode> SwitchedRoots(IEnumerable<GeneratorTreeNode> rootNodes)
    {
      // A part root has no Parent, so Process could not insert its standard copy; here the root is
      // replaced by that copy.
      if (_part != null)
        return rootNodes.Select(SwitchRoot);

      return rootNodes;
    }

    private void SwitchForward(GeneratorTreeNode treeNode)
    {
      // The standard parent keeps the progression part and the forward part moves to the
      // alternative parent.
      InsertSwitched(ExtractProgression(treeNode), ExtractForward(treeNode));
    }

    private static void SwitchNever(GeneratorTreeNode treeNode)
    {
      if (treeNode.Parent == null)
        return;
      InsertStandard(treeNode);
    }

    private void SwitchProgression(GeneratorTreeNode treeNode)
    {
      // The standard parent keeps the forward part and the progression part moves to the
      // alternative parent.
      InsertSwitched(ExtractForward(treeNode), ExtractProgression(treeNode));
    }

    private GeneratorTreeNode SwitchRoot(GeneratorTreeNode rootNode)
    {
      // Mirrors the standard copy that SwitchForward and SwitchProgression keep; any other switch
      // returns the root unchanged.
      switch (rootNode.Switch)
      {
        case Switch.Forward:
          return ExtractProgression(rootNode);
        case Switch.Progression:
          return ExtractForward(rootNode);
        default:
          return rootNode;
      }
    }
  }
}
