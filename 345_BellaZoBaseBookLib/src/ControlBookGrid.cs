/*
 * Lets users enter bookings as a tree of roots, branches and leaves shown in a C1FlexGrid, with
 * debit and credit columns plus accounting unit, terms of payment and text. Three maps (_roots,
 * _branches, _leaves) tie the model objects to grid rows and must stay in step with the grid's
 * node tree. Each edit creates a fresh BookingStructureManipulator, and ProcessResult applies the
 * result to the grid by removing, creating, moving and updating rows in a fixed order. Key and
 * edit handlers call ProcessCell, which dispatches on the current column, and the Step methods
 * then move the cursor to the next editable cell. Set loads accounting rows into the tree,
 * GetAccountingRows reads them back in on-screen order, and events ask the host to save or delete
 * objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using BellaZo.Base.BookLib.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.BookLib
{
  public partial class ControlBookGrid : ControlStandard
  {
    /// <summary>
    /// Orders account types by Number with an ordinal string compare, so "10" sorts before "9".
    /// InsertIntoGrid falls back to this when ComparisonForAccountTypeSorting is null.
    /// </summary>
    public static readonly Comparison<IAccountType> DefaultComparisionForAccountTypeSorting = (accountType1, accountType2) =>
      string.Compare(accountType1.Number, accountType2.Number, StringComparison.Ordinal);

    /// <summary>
    /// Static and writable, so it is shared by every instance of the control. InsertIntoGrid reads
    /// it to place a non-double leaf among its siblings. MoveInGrid does not use it and orders by
    /// type number on its own.
    /// </summary>
    public static Comparison<IAccountType> ComparisonForAccountTypeSorting = DefaultComparisionForAccountTypeSorting;

    /// <summary>
    /// Grid column indices. Every read, write, merge, editor and visibility setting addresses
    /// columns by these numbers, so they must match the column layout built in InitializeComponent.
    /// Debit uses 0–4, credit 5–9, accounting unit 10–13, terms 14–15 and text 16.
    /// </summary>
    private const int _COL_ACCOUNTING_UNIT_FACTOR = 12;
    private const int _COL_ACCOUNTING_UNIT_NAME = 11;
    private const int _COL_ACCOUNTING_UNIT_NUMBER = 10;
    private const int _COL_ACCOUNTING_UNIT_QUANTITY = 13;
    private const int _COL_CREDIT_ACCOUNT_NAME = 8;
    private const int _COL_CREDIT_ACCOUNT_NUMBER = 7;
    private const int _COL_CREDIT_AMOUNT = 9;
    private const int _COL_CREDIT_TYPE_NAME = 6;
    private const int _COL_CREDIT_TYPE_NUMBER = 5;
    private const int _COL_DEBIT_ACCOUNT_NAME = 3;
    private const int _COL_DEBIT_ACCOUNT_NUMBER = 2;
    private const int _COL_DEBIT_AMOUNT = 4;
    private const int _COL_DEBIT_TYPE_NAME = 1;
    private const int _COL_DEBIT_TYPE_NUMBER = 0;
    private const int _COL_TERMS = 15;
    private const int _COL_TERMS_START = 14;
    private const int _COL_TEXT = 16;
    /// <summary>
    /// Node level of leaf rows. Roots are level 0 and branches level 1. Handlers use this to ignore
    /// keys and edits on header, root and branch rows.
    /// </summary>
    private const int _LEVEL_LEAF = 2;

    /// <summary>
    /// Accounting units appended by AddRange in number order. Default() on this list supplies the
    /// unit for new roots and for every manipulator.
    /// </summary>
    private readonly List<IAccountingUnit> _accountingUnits = new List<IAccountingUnit>();
    /// <summary>
    /// Maps each branch to its hidden grid row. InsertIntoGrid, MoveInGrid and RemoveFromGrid keep
    /// it in step with the grid.
    /// </summary>
    private readonly Dictionary<Branch, Row> _branches = new Dictionary<Branch, Row>();
    /// <summary>
    /// Holds the dynamic branch rules passed to the manipulator and to account and type lookups.
    /// OnDemandSave feeds it every Rule the host is asked to save, and Clear resets it.
    /// </summary>
    private readonly DynamicBranchRuleSupporter _dynamicBranchRuleSupporter = new DynamicBranchRuleSupporter();
    /// <summary>
    /// Two-way map between leaves and grid rows. It lets CurrentLeaf find the leaf under the cursor
    /// and lets the Step and Update methods find a leaf's row.
    /// </summary>
    private readonly PairDictionary<Leaf, Row> _leaves = new PairDictionary<Leaf, Row>();
    /// <summary>
    /// Maps each root to its hidden grid row. IsEmpty, IsComplete and IsSufficient are computed
    /// over its keys.
    /// </summary>
    private readonly Dictionary<Root, Row> _roots = new Dictionary<Root, Row>();
    /// <summary>
    /// Account balances supplied by Set(SimpleBalance[]). They are shown as subtotals in the
    /// account and open item combos and are used to hide open items with a zero balance. Every
    /// access locks on the dictionary itself.
    /// </summary>
    private readonly Dictionary<IAccount, decimal> _subtotals = new Dictionary<IAccount, decimal>();

    /// <summary>
    /// Passed to EditAccount as the document date of the booking.
    /// </summary>
    private DateTime _documentDate = DateTime.Today;
    private IMandatoryClient _mandatoryClient;
    /// <summary>
    /// Handed to every manipulator created after a change. Set ignores it for its final validation.
    /// </summary>
    private PercentHandling _handling = PercentHandling.Ask;
    private bool _showAccountingUnit = true;
    private bool _showAccountName = true;
    private bool _showAccountTypeName = true;
    private bool _showTermsOfPayment = true;
    private bool _showText = true;

    /// <summary>
    /// Builds a three-row header. Row 0 spans Debit and Credit across their five columns, and the
    /// accounting unit and terms captions span rows 0–1. The text caption spans rows 0–2. Row 1
    /// joins type number with type name and account number with account name on each side, and each
    /// amount caption spans rows 1–2.
    /// </summary>
    public ControlBookGrid()
    {
      InitializeComponent();

      DefaultOpenItemNumber = string.Empty;
      DocumentDate = DateTime.Today;

      _grid.InitCaptions();

      // Merged ranges only take effect on rows that allow merging, so these three header rows must
      // be enabled before the ranges are added.
      _grid.Rows[0].AllowMerging = true;
      _grid.Rows[1].AllowMerging = true;
      _grid.Rows[2].AllowMerging = true;

      _grid.MergedRanges.Add(_grid.GetCellRange(0, _COL_DEBIT_TYPE_NUMBER, 0, _COL_DEBIT_AMOUNT));
      _grid.MergedRanges.Add(_grid.GetCellRange(1, _COL_DEBIT_TYPE_NUMBER, 1, _COL_DEBIT_TYPE_NAME));
      _grid.MergedRanges.Add(_grid.GetCellRange(1, _COL_DEBIT_ACCOUNT_NUMBER, 1, _COL_DEBIT_ACCOUNT_NAME));
      _grid.MergedRanges.Add(_grid.GetCellRange(1, _COL_DEBIT_AMOUNT, 2, _COL_DEBIT_AMOUNT));
      _grid.MergedRanges.Add(_grid.GetCellRange(0, _COL_CREDIT_TYPE_NUMBER, 0, _COL_CREDIT_AMOUNT));
      _grid.MergedRanges.Add(_grid.GetCellRange(1, _COL_CREDIT_TYPE_NUMBER, 1, _COL_CREDIT_TYPE_NAME));
      _grid.MergedRanges.Add(_grid.GetCellRange(1, _COL_CREDIT_ACCOUNT_NUMBER, 1, _COL_CREDIT_ACCOUNT_NAME));
      _grid.MergedRanges.Add(_grid.GetCellRange(1, _COL_CREDIT_AMOUNT, 2, _COL_CREDIT_AMOUNT));
      _grid.MergedRanges.Add(_grid.GetCellRange(0, _COL_ACCOUNTING_UNIT_NUMBER, 1, _COL_ACCOUNTING_UNIT_QUANTITY));
      _grid.MergedRanges.Add(_grid.GetCellRange(0, _COL_TERMS_START, 1, _COL_TERMS));
      _grid.MergedRanges.Add(_grid.GetCellRange(0, _COL_TEXT, 2, _COL_TEXT));

      // Only the type and accounting unit columns get a fixed editor here. The account number
      // columns get theirs in UpdateComboBoxAccount, which switches between the account combo and
      // the open item combo for each leaf.
      _grid.Cols[_COL_DEBIT_TYPE_NUMBER].Editor = _comboBoxAccountType;
      _grid.Cols[_COL_CREDIT_TYPE_NUMBER].Editor = _comboBoxAccountType;
      _grid.Cols[_COL_ACCOUNTING_UNIT_NUMBER].Editor = _comboBoxAccountingUnit;
    }

    /// <summary>
    /// Raised before the input of a cell is processed.
    /// </summary>
    public event EventHandler BeforeProcessCellInput;
    /// <summary>
    /// Indicates that the collecting booking status is complete or was changed to uncomplete.
    /// </summary>
    public event EventHandler CompleteChanged;
    /// <summary>
    /// Raised when enter key was pressed in the last row with completed booking.
    /// </summary>
    public event EventHandler CompleteEnterPressed;
    /// <summary>
    /// Demands to delete the given user deletable objects.
    /// </summary>
    public event EventHandler<TypedEventArgs<IUserDeletableObject[]>> DemandDelete;
    /// <summary>
    /// Demands to save the given objects.
    /// </summary>
    public event EventHandler<TypedEventArgs<IIdObject[]>> DemandSave;

    /// <summary>
    /// Indicates whether to manage booking rules by context menu using the F5 key.
    /// </summary>
    public bool AllowManageRules { get; set; }

    private Column CurrentColumn
    {
      get
      {
        // Column object at the grid's cursor. KeyDelete checks its AllowEditing flag.
        return _grid.Cols[_grid.Col];
      }
    }

    private string CurrentInput
    {
      get
      {
        // On an account number column of an open item leaf, non-empty text in the open item combo
        // takes precedence over the stored cell value, so a newly typed open item number is
        // processed. Everywhere else the cell value is used, and null becomes an empty string.
        if (_grid.Col == _COL_DEBIT_ACCOUNT_NUMBER || _grid.Col == _COL_CREDIT_ACCOUNT_NUMBER)
        {
          if (CurrentLeaf.AccountDegree == AccountDegree.OpenItem && !string.IsNullOrEmpty(_comboBoxOpenItem.Text))
          {
            return _comboBoxOpenItem.Text;
          }
        }

        return _grid.GetData(_grid.Row, _grid.Col)?.ToString() ?? string.Empty;
      }
    }

    private Leaf CurrentLeaf
    {
      get
      {
        // Null when the cursor is on a header, root or branch row, because only leaf rows are in
        // _leaves.
        return _leaves.Contains(CurrentRow) ? _leaves[CurrentRow] : null;
      }

      set
      {
        // The setter needs the leaf to already have a row. It moves to that row and then to its
        // leftmost editable visible column.
        CurrentRow = _leaves[value];
        StepFirst();
      }
    }

    private Row CurrentRow
    {
      get
      {
        return _grid.Rows[_grid.Row];
      }

      set
      {
        // Setting Row moves the grid cursor, which fires RowColChange unless the handler is
        // detached.
        _grid.Row = value.Index;
      }
    }

    public string DefaultOpenItemName { get; set; }

    public string DefaultOpenItemNumber { get; set; }

    [Browsable(false)]
    [DefaultValue(null)]
    public DateTime? DocumentDate
    {
      get
      {
        return _documentDate;
      }

      // Null is stored as default(DateTime), which is DateTime.MinValue, so the getter never
      // returns null.
      set
      {
        _documentDate = value ?? default(DateTime);
      }
    }

    /// <summary>
    /// When true, Set drops open item leaves from branches without an open item account, and F10
    /// toggles explicit open items per branch.
    /// </summary>
    public bool IgnoreOpenItems { get; set; }
    /// <summary>
    /// Indicates that all roots are complete. The must be at least one root.
    /// </summary>
    public bool IsComplete
    {
      get
      {
        // For example, one complete root plus one empty root gives true, while two empty roots
        // give false because Any fails. No roots at all also gives false.
        return !IsEmpty && _roots.Keys.All(r => r.IsComplete || r.IsEmpty) && _roots.Keys.Any(r => r.IsComplete);
      }
    }

    /// <summary>
    /// Indicates whether there is a pending completion.
    /// </summary>
    public bool IsCompletionPending
    {
      get
      {
        // True as soon as any root is fixed for completion only. KeyF4 refuses to delete leaves in
        // such a root.
        return _roots.Any(pair => pair.Key.IsFixedOnlyCompletion);
      }
    }

    public bool IsEmpty
    {
      get
      {
        return _roots.Count == 0;
      }
    }

    /// <summary>
    /// Indicates that all roots are sufficient. The must be at least one sufficient root.
    /// </summary>
    public bool IsSufficient
    {
      get
      {
        // On top of the summary, a root with sufficient zero branches in the default accounting
        // unit on both sides makes the whole grid insufficient. GetAccountingRows then throws.
        return !IsEmpty &&
          _roots.Keys.All(r => r.IsSufficient || r.IsEmpty) &&
          _roots.Keys.Any(r => r.IsSufficient) &&
          _roots.Keys.None(r => r.HasSufficientZeroBranchesInDefaultAccountingUnitOnBothSides);
      }
    }

    [Browsable(false)]
    [DefaultValue(null)]
    public IMandatoryClient MandatoryClient
    {
      get
      {
        return _mandatoryClient;
      }

      set
      {
        // Only a real change resets the grid. Clear then builds a fresh empty root if a default
        // accounting unit exists.
        if (_mandatoryClient != value)
        {
          _mandatoryClient = value;
          Clear();
        }
      }
    }

    public PercentHandling PercentHandling
    {
      get
      {
        return _handling;
      }

      set
      {
        _handling = value;
      }
    }

    private IAccount SelectedAccount
    {
      get
      {
        // Resolves the account in three steps. Open item leaves defer to SelectedOpenItem.
        // Otherwise a wrapper selected in the account combo wins. Failing that, the first possible
        // account whose number starts with the input is taken, so typing "12" picks whichever of
        // "120" or "121" GetPossibleAccounts yields first. Empty input gives null.
        if (CurrentLeaf.AccountDegree == AccountDegree.OpenItem)
        {
          return SelectedOpenItem;
        }

        if (_comboBoxAccount.Selected is Wrapper<IAccount> selected)
        {
          return selected.WrappedObject;
        }

        return !string.IsNullOrEmpty(CurrentInput)

          ? CurrentLeaf.GetPossibleAccounts(null).FirstOrDefault(a => a.Number.StartsWith(CurrentInput))
          : null;
      }

      set
      {
        // The text is cleared before selecting, so the combo shows the chosen entry rather than
        // leftover typing. SingleOrDefault throws if two wrappers hold the same account.
        _comboBoxAccount.Text = string.Empty;

        _comboBoxAccount.Selected = _comboBoxAccount.GetValues<Wrapper<IAccount>>().SingleOrDefault(w => w.WrappedObject == value);
      }
    }

    private IAccountType SelectedAccountType
    {
      get
      {
        return (_comboBoxAccountType.Selected as Wrapper<IAccountType>)?.WrappedObject;
      }
    }

    private IOpenItemAccount SelectedOpenItem
    {
      get
      {
        // The combo selection counts only while its number still equals the combo text. After the
        // user edits the text, the typed number is looked up among the leaf's possible open items
        // instead. Blank input gives null.
        if (!(_comboBoxOpenItem.Selected is Wrapper<IOpenItemAccount> selected) || selected.WrappedObject.Number != _comboBoxOpenItem.Text)
        {
          return string.IsNullOrWhiteSpace(CurrentInput)
            ? null
            : CurrentLeaf.GetPossibleAccounts(null).OfType<IOpenItemAccount>().ByNumber(CurrentInput);
        }

        return selected.WrappedObject;
      }

      set
      {
        // Same pattern as SelectedAccount: clear the text, then select the matching wrapper, or
        // null when none matches.
        _comboBoxOpenItem.Text = string.Empty;

        _comboBoxOpenItem.Selected = _comboBoxOpenItem.GetValues<Wrapper<IOpenItemAccount>>().SingleOrDefault(w => w.WrappedObject == value);
      }
    }

    [DefaultValue(true)]
    public bool ShowAccountingUnit
    {
      get
      {
        return _showAccountingUnit;
      }

      set
      {
        // Each Show* setter acts only on a real change. It recomputes all column visibility and
        // then raises PropertyChanged so a host can persist the choice.
        if (_showAccountingUnit != value)
        {
          _showAccountingUnit = value;
          UpdateVisibleColumns();

          OnPropertyChanged(() => ShowAccountingUnit);
        }
      }
    }

    [DefaultValue(true)]
    public bool ShowAccountName
    {
      get
      {
        return _showAccountName;
      }

      set
      {
        if (_showAccountName != value)
        {
          _showAccountName = value;
          UpdateVisibleColumns();

          OnPropertyChanged(() => ShowAccountName);
        }
      }
    }

    [DefaultValue(true)]
    public bool ShowAccountTypeName
    {
      get
      {
        return _showAccountTypeName;
      }

      set
      {
        if (_showAccountTypeName != value)
        {
          _showAccountTypeName = value;
          UpdateVisibleColumns();

          OnPropertyChanged(() => ShowAccountTypeName);
        }
      }
    }

    [DefaultValue(true)]
    public bool ShowTerms
    {
      get
      {
        return _showTermsOfPayment;
      }

      set
      {
        if (_showTermsOfPayment != value)
        {
          _showTermsOfPayment = value;
          UpdateVisibleColumns();

          OnPropertyChanged(() => ShowTerms);
        }
      }
    }

    [DefaultValue(true)]
    public bool ShowText
    {
      get
      {
        return _showText;
      }

      set
      {
        if (_showText != value)
        {
          _showText = value;
          UpdateVisibleColumns();

          OnPropertyChanged(() => ShowText);
        }
      }
    }

    public int WidthAccountingUnitFactor
    {
      get
      {
        // The Width* properties read and write the grid column width directly.
        // _grid_AfterResizeColumn raises the same PropertyChanged when the user drags a column.
        return _grid.Cols[_COL_ACCOUNTING_UNIT_FACTOR].Width;
      }

      set
      {
        _grid.Cols[_COL_ACCOUNTING_UNIT_FACTOR].Width = value;

        OnPropertyChanged(() => WidthAccountingUnitFactor);
      }
    }

    public int WidthAccountingUnitName
    {
      get
      {
        return _grid.Cols[_COL_ACCOUNTING_UNIT_NAME].Width;
      }

      set
      {
        _grid.Cols[_COL_ACCOUNTING_UNIT_NAME].Width = value;

        OnPropertyChanged(() => WidthAccountingUnitName);
      }
    }

    public int WidthAccountingUnitNumber
    {
      get
      {
        return _grid.Cols[_COL_ACCOUNTING_UNIT_NUMBER].Width;
      }

      set
      {
        _grid.Cols[_COL_ACCOUNTING_UNIT_NUMBER].Width = value;

        OnPropertyChanged(() => WidthAccountingUnitNumber);
      }
    }

    public int WidthAccountingUnitQuantity
    {
      get
      {
        return _grid.Cols[_COL_ACCOUNTING_UNIT_QUANTITY].Width;
      }

      set
      {
        _grid.Cols[_COL_ACCOUNTING_UNIT_QUANTITY].Width = value;

        OnPropertyChanged(() => WidthAccountingUnitQuantity);
      }
    }

    public int WidthCreditAccountName
    {
      get
      {
        return _grid.Cols[_COL_CREDIT_ACCOUNT_NAME].Width;
      }

      set
      {
        _grid.Cols[_COL_CREDIT_ACCOUNT_NAME].Width = value;

        OnPropertyChanged(() => WidthCreditAccountName);
      }
    }

    public int WidthCreditAccountNumber
    {
      get
      {
        return _grid.Cols[_COL_CREDIT_ACCOUNT_NUMBER].Width;
      }

      set
      {
        _grid.Cols[_COL_CREDIT_ACCOUNT_NUMBER].Width = value;

        OnPropertyChanged(() => WidthCreditAccountNumber);
      }
    }

    public int WidthCreditAccountTypeName
    {
      get
      {
        return _grid.Cols[_COL_CREDIT_TYPE_NAME].Width;
      }

      set
      {
        _grid.Cols[_COL_CREDIT_TYPE_NAME].Width = value;

        OnPropertyChanged(() => WidthCreditAccountTypeName);
      }
    }

    public int WidthCreditAccountTypeNumber
    {
      get
      {
        return _grid.Cols[_COL_CREDIT_TYPE_NUMBER].Width;
      }

      set
      {
        _grid.Cols[_COL_CREDIT_TYPE_NUMBER].Width = value;

        OnPropertyChanged(() => WidthCreditAccountTypeNumber);
      }
    }

    public int WidthCreditAmount
    {
      get
      {
        return _grid.Cols[_COL_CREDIT_AMOUNT].Width;
      }

      set
      {
        _grid.Cols[_COL_CREDIT_AMOUNT].Width = value;

        OnPropertyChanged(() => WidthCreditAmount);
      }
    }

    public int WidthDebitAccountName
    {
      get
      {
        return _grid.Cols[_COL_DEBIT_ACCOUNT_NAME].Width;
      }

      set
      {
        _grid.Cols[_COL_DEBIT_ACCOUNT_NAME].Width = value;

        OnPropertyChanged(() => WidthDebitAccountName);
      }
    }

    public int WidthDebitAccountNumber
    {
      get
      {
        return _grid.Cols[_COL_DEBIT_ACCOUNT_NUMBER].Width;
      }

      set
      {
        _grid.Cols[_COL_DEBIT_ACCOUNT_NUMBER].Width = value;

        OnPropertyChanged(() => WidthDebitAccountNumber);
      }
    }

    public int WidthDebitAccountTypeName
    {
      get
      {
        return _grid.Cols[_COL_DEBIT_TYPE_NAME].Width;
      }

      set
      {
        _grid.Cols[_COL_DEBIT_TYPE_NAME].Width = value;

        OnPropertyChanged(() => WidthDebitAccountTypeName);
      }
    }

    public int WidthDebitAccountTypeNumber
    {
      get
      {
        return _grid.Cols[_COL_DEBIT_TYPE_NUMBER].Width;
      }

      set
      {
        _grid.Cols[_COL_DEBIT_TYPE_NUMBER].Width = value;

        OnPropertyChanged(() => WidthDebitAccountTypeNumber);
      }
    }

    public int WidthDebitAmount
    {
      get
      {
        return _grid.Cols[_COL_DEBIT_AMOUNT].Width;
      }

      set
      {
        _grid.Cols[_COL_DEBIT_AMOUNT].Width = value;

        OnPropertyChanged(() => WidthDebitAmount);
      }
    }

    public void AddRange(IAccountingUnit[] accountingUnits)
    {
      // Only available units are kept, sorted by number, and each is added to the accounting unit
      // combo with its factor formatted "N". A second call appends again, and column visibility is
      // refreshed only by Clear, Set or a Show* setter.
      Condition.ArgumentIsNotNull(accountingUnits, nameof(accountingUnits));

      var values = accountingUnits.Available().OrderByNumber().ToList();
      _accountingUnits.AddRange(values);

      foreach (var accountingUnit in values)
      {
        var combinedWrapper = new Wrapper<IAccountingUnit>(accountingUnit);

        _comboBoxAccountingUnit.Add(combinedWrapper, accountingUnit.Number, accountingUnit.Name, accountingUnit.Factor.ToString("N"));
      }
    }

    public void Clear()
    {
      // Also drops the dynamic branch rules, which Set keeps.
      _dynamicBranchRuleSupporter.Clear();
      _leaves.Clear();
      _roots.Clear();
      _branches.Clear();

      // Setting Rows.Count to Rows.Fixed deletes every data row in one step and leaves only the
      // header rows.
      _grid.Rows.Count = _grid.Rows.Fixed;

      // Without a client or a default accounting unit the grid stays empty with headers only, and
      // the cursor is not moved.
      if (MandatoryClient != null && _accountingUnits.Default() != null)
      {
        var manipulator = CreateManipulator();
        // The list is empty because _roots was just cleared. It is still passed so the manipulator
        // and InsertIntoGrid know where to place the new root.
        var roots = _roots.Keys.ToList();

        ProcessResult(roots, manipulator.CreateEmptyRoot(roots, MandatoryClient, _accountingUnits.Default()));
        UpdateVisibleColumns();

        // Single requires the new empty root to produce exactly one leaf, and throws otherwise.
        CurrentLeaf = _leaves.Values1.Single();
      }
    }

    public IEnumerable<TRow> GetAccountingRows<TRow>() where TRow : AccountingRow, new()
    {
      // Callers must check IsSufficient first, because an insufficient grid throws
      // NotSupportedException instead of returning partial rows.
      if (!IsSufficient)
      {
        throw new NotSupportedException();
      }

      // Empty and insufficient roots are skipped, so an empty trailing root added for the next
      // booking is not translated.
      var roots = _roots.Keys.Where(r => r.IsSufficient).ToList();

      foreach (var root in roots)
      {
        foreach (var branch in root.GetBranches())
        {
          // The comparisons subtract row indices, so for leaves on rows 7 and 4 the result is 3
          // and the row-4 leaf comes first. The result follows the on-screen order, and the sort
          // changes the model's own lists.
          branch.Sort((leaf1, leaf2) => _leaves[leaf1].Index - _leaves[leaf2].Index);
        }

        root.Sort((branch1, branch2) => _branches[branch1].Index - _branches[branch2].Index);
      }

      roots.Sort((root1, root2) => _roots[root1].Index - _roots[root2].Index);

      return Translator.Translate<TRow>(roots);
    }

    /// <summary>
    /// Reads the rows and then resets the grid to a fresh empty booking through Clear.
    /// </summary>
    public IEnumerable<TRow> GetAndDeleteAccountingRows<TRow>() where TRow : AccountingRow, new()
    {
      var result = GetAccountingRows<TRow>();

      Clear();

      return result;
    }

    public void Set<TRow>(IEnumerable<TRow> accountingRows, bool onlyCompletion = false)
      where TRow : AccountingRow
    {
      var manipulator = CreateManipulator();

      // Unlike Clear, this keeps the dynamic branch rules and does not build an empty root up
      // front.
      _leaves.Clear();
      _roots.Clear();
      _branches.Clear();
      _grid.Rows.Count = _grid.Rows.Fixed;

      // Rows are translated into roots using the default accounting unit. With onlyCompletion the
      // roots are marked for completion only.
      var roots = Translator.Translate(_accountingUnits.Default(), accountingRows, onlyCompletion).ToList();

      var valid = BookingStructureManipulator.IsValid(roots);

      if (!valid)
      {
        // A plain warning is shown when keeping a valid part is impossible: completion mode, a
        // single root, or several roots with an invalid first one. In those cases valid stays
        // false and the grid is cleared below.
        if (onlyCompletion || roots.IsSingle() || roots.AreMultiple() && !BookingStructureManipulator.IsValid(roots.First()))
        {
          MessageBox.Show(Resources.MessageInValidRootAfterTranslationText, Resources.MessageQuestionInValidRootAfterTranslationCaption,
            MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        else
        {
          if (MessageBox.Show(Resources.QuestionInValidRootAfterTranslationText, Resources.MessageQuestionInValidRootAfterTranslationCaption,
            MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
          {
            // TakeWhile keeps roots up to the first invalid one. For example, valid, valid,
            // invalid, valid keeps only the first two.
            roots = roots.TakeWhile(BookingStructureManipulator.IsValid).ToList();
            valid = true;
          }
        }
      }

      if (valid)
      {
        // Rows are inserted root, then branch, then leaf, so each parent row exists before its
        // children are attached.
        Array.ForEach(roots.ToArray(), root =>
        {
          InsertIntoGrid(roots, root);

          Array.ForEach(root.GetBranches().ToArray(), branch =>
          {
            InsertIntoGrid(branch);

            // Copied per branch so that switching it off for one branch with an open item account
            // does not affect the next branch.
            var ignoreOpenItems = IgnoreOpenItems;

            Array.ForEach(branch.GetLeaves().ToList().ToArray(), leaf =>
            {
              if (ignoreOpenItems && branch.HasOpenItemAccount)
              {
                ignoreOpenItems = false;
              }

              if (leaf.AccountDegree != AccountDegree.OpenItem || !ignoreOpenItems)
              {
                InsertIntoGrid(leaf);
              }
              else
              {
                // Ignored open item leaves are removed from the model as well as kept out of the
                // grid, so they are not translated back later.
                branch.Remove(leaf);
              }
            });

            if (!branch.IsEmpty)
            {
              // Adds the siblings missing around the branch's double leaf. SingleOrDefault throws
              // if a branch holds two double leaves.
              ProcessResult(roots, BookingStructureManipulator.CompleteLeafWithMissingSiblings(branch.GetLeaves().SingleOrDefault(l => l.AccountDegree == AccountDegree.Double), ignoreOpenItems));
            }
          });
        });

        UpdateVisibleColumns();

        // The leaves are ordered by row index so the cursor starts on the topmost one.
        var leaves = roots.SelectMany(r => r.GetLeaves()).OrderBy(l => _leaves[l].Index).ToArray();

        if (leaves.Any())
        {
          CurrentLeaf = leaves.First();
        }

        // The final validation always uses PercentHandling.Clear, whatever the
        // PercentHandling property holds.
        ProcessResult(roots, manipulator.Validate(_roots.Keys.ToList(), null, PercentHandling.Clear));
      }
      else
      {
        Clear();
      }
    }

    public void Set(SimpleBalance[] balances)
    {
      // Merges balances into the subtotal map, and a later entry for the same account overwrites
      // an earlier one. Combos already filled keep their old subtotals until they are refilled.
      Condition.ArgumentsAreNotNull(balances, nameof(balances));

      lock (_subtotals)
      {
        Array.ForEach(balances, balance => _subtotals[balance.Account] = balance.Amount);
      }
    }

    private void _buttonCancel_Click(object sender, EventArgs e)
    {
      // Cancel just returns focus to the grid, which hides the panel through its Leave handler and
      // discards the text.
      _grid.Focus();
    }

    private void _buttonOk_Click(object sender, EventArgs e)
    {
      // The panel text is written into the text cell first, because ProcessCell reads CurrentInput
      // from the grid. KeyEnter then processes it like a typed value.
      _grid[_grid.Row, _COL_TEXT] = _textBox.Text;
      _grid.Focus();
      KeyEnter();
    }

    private void _grid_AfterEdit(object sender, RowColEventArgs e)
    {
      // Runs only for leaf rows. After the cell is processed, editable columns are recomputed
      // unless the edit removed the leaf, since its row would no longer be in _leaves.
      if (!e.Cancel && _grid.Row > _grid.Rows.Fixed && _grid.Rows[_grid.Row].IsNode && _grid.Rows[_grid.Row].Node.Level == _LEVEL_LEAF)
      {
        var leaf = _leaves[CurrentRow];

        ProcessCell(leaf);

        if (LeafWasNotRemoved(leaf))
        {
          UpdateEnabledColumns(leaf);
        }
      }
    }

    private void _grid_AfterResizeColumn(object sender, RowColEventArgs e)
    {
      // Maps a resized column to its Width* property so the host sees user resizes as property
      // changes.
      switch (e.Col)
      {
        case _COL_DEBIT_TYPE_NUMBER:
          OnPropertyChanged(() => WidthDebitAccountTypeNumber);

          break;
        case _COL_DEBIT_TYPE_NAME:
          OnPropertyChanged(() => WidthDebitAccountTypeName);

          break;
        case _COL_DEBIT_ACCOUNT_NUMBER:
          OnPropertyChanged(() => WidthDebitAccountNumber);

          break;
        case _COL_DEBIT_ACCOUNT_NAME:
          OnPropertyChanged(() => WidthDebitAccountName);

          break;
        case _COL_DEBIT_AMOUNT:
          OnPropertyChanged(() => WidthDebitAmount);

          break;
        case _COL_CREDIT_TYPE_NUMBER:
          OnPropertyChanged(() => WidthCreditAccountTypeNumber);

          break;
        case _COL_CREDIT_TYPE_NAME:
          OnPropertyChanged(() => WidthCreditAccountTypeName);

          break;
        case _COL_CREDIT_ACCOUNT_NUMBER:
          OnPropertyChanged(() => WidthCreditAccountNumber);

          break;
        case _COL_CREDIT_ACCOUNT_NAME:
          OnPropertyChanged(() => WidthCreditAccountName);

          break;
        case _COL_CREDIT_AMOUNT:
          OnPropertyChanged(() => WidthCreditAmount);

          break;
        case _COL_ACCOUNTING_UNIT_NUMBER:
          OnPropertyChanged(() => WidthAccountingUnitNumber);

          break;
        case _COL_ACCOUNTING_UNIT_NAME:
          OnPropertyChanged(() => WidthAccountingUnitName);

          break;
        case _COL_ACCOUNTING_UNIT_FACTOR:
          OnPropertyChanged(() => WidthAccountingUnitFactor);

          break;
        case _COL_ACCOUNTING_UNIT_QUANTITY:
          OnPropertyChanged(() => WidthAccountingUnitQuantity);

          break;
      }
    }

    private void _grid_EnterCell(object sender, EventArgs e)
    {
      // Entering a leaf cell recomputes which columns are editable. An editable combo column then
      // gets its list refilled with filtered entries.
      if (_grid.Row > _grid.Rows.Fixed && _grid.Rows[_grid.Row].IsNode && _grid.Rows[_grid.Row].Node.Level == _LEVEL_LEAF)
      {
        var leaf = _leaves[CurrentRow];

        UpdateEnabledColumns(leaf);

        if (_grid.Cols[_grid.Col].AllowEditing)
        {
          UpdateCombo(leaf, true);
        }
      }
    }

    private void _grid_KeyDown(object sender, KeyEventArgs e)
    {
      // Keys on header, root and branch rows are ignored. Ctrl+D duplicates the last sufficient
      // booking, Ctrl+S jumps to the other side, Ctrl+W continues on the other side, and Ctrl with
      // plus or minus shows or hides open items with a zero balance.
      if (_grid.Row < _grid.Rows.Fixed || !_grid.Rows[_grid.Row].IsNode || _grid.Rows[_grid.Row].Node.Level < _LEVEL_LEAF)
      {
        return;
      }

      switch (e.KeyCode)
      {
        case Keys.Escape:

          e.Handled = true;
          KeyEscape();
          break;
        case Keys.Return:

          e.Handled = true;
          // SuppressKeyPress keeps Enter from reaching KeyPress and the grid's own row navigation
          // after KeyEnter has moved the cursor.
          e.SuppressKeyPress = true;
          KeyEnter();
          break;
        case Keys.Tab:

          KeyTab();
          e.Handled = true;
          break;
        case Keys.Delete:

          KeyDelete();
          e.Handled = true;
          break;
        case Keys.D:

          if (e.Control)
          {
            ProcessRequestDuplicateLastSufficientRoot();
            e.Handled = true;
          }

          break;
        case Keys.S:

          if (e.Control)
          {
            ProcessRequestChangeAccountingSide();
            e.Handled = true;
          }

          break;
        case Keys.F2:

          // F2 counts as handled only when the multiline text panel was actually opened.
          e.Handled = KeyF2();
          break;
        case Keys.F4:

          e.Handled = true;
          KeyF4();
          break;
        case Keys.F5:

          e.Handled = true;
          KeyF5();
          break;
        case Keys.F6:

          TryProcessKeyF6();
          e.Handled = true;
          break;
        case Keys.F10:

          TryProcessKeyF10();
          e.Handled = true;
          break;
        case Keys.Add:

          if (e.Control && ChangeVisibleOpenItems(true))
          {
            e.Handled = true;
          }

          break;
        case Keys.Subtract:

          if (e.Control && ChangeVisibleOpenItems(false))
          {
            e.Handled = true;
          }

          break;
        case Keys.W:
          if (e.Control)
          {
            ProcessRequestContinueBookingOnOtherSide();
            e.Handled = true;
          }

          break;
      }
    }

    private bool ChangeVisibleOpenItems(bool showPersistedsOpenItemsWithBalanceZero)
    {
      // Returns false, leaving the key unhandled, unless the leaf is initialized and has an open
      // item account type. Otherwise the flag is stored on the leaf and the combo is rebuilt,
      // which applies the zero-balance filter and sorting.
      if (!IsLeafIsInitialized(CurrentLeaf) || !CurrentLeaf.AccountType.IsOpenItemType())
      {
        return false;
      }

      CurrentLeaf.ShowPersistedsOpenItemsWithBalanceZero = showPersistedsOpenItemsWithBalanceZero;

      UpdateComboBoxAccount(CurrentLeaf, false);

      return true;
    }

    private void _grid_KeyDownEdit(object sender, KeyEditEventArgs e)
    {
      // Handles the same keys while a cell editor is open, minus Delete and the Ctrl+D, Ctrl+S and
      // Ctrl+W shortcuts.
      switch (e.KeyCode)
      {
        case Keys.Escape:

          e.Handled = true;
          KeyEscape();
          break;
        case Keys.Return:

          e.Handled = true;
          KeyEnter();
          break;
        case Keys.Tab:

          KeyTab();
          e.Handled = true;
          break;
        case Keys.F2:

          e.Handled = KeyF2();
          break;
        case Keys.F4:

          e.Handled = true;
          KeyF4();
          break;
        case Keys.F5:

          e.Handled = true;
          KeyF5();
          break;
        case Keys.F6:

          e.Handled = true;
          TryProcessKeyF6();
          break;
        case Keys.F10:

          e.Handled = true;
          TryProcessKeyF10();
          break;
        case Keys.Add:

          if (e.Control && ChangeVisibleOpenItems(true))
          {
            e.Handled = true;
          }

          break;
        case Keys.Subtract:

          if (e.Control && ChangeVisibleOpenItems(false))
          {
            e.Handled = true;
          }

          break;
      }
    }

    private void _grid_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Swallows the carriage return character so Enter has no effect beyond what KeyEnter does.
      if (e.KeyChar == '\r')
      {
        e.Handled = true;
      }
    }

    private void _grid_RowColChange(object sender, EventArgs e)
    {
      // Refreshes the shared context each time the cursor moves, unless ProcessResult or
      // ResetProcessing has detached this handler.
      UpdateContext();
    }

    private void _panelMultilineText_Leave(object sender, EventArgs e)
    {
      // Hides the multiline text panel whenever focus leaves it, whether through Ok, Cancel or a
      // click elsewhere.
      _panelMultilineText.Visible = false;
    }

    private static bool IsLeafIsInitialized(Leaf leaf)
    {
      // A leaf counts as initialized once it belongs to a branch and has an account type.
      return leaf?.Branch != null && leaf.AccountType != null;
    }

    /// <summary>
    /// Wild card in combobox is denied by default. Excluding condition and special cases may be added.
    /// </summary>
    private bool AllowShowAllAccount()
    {
      // The full account list is denied for uninitialized leaves, for open item types whose branch
      // already has an account, and for managed account types that are not open item types.
      if (!IsLeafIsInitialized(CurrentLeaf))
      {
        return false;
      }

      if (CurrentLeaf.AccountType.IsOpenItemType() && CurrentLeaf.Branch.Account != null)
      {
        return false;
      }

      if (CurrentLeaf.AccountType.IsManaged && CurrentLeaf.AccountType.IsNotOpenItemType())
      {
        return false;
      }

      return true;
    }

    private ChangeAmountOnQuantityDialogResult AskByDialogChangeAmountOrFactorOnQuantityChange(Leaf leaf, decimal quantity, decimal amount)
    {
      // Every AskByDialog wrapper ends the grid's update batch before its modal dialog and
      // restarts it afterwards. They can be called while ProcessCell holds the grid in
      // BeginUpdate, and this keeps the grid painted behind the dialog.
      _grid.EndUpdate();

      var result = BookingStructureManipulator.AskByDialogChangeAmountOrFactorOnQuantityChange(leaf, quantity, amount);

      _grid.BeginUpdate();

      return result;
    }

    private bool AskByDialogClearOpenItem(IOpenItemAccount openItem)
    {
      _grid.EndUpdate();

      var result = BookingStructureManipulator.AskByDialogClearOpenItem(openItem);

      _grid.BeginUpdate();

      return result;
    }

    private bool AskByDialogCreateOpenItem(IMainAccount parent, string openItemNumber)
    {
      _grid.EndUpdate();

      var result = BookingStructureManipulator.AskByDialogCreateOpenItem(parent, openItemNumber);

      _grid.BeginUpdate();

      return result;
    }

    private bool AskByDialogDevideAmount()
    {
      _grid.EndUpdate();

      var result = BookingStructureManipulator.AskByDialogDevideAmount();

      _grid.BeginUpdate();

      return result;
    }

    private bool AskByDialogSwitchToMultiple()
    {
      _grid.EndUpdate();

      var result = BookingStructureManipulator.AskByDialogSwitchToMultiple();

      _grid.BeginUpdate();

      return result;
    }

    private bool AskByDialogUseClearPercentHandling(IMainAccount source, IMainAccount split, PercentCalculation calculation)
    {
      _grid.EndUpdate();

      var result = BookingStructureManipulator.AskByDialogUseClearPercentHandling(FindForm(), source, split, calculation);

      _grid.BeginUpdate();

      return result;
    }

    private bool CanContinueBookingOnEmptyLastRoot()
    {
      // Continuing needs more than one root and an empty first leaf in the last root. The cursor
      // must also be on that leaf or inside a sufficient root.
      return !_roots.IsSingle() &&
        _roots.Keys.Last().GetLeaves().First().IsEmpty &&
          (CurrentLeaf == _roots.Keys.Last().GetLeaves().First() || CurrentLeaf.Root.IsSufficient);
    }

    /// <summary>
    /// Removes the last root and pushes changes to the GUI.
    /// </summary>
    private BookingStructureManipulationResult CleanUpLastEmptyRoot()
    {
      // Assumes the last root holds exactly one branch with one leaf, and Single throws otherwise.
      // Both are detached and recorded as removed, while the root itself stays to receive the
      // duplicated branches.
      var result = new BookingStructureManipulationResult();

      var last = _roots.Keys.Last();

      var branch = last.GetBranches().Single();
      branch.Root = null;
      result.AddRemoved(branch);

      var leaf = branch.GetLeaves().Single();
      leaf.Branch = null;
      result.AddRemoved(leaf);

      branch.RemoveLeafs();
      last.RemoveBranches();

      return result;
    }

    private void ClearCredit(Row row)
    {
      _grid[row.Index, _COL_CREDIT_TYPE_NUMBER] = string.Empty;
      _grid[row.Index, _COL_CREDIT_TYPE_NAME] = string.Empty;
      _grid[row.Index, _COL_CREDIT_ACCOUNT_NUMBER] = string.Empty;
      _grid[row.Index, _COL_CREDIT_ACCOUNT_NAME] = string.Empty;
      _grid[row.Index, _COL_CREDIT_AMOUNT] = string.Empty;
    }

    private void ClearDebit(Row row)
    {
      _grid[row.Index, _COL_DEBIT_TYPE_NUMBER] = string.Empty;
      _grid[row.Index, _COL_DEBIT_TYPE_NAME] = string.Empty;
      _grid[row.Index, _COL_DEBIT_ACCOUNT_NUMBER] = string.Empty;
      _grid[row.Index, _COL_DEBIT_ACCOUNT_NAME] = string.Empty;
      _grid[row.Index, _COL_DEBIT_AMOUNT] = string.Empty;
    }

    private BookingStructureManipulator CreateManipulator()
    {
      // A new manipulator is built for every operation and captures the current client, default
      // unit, percent handling, open item setting and dynamic rules. Changing these properties
      // affects only later operations.
      return new BookingStructureManipulator(MandatoryClient,
        _accountingUnits.Default(),
        _handling,
        IgnoreOpenItems,
        _dynamicBranchRuleSupporter.DynamicBranchRules,
        AskByDialogUseClearPercentHandling,
        AskByDialogCreateOpenItem,
        AskByDialogChangeAmountOrFactorOnQuantityChange,
        AskByDialogDevideAmount,
        AskByDialogClearOpenItem,
        AskByDialogSwitchToMultiple);
    }

    private bool CurrentRowAllowEditing(Leaf leaf)
    {
      // With one root every row is editable. With several roots a fixed leaf is locked, and a leaf
      // of an empty root is editable only once every other root is sufficient, so a new booking
      // cannot start before the earlier ones balance.
      if (_roots.IsSingle())
      {
        return true;
      }

      if (leaf.IsFixed)
      {
        return false;
      }

      if (leaf.Root.IsEmpty)
      {
        return _roots.Select(r => r.Key).Except(new[] { leaf.Root }).All(r => r.IsSufficient);
      }

      return true;
    }

    private BookingStructureManipulationResult DuplicateBranch(Branch template, AccountingSide accountingSide, Root root)
    {
      // Clones the template into the target root on the given side and sets each cloned leaf to
      // that side. A split template is cloned as well, and source and split are linked both ways.
      // Both clones are reported as created so ProcessResult gives them rows, with the split
      // placed after its source.
      var result = new BookingStructureManipulationResult();

      var branchClone = template.Clone();
      branchClone.Root = root;
      branchClone.Root.Add(branchClone);
      branchClone.Side = accountingSide;
      result.AddCreated(branchClone);

      foreach (var leaf in branchClone.GetLeaves())
      {
        leaf.Side = accountingSide;
      }

      if (template.Split != null)
      {
        var splitClone = template.Split.Clone();
        splitClone.Root = root;
        splitClone.Root.Add(splitClone);
        splitClone.Side = accountingSide;

        branchClone.Split = splitClone;
        splitClone.Source = branchClone;
        result.AddCreated(splitClone);
      }

      return result;
    }

    private static string GetFormattedFactor(Leaf leaf)
    {
      // No unit gives an empty string and the default unit gives "=". Otherwise the factor is
      // shown with four decimals, or left empty when it is -1, followed by both abbreviations when
      // present. For example, factor 2.5 with root "kg" and leaf "t" gives "2.5000 kg/t" in a
      // culture using "." as decimal separator.
      if (leaf.AccountingUnit == null)
      {
        return string.Empty;
      }

      if (leaf.AccountingUnit.IsDefault)
      {
        return "=";
      }

      var result = leaf.Factor != decimal.MinusOne ? leaf.Factor.ToString("N4") : string.Empty;

      if (!string.IsNullOrWhiteSpace(leaf.Root.AccountingUnit.Abbreviation) && !string.IsNullOrWhiteSpace(leaf.AccountingUnit.Abbreviation))
      {
        result += " " + leaf.Root.AccountingUnit.Abbreviation + "/" + leaf.AccountingUnit.Abbreviation;
      }

      return result;
    }

    private IAccountingUnit GetSelectedAccountingUnit()
    {
      return (_comboBoxAccountingUnit.Selected as Wrapper<IAccountingUnit>)?.WrappedObject;
    }

    private decimal GetSubtotal(IAccount account)
    {
      // Accounts without a supplied balance count as zero. The lock matches the one in
      // Set(SimpleBalance[]).
      lock (_subtotals)
      {
        if (_subtotals.ContainsKey(account))
        {
          return _subtotals[account];
        }
      }

      return decimal.Zero;
    }

    /// <summary>
    /// Impossible if there exists only the default root.
    /// </summary>
    private IEnumerable<Branch> GetNotSplitBranchesAsTemplatesToContinueBooking()
    {
      // Uses the last sufficient root, and Last throws when no root is sufficient. The side comes
      // from that root's last branch, or from its source when the last branch is a split, and only
      // non-split branches of that side are returned.
      var root = _roots.Last(r => r.Key.IsSufficient).Key;
      var lastTemplate = GetLastNotSplitBranchToContinueBooking(root);

      return root.GetBranches().Where(b => b.Side == lastTemplate.Side && b.Source == null);
    }

    private Branch GetLastNotSplitBranchToContinueBooking(Root root)
    {
      // A split branch is replaced by its source, so a template is never itself a split.
      var branchClone = root.GetBranches().Last();

      return branchClone.Source ?? branchClone;
    }

    private void InsertIntoGrid(Leaf leaf)
    {
      Row row;

      // A leaf that is alone in its branch, and any double leaf, becomes the first child of the
      // branch row.
      if (leaf.Branch.GetLeaves().All(l => l == leaf))
      {
        row = _branches[leaf.Branch].Node.AddNode(NodeTypeEnum.FirstChild, null).Row;
      }
      else if (leaf.AccountDegree == AccountDegree.Double)
      {
        row = _branches[leaf.Branch].Node.AddNode(NodeTypeEnum.FirstChild, null).Row;
      }
      else
      {
        var compareType = ComparisonForAccountTypeSorting ?? DefaultComparisionForAccountTypeSorting;

        // Other leaves go before the first sibling that already has a row, is not a double leaf
        // and whose type sorts after this one, or at the end of the branch. For example, with
        // siblings typed "20" and "40", a new "30" goes before "40".
        var leaves = leaf.Branch.GetLeaves().Where(l => l != leaf && l.AccountDegree != AccountDegree.Double && _leaves.Contains(l) && compareType(l.AccountType, leaf.AccountType) > 0).ToList();

        leaves.Sort((l1, l2) => compareType(l1.AccountType, l2.AccountType));

        var sibling = leaves.FirstOrDefault();

        row = sibling != null ? _leaves[sibling].Node.AddNode(NodeTypeEnum.PreviousSibling, null).Row : _branches[leaf.Branch].Node.AddNode(NodeTypeEnum.LastChild, null).Row;
      }

      row.Visible = true;

      // The row must be registered before Update, which looks it up through _leaves.
      _leaves.Add(leaf, row);

      Update(leaf);
    }

    private void InsertIntoGrid(IEnumerable<Root> roots, Root root)
    {
      // The new row goes before the row of the next root in the list that already has one, or at
      // the end. This keeps the grid order equal to the list order, for example when
      // ResetProcessing reinserts the roots.
      var rootsAfter = roots.SkipWhile(r => !ReferenceEquals(r, root)).Skip(1).Where(_roots.ContainsKey).ToList();

      var row = rootsAfter.Any() ? _grid.Rows.Insert(_roots[rootsAfter.First()].Index) : _grid.Rows.Add();

      row.IsNode = true;

      // Toggling Expanded off and then on leaves the node expanded whatever its state was. Root
      // rows are then hidden, so only leaf rows show.
      row.Node.Expanded = false;
      row.Node.Expanded = true;
      row.Visible = false;

      _roots.Add(root, row);
    }

    private void InsertIntoGrid(Branch branch)
    {
      Row row;

      // A split branch is placed directly after its source branch.
      if (branch.Source != null)
      {
        row = _branches[branch.Source].Node.AddNode(NodeTypeEnum.NextSibling, null).Row;
      }
      else if (branch.Side.HasValue)
      {
        // A branch with a side goes after the last already placed non-split branch of that side
        // that has a typed leaf. Without such a branch it goes to the end of the root.
        var branchSibling = branch.Root.GetBranches().Where(b => b.Side == branch.Side && _branches.ContainsKey(b) && b.Split == null && b.GetLeaves().Any(l => l.AccountType != null)).OrderBy(b => _branches[b].Index).LastOrDefault();

        row = branchSibling != null ? _branches[branchSibling].Node.AddNode(NodeTypeEnum.NextSibling, null).Row : _roots[branch.Root].Node.AddNode(NodeTypeEnum.LastChild, null).Row;
      }
      else
      {
        row = _roots[branch.Root].Node.AddNode(NodeTypeEnum.LastChild, null).Row;
      }

      row.Visible = false;

      _branches.Add(branch, row);
    }

    private void KeyDelete()
    {
      // Acts only in editable columns. The type column loses its account type. An account column
      // on a divided leaf goes through EditAccount with empty input and no balances, and any other
      // leaf simply drops its account and both combo selections.
      if (CurrentColumn.AllowEditing)
      {
        var roots = _roots.Keys.ToList();

        switch (_grid.Col)
        {
          case _COL_DEBIT_TYPE_NUMBER:
          case _COL_CREDIT_TYPE_NUMBER:

            CurrentLeaf.AccountType = null;

            Update(CurrentLeaf);

            break;
          case _COL_DEBIT_ACCOUNT_NUMBER:
          case _COL_CREDIT_ACCOUNT_NUMBER:

            if (CurrentLeaf.Divided)
            {
              var manipulator = CreateManipulator();

              ProcessResult(roots, manipulator.EditAccount(roots, CurrentLeaf, CurrentLeaf.Side.GetValueOrDefault(), null, string.Empty,
                string.Empty, _documentDate, new Dictionary<IAccount, decimal>()));

              UpdateComboBoxAccount(CurrentLeaf, true);
            }
            else
            {
              CurrentLeaf.Account = null;
              SelectedAccount = null;
              SelectedOpenItem = null;

              Update(CurrentLeaf);
            }

            break;
        }

        // The structure must still be valid after the deletion, or Condition.IsTrue fails.
        Condition.IsTrue(BookingStructureManipulator.IsValid(roots));

        OnCompleteChanged();
      }
    }

    private void KeyEnter()
    {
      // AfterEdit is detached for the duration, so the FinishEditing inside ProcessCell does not
      // process the same cell a second time.
      _grid.AfterEdit -= _grid_AfterEdit;

      // Starts as true for read-only rows or columns, so Enter just moves on. Editable cells move
      // on only when processing succeeded.
      var result = !CurrentRow.AllowEditing || !_grid.Cols[_grid.Col].AllowEditing;
      var leaf = _leaves[CurrentRow];

      if (!result)
      {
        result = ProcessCell(leaf);
      }

      // Processing can rebuild rows, so the cursor returns to the edited leaf's row if the leaf
      // still exists.
      if (CurrentLeaf != leaf && _leaves.Contains(leaf))
      {
        CurrentRow = _leaves[leaf];
      }

      if (CurrentLeaf != null)
      {
        UpdateEnabledColumns(CurrentLeaf);
      }

      // After success, a hidden row moves to the next row. Otherwise the cursor moves to the next
      // column. At the end of a row, a complete booking raises CompleteEnterPressed, and an
      // incomplete one moves on to the next unfinished leaf.
      if (result)
      {
        if (!_grid.Rows[_grid.Row].Visible)
        {
          StepRowForward();
        }
        else if (!StepForward())
        {
          if (IsComplete)
          {
            OnCompleteEnterPressed();
          }
          else
          {
            StepRowForward();
          }
        }
      }

      _grid.AfterEdit += _grid_AfterEdit;
    }

    private void KeyEscape()
    {
      // The first Escape cancels an open editor. With no editor open, Escape asks whether to
      // discard the whole booking, with No as the default.
      if (_grid.Editor != null)
      {
        _grid.FinishEditing(true);
      }
      else
      {
        if (MessageBox.Show(Resources.CancelText, Resources.CancelCaption,
          MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
        {
          Clear();
        }
      }
    }

    private bool KeyF2()
    {
      // Opens only on the text cell of a leaf row whose text may be edited. The panel appears
      // below the cell, is at least 240 pixels wide and is prefilled with the leaf's text.
      if (_grid.Rows[_grid.Row].IsNode && _grid.Rows[_grid.Row].Node.Level == _LEVEL_LEAF && _grid.Col == _COL_TEXT)
      {
        var leaf = CurrentLeaf;

        if (BookingStructureManipulator.CanEditText(leaf))
        {
          var rect = _grid.GetCellRect(_grid.Row, _grid.Col);
          
          _panelMultilineText.Location = new Point(rect.Left, rect.Bottom);
          _panelMultilineText.Width = Math.Max(240, _grid.Cols[_grid.Col].Width);
          _panelMultilineText.Visible = true;

          _textBox.Text = leaf.Text;
          _textBox.Focus();

          return true;
        }
      }

      return false;
    }

    private void KeyF4()
    {
      // Leaves of a root fixed for completion only cannot be deleted.
      if (CurrentLeaf.Root.IsFixedOnlyCompletion)
      {
        return;
      }

      _grid.BeginUpdate();

      var manipulator = CreateManipulator();
      var roots = _roots.Keys.ToList();

      ProcessResult(roots, manipulator.Delete(roots, CurrentLeaf));

      // After the deletion, the cursor moves to the topmost incomplete leaf if one exists.
      var leaf = _leaves.Values1.Where(l => !l.IsComplete).OrderBy(l => _leaves[l].Index).FirstOrDefault();

      if (leaf != null)
      {
        CurrentLeaf = leaf;
      }

      _grid.EndUpdate();

      UpdateEnabledColumns(CurrentLeaf);

      OnCompleteChanged();
    }

    private void KeyF5()
    {
      // F5 works only when AllowManageRules is set and the leaf allows the full account list. The
      // combo is filled unfiltered, and on an account column the editor is started, or the open
      // list is closed, before it is opened again.
      if (!AllowManageRules)
      {
        return;
      }

      if (CurrentLeaf != null && AllowShowAllAccount())
      {
        UpdateCombo(CurrentLeaf, false);

        switch (_grid.Col)
        {
          case _COL_DEBIT_ACCOUNT_NUMBER:
          case _COL_CREDIT_ACCOUNT_NUMBER:

            if (_grid.Editor != _comboBoxAccount)
            {
              _grid.StartEditing();
            }
            else
            {
              _comboBoxAccount.CloseCombo();
            }

            _comboBoxAccount.OpenCombo();
            break;
        }
      }
    }

    private void KeyTab()
    {
      // Tries the next column, then the next unfinished leaf. If both fail, editing ends and focus
      // moves to the next control in tab order.
      if (!StepForward() && !StepRowForward())
      {
        _grid.FinishEditing();

        FindForm()?.SelectNextControl(this, true, true, true, true);
      }
    }

    private bool LeafWasNotRemoved(Leaf leaf)
    {
      return _leaves.Contains(leaf);
    }

    private void MoveInGrid(Leaf leaf)
    {
      // The leaf's node is removed and re-added as the first child of its current branch, which
      // may be a different branch. The map entry then points to the new row.
      _leaves[leaf].Node.RemoveNode();

      _leaves[leaf] = _branches[leaf.Branch].Node.AddNode(NodeTypeEnum.FirstChild, null).Row;

      // The leaf moves down past double leaves and past siblings whose type number compares lower,
      // so among typed siblings it lands in ascending number order.
      for (var node = _leaves[leaf].Node.GetNode(NodeTypeEnum.NextSibling); node != null && (_leaves[node.Row].AccountDegree == AccountDegree.Double || _leaves[node.Row].AccountType.Number.CompareTo(leaf.AccountType.Number) < 0); node = _leaves[leaf].Node.GetNode(NodeTypeEnum.NextSibling))
      {
        _leaves[leaf].Node.Move(NodeMoveEnum.Down);
      }

      _leaves[leaf].Visible = true;

      Update(leaf);
    }

    private void MoveInGrid(Branch branch)
    {
      // Reattaches the branch node under its root and forces it expanded. Its leaf rows are made
      // visible and then refreshed.
      _branches[branch].Node.Move(NodeMoveEnum.ChildOf, _roots[branch.Root].Node);

      _branches[branch].Node.Expanded = false;
      _branches[branch].Node.Expanded = true;

      foreach (var node in _branches[branch].Node.Nodes)
      {
        node.Row.Visible = true;
      }

      Update(branch);
    }

    private void OnBeforeProessCellInput()
    {
      BeforeProcessCellInput?.Invoke(this, EventArgs.Empty);
    }

    private void OnCompleteChanged()
    {
      CompleteChanged?.Invoke(this, EventArgs.Empty);
    }

    private void OnCompleteEnterPressed()
    {
      CompleteEnterPressed?.Invoke(this, EventArgs.Empty);
    }

    private void OnDemandDelete(TypedEventArgs<IUserDeletableObject[]> e)
    {
      DemandDelete?.Invoke(this, e);
    }

    private void OnDemandSave(TypedEventArgs<IIdObject[]> e)
    {
      // Rules are registered with the rule supporter before the host handles the save request.
      _dynamicBranchRuleSupporter.Process(e.Argument.OfType<Rule>());

      DemandSave?.Invoke(this, e);
    }

    private void Process(BookingStructureManipulationResult result, List<Root> roots, List<Root> stateBefore)
    {
      // Success applies the result to the grid. A result discarded by the user, or one that failed
      // post-validation after a message, is rolled back to the state before the edit. Any other
      // failure leaves the grid as it is.
      if (result.Success)
      {
        ProcessResult(roots, result);
      }
      else
      {
        if (result.DiscardResultByUser)
        {
          ResetProcessing(result, roots, stateBefore);
        }
        else if (result.PostValidationFailed)
        {
          MessageBox.Show(Resources.MessageCannotProcessText, Resources.Caption); ResetProcessing(result, roots, stateBefore);
        }
      }
    }

    private bool ProcessCell(Leaf leaf)
    {
      // Raises BeforeProcessCellInput, then finishes the editor so the typed value is in the cell
      // before CurrentInput reads it. The roots are cloned first so a failed edit can be rolled
      // back.
      OnBeforeProessCellInput();

      _grid.BeginUpdate();
      _grid.FinishEditing();

      var manipulator = CreateManipulator();
      var result = new BookingStructureManipulationResult();
      var roots = _roots.Keys.ToList();
      var rootsClone = roots.Select(r => r.Clone()).ToList();

      switch (_grid.Col)
      {
        case _COL_DEBIT_TYPE_NUMBER:
        case _COL_CREDIT_TYPE_NUMBER:

          var accountingSide = _grid.Col == _COL_DEBIT_TYPE_NUMBER ? AccountingSide.Debit : AccountingSide.Credit;

          result += manipulator.EditAccountType(roots, leaf, accountingSide, SelectedAccountType, CurrentInput);

          break;
        case _COL_DEBIT_ACCOUNT_NUMBER:
        case _COL_CREDIT_ACCOUNT_NUMBER:

          accountingSide = _grid.Col == _COL_DEBIT_ACCOUNT_NUMBER ? AccountingSide.Debit : AccountingSide.Credit;

          result += manipulator.EditAccount(roots, leaf, accountingSide,
            SelectedAccount, CurrentInput, DefaultOpenItemName, _documentDate, _subtotals);

          break;
        case _COL_DEBIT_ACCOUNT_NAME:
        case _COL_CREDIT_ACCOUNT_NAME:

          result += manipulator.EditAccountName(leaf, CurrentInput);

          break;
        case _COL_DEBIT_AMOUNT:
        case _COL_CREDIT_AMOUNT:

          result += manipulator.EditAmount(roots, leaf, CurrentInput);

          break;
        case _COL_ACCOUNTING_UNIT_NUMBER:

          result += manipulator.EditAccountingUnit(roots, leaf, GetSelectedAccountingUnit());

          break;
        case _COL_ACCOUNTING_UNIT_FACTOR:

          result += manipulator.EditAccountingUnitFactor(roots, leaf, CurrentInput);

          break;
        case _COL_ACCOUNTING_UNIT_QUANTITY:

          result += manipulator.EditAccountingUnitQuantity(roots, leaf, CurrentInput);

          break;
        case _COL_TERMS_START:

          result += manipulator.EditTermsStart(leaf, CurrentInput);

          break;
        case _COL_TERMS:

          result += manipulator.EditTerms(leaf, CurrentInput);

          break;
        case _COL_TEXT:

          // The text passes through LeftMax(200) before it reaches the manipulator.
          result += manipulator.EditText(leaf, CurrentInput.LeftMax(200));

          break;
      }

      // The edited leaf is always refreshed, unless the edit removed it and it has no row left to
      // update.
      if (!result.GetLeavesToRemove().Contains(leaf))
      {
        result.AddUpdated(leaf);
      }

      Process(result, roots, rootsClone);

      _grid.EndUpdate();
      OnCompleteChanged();

      return result.Success;
    }

    private void ProcessEnableExplicitOpenItem()
    {
      // Turns off open item ignoring for the current branch and makes the leaf's account number
      // and name the defaults for new open items. Missing siblings are then completed, which can
      // add the open item leaf.
      _grid.AfterEdit -= _grid_AfterEdit;
      OnBeforeProessCellInput();

      _grid.BeginUpdate();
      _grid.FinishEditing();

      var roots = _roots.Keys.ToList();
      var rootsClone = roots.Select(r => r.Clone()).ToList();

      CurrentLeaf.Branch.IgnoreOpenItems = false;

      DefaultOpenItemName = CurrentLeaf.Account.Name;
      DefaultOpenItemNumber = CurrentLeaf.Account.Number;

      var result = BookingStructureManipulator.CompleteLeafWithMissingSiblings(CurrentLeaf, CurrentLeaf.Branch.IgnoreOpenItems);

      Process(result, roots, rootsClone);

      _grid.EndUpdate();
      _grid.AfterEdit += _grid_AfterEdit;
    }

    private void ResetProcessing(BookingStructureManipulationResult fail, IEnumerable<Root> stateIntermediate, List<Root> stateBefore)
    {
      // Both handlers are detached so cursor moves during the rebuild do not refill combos or the
      // context.
      _grid.EnterCell -= _grid_EnterCell;
      _grid.RowColChange -= _grid_RowColChange;

      foreach (var root in stateIntermediate)
      {
        foreach (var branch in root.GetBranches())
        {
          // Every row of the intermediate state is removed, except rows the failed result was
          // about to create, which never received one. The structures are then emptied.
          foreach (var leaf in branch.GetLeaves().Where(leaf => !fail.GetLeavesToCreate().Contains(leaf)))
          {
            RemoveFromGrid(leaf);
          }

          branch.RemoveLeafs();

          if (!fail.GetBranchesToCreate().Contains(branch))
          {
            RemoveFromGrid(branch);
          }
        }

        root.RemoveBranches();

        if (!fail.GetRootsToCreate().Contains(root))
        {
          RemoveFromGrid(root);
        }
      }

      // The clones are reinserted as roots, then branches, then leaves, so each parent row exists
      // first. Afterwards the maps hold the cloned objects instead of the edited ones.
      foreach (var root in stateBefore)
      {
        InsertIntoGrid(stateBefore, root);
      }

      foreach (var branch in stateBefore.SelectMany(r => r.GetBranches()))
      {
        InsertIntoGrid(branch);
      }

      foreach (var leaf in stateBefore.SelectMany(r => r.GetBranches().SelectMany(b => b.GetLeaves())))
      {
        InsertIntoGrid(leaf);
      }

      _grid.RowColChange += _grid_RowColChange;
      _grid.EnterCell += _grid_EnterCell;
    }

    private void ProcessRemoveExplicitOpenItemLeave()
    {
      _grid.BeginUpdate();

      var roots = _roots.Keys.ToList();
      // Deletes every open item leaf of the current branch and then puts the cursor back on the
      // branch's double leaf.
      var leaf = CurrentLeaf.Branch.GetLeaves().First(l => l.AccountDegree == AccountDegree.Double);
      var manipulator = CreateManipulator();
      var result = new BookingStructureManipulationResult();

      result = CurrentLeaf.Branch.GetLeaves().Where(l => l.AccountDegree == AccountDegree.OpenItem).Aggregate(result, (current, el) => current + manipulator.Delete(el));

      ProcessResult(roots, result);

      Condition.IsTrue(BookingStructureManipulator.IsValid(roots));

      CurrentLeaf = leaf;
      UpdateEnabledColumns(leaf);

      _grid.EndUpdate();

      OnCompleteChanged();
    }

    private void ProcessRequestChangeAccountingSide()
    {
      // A leaf without a side cannot switch sides, so a message is shown instead.
      var accountingSide = CurrentLeaf?.Side;

      if (!accountingSide.HasValue)
      {
        MessageBox.Show(Resources.MessageCanNotChangeAccountingSide, Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

        return;
      }

      var newSide = accountingSide.GetValueOrDefault().Switch();

      // The target is the first incomplete leaf on the other side of the same root. If every leaf
      // there is complete, the first leaf of that side is taken, and otherwise the first leaf that
      // has no side.
      var newLeaf = CurrentLeaf.Root.GetLeaves().FirstOrDefault(l => l.Side == newSide && !l.IsComplete);

      if (newLeaf == null)
      {
        if (CurrentLeaf.Root.GetLeaves().Where(l => l.Side == newSide).All(l => l.IsComplete))
        {
          newLeaf = CurrentLeaf.Root.GetLeaves().FirstOrDefault(l => l.Side == newSide);
        }
      }

      if (newLeaf == null)
      {
        newLeaf = CurrentLeaf.Root.GetLeaves().FirstOrDefault(l => l.Side == null);
      }

      if (newLeaf != null)
      {
        CurrentRow = _leaves[newLeaf];
        CurrentLeaf = newLeaf;
      }
    }

    private static Leaf AddEmptyBranchAndLeaf(Root root, AccountingSide accountingSide, BookingStructureManipulationResult manipulationResult)
    {
      // Creates a branch holding one double leaf on the given side. Only the branch is recorded as
      // created.
      var branch = new Branch(root) { Side = accountingSide };
      root.Add(branch);
      var leaf = new Leaf(branch) { Side = accountingSide, AccountDegree = AccountDegree.Double };
      manipulationResult.AddCreated(branch);

      return leaf;
    }

    private void ProcessRequestDuplicateLastSufficientRoot()
    {
      // Ctrl+D. The empty last root is stripped. The contra branches of the last sufficient
      // booking are cloned on their own side and the templates on theirs, a new empty root is
      // appended, and the cursor lands on the first cloned contra leaf.
      if (NotPossibleContinueBookingOnEmptyLastRoot())
      {
        return;
      }

      var roots = _roots.Keys.ToList();
      var rootsClone = roots.Select(r => r.Clone()).ToList();
      var result = new BookingStructureManipulationResult();

      try
      {
        var last = roots.Last();

        result += CleanUpLastEmptyRoot();

        var templates = GetNotSplitBranchesAsTemplatesToContinueBooking().ToList();
        // First throws when there are no templates or contras. The catch below then shows a
        // message and rolls the grid back.
        var contras = templates.First().GetContras().Where(b => b.Source == null).ToList();
        var accountingSide = contras.First().Side.GetValueOrDefault();

        result = contras.Aggregate(result, (current, template) => current + DuplicateBranch(template, accountingSide, last));

        accountingSide = accountingSide.Switch();

        result = templates.Aggregate(result, (current, template) => current + DuplicateBranch(template, accountingSide, last));

        result += CreateNewEmptyRoot(roots);

        ProcessResult(roots, result);
        OnCompleteChanged();

        // accountingSide was switched to the templates' side, so switching it back selects the
        // first cloned contra branch.
        var leave = last.GetBranches().First(b => b.Side == accountingSide.Switch()).GetLeaves().First();
        UpdateEnabledColumns(leave);

        CurrentRow = _leaves[leave];
        CurrentLeaf = leave;
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex);

        MessageBox.Show(Resources.MessageCannotProcessText, Resources.Caption);

        // Any exception rebuilds the grid from the clones taken before the duplication.
        ResetProcessing(result, roots, rootsClone);
      }
    }

    private BookingStructureManipulationResult CreateNewEmptyRoot(List<Root> roots)
    {
      return CreateManipulator().CreateEmptyRoot(roots, MandatoryClient, _accountingUnits.Default());
    }

    private bool NotPossibleContinueBookingOnEmptyLastRoot()
    {
      if (!CanContinueBookingOnEmptyLastRoot())
      {
        MessageBox.Show(Resources.MessageCanNotContinueBooking, Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return true;
      }

      return false;
    }

    private void ProcessRequestContinueBookingOnOtherSide()
    {
      // Ctrl+W. The last booking's templates are cloned onto the opposite side of the empty last
      // root, and an empty branch with a double leaf waits on their original side. A new empty
      // root follows.
      if (NotPossibleContinueBookingOnEmptyLastRoot())
      {
        return;
      }

      var roots = _roots.Keys.ToList();
      var rootsClone = roots.Select(r => r.Clone()).ToList();
      var result = new BookingStructureManipulationResult();

      try
      {
        var last = roots.Last();

        result += CleanUpLastEmptyRoot();

        var templates = GetNotSplitBranchesAsTemplatesToContinueBooking().ToList();
        var accountingSide = templates.First().Side.GetValueOrDefault().Switch();

        result = templates.Aggregate(result, (current, template) => current + DuplicateBranch(template, accountingSide, last));

        var leaf = AddEmptyBranchAndLeaf(last, accountingSide.Switch(), result);
        result += CreateNewEmptyRoot(roots);

        ProcessResult(roots, result);
        OnCompleteChanged();

        UpdateEnabledColumns(leaf);

        CurrentRow = _leaves[leaf];
        CurrentLeaf = leaf;
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex);

        MessageBox.Show(Resources.MessageCannotProcessText, Resources.Caption);

        ResetProcessing(result, roots, rootsClone);
      }
    }

    private void ProcessResult(List<Root> roots, BookingStructureManipulationResult result)
    {
      // Cursor handlers stay detached while rows change. Save and delete requests go out first,
      // and only persisted obsolete objects are passed on for deletion.
      _grid.EnterCell -= _grid_EnterCell;
      _grid.RowColChange -= _grid_RowColChange;

      if (result.UnsavedObjects.Any())
      {
        OnDemandSave(new TypedEventArgs<IIdObject[]>(result.UnsavedObjects.Distinct().ToArray()));
      }

      if (result.ObsoleteObjects.OfType<IIdObject>().Persisted().Any())
      {
        OnDemandDelete(new TypedEventArgs<IUserDeletableObject[]>(result.ObsoleteObjects.Distinct().Where(o => ((IIdObject)o).IsPersisted).ToArray()));
      }

      // Removals run leaves, branches, roots. Creations run roots, branches, branch moves, leaves,
      // leaf moves and then updates, so each child finds its parent's row.
      Array.ForEach(result.GetLeavesToRemove().ToArray(), RemoveFromGrid);
      Array.ForEach(result.GetBranchesToRemove().ToArray(), RemoveFromGrid);
      Array.ForEach(result.GetRootsToRemove().ToArray(), RemoveFromGrid);

      Array.ForEach(result.GetRootsToCreate().ToArray(), l => InsertIntoGrid(roots, l));
      Array.ForEach(result.GetBranchesToCreate().ToArray(), InsertIntoGrid);
      Array.ForEach(result.GetBranchesToMove().ToArray(), MoveInGrid);
      Array.ForEach(result.GetLeavesToCreate().ToArray(), InsertIntoGrid);
      Array.ForEach(result.GetLeavesToMove().ToArray(), MoveInGrid);
      Array.ForEach(result.GetLeavesToUpdate().ToArray(), Update);

      _grid.RowColChange += _grid_RowColChange;
      _grid.EnterCell += _grid_EnterCell;
    }

    private void RemoveFromGrid(Branch branch)
    {
      // The row and the map entry are dropped together so the map never points at a removed row.
      _branches[branch].Node.RemoveNode();
      _branches.Remove(branch);
    }

    private void RemoveFromGrid(Root root)
    {
      _roots[root].Node.RemoveNode();
      _roots.Remove(root);
    }

    private void RemoveFromGrid(Leaf leaf)
    {
      _leaves[leaf].Node.RemoveNode();
      _leaves.Remove(leaf);
    }

    private void StepFirst()
    {
      // Moves to the leftmost editable visible column. If none exists the cursor stays where it
      // is.
      for (var index = _grid.Cols.Fixed; index < _grid.Cols.Count; index++)
      {
        if (_grid.Cols[index].AllowEditing && _grid.Cols[index].Visible)
        {
          if (_grid.Col != index)
          {
            _grid.Col = index;
          }

          break;
        }
      }
    }

    private bool StepForward()
    {
      // Moves to the next editable visible column to the right, and returns false at the end of
      // the row.
      for (var index = _grid.Col + 1; index < _grid.Cols.Count; index++)
      {
        if (_grid.Cols[index].AllowEditing && _grid.Cols[index].Visible)
        {
          _grid.Col = index;
          return true;
        }
      }

      return false;
    }

    private bool StepRowForward()
    {
      // Checks the current leaf's neighbourhood first: an unassigned split branch of its double
      // leaf, then the first incomplete leaf of the source branch, then the next incomplete
      // sibling below, then an incomplete typed double sibling.
      if (CurrentRow.Node.Level == _LEVEL_LEAF)
      {
        var leaf = CurrentLeaf;

        if (leaf.Branch.Split != null && leaf.Branch.Split.Account == null)
        {
          CurrentLeaf = leaf.Branch.Split.GetLeaves().First(l => l.AccountDegree == AccountDegree.Double);

          return true;
        }

        if (leaf.Branch.Source != null)
        {
          var next = leaf.Branch.Source.GetLeaves().OrderBy(l => _leaves[l].Index).FirstOrDefault(l => !l.IsComplete);

          if (next != null)
          {
            CurrentLeaf = next;

            return true;
          }
        }

        var sibling = leaf.GetSiblings().Where(s => _leaves[s].Index > _leaves[leaf].Index && !s.IsComplete).OrderBy(s => _leaves[s].Index).FirstOrDefault();

        if (sibling != null)
        {
          CurrentLeaf = sibling;

          return true;
        }

        sibling = leaf.GetSiblings().SingleOrDefault(l => l.AccountDegree == AccountDegree.Double && l != leaf);

        if (sibling != null && !sibling.IsComplete && sibling.AccountType != null)
        {
          CurrentLeaf = sibling;

          return true;
        }
      }

      for (var index = _grid.Row + 1; index < _grid.Rows.Count; index++)
      {
        if (_grid.Rows[index].Node.Level >= _LEVEL_LEAF && _grid.Rows[index].Visible)
        {
          var leaf = _leaves[_grid.Rows[index]];

          // A leaf counts as unfinished when it is incomplete, or when its amount is zero and it
          // is not a zero split. For example, a complete leaf with amount 0 still stops the
          // cursor.
          if (!leaf.IsComplete || (leaf.Amount == decimal.Zero && !leaf.IsZeroSplit))
          {
            _grid.Row = index;

            StepFirst();

            return true;
          }
        }
      }

      // Wraps around from the first data row up to the current one when nothing below needs input.
      for (var index = _grid.Rows.Fixed; index < _grid.Row; index++)
      {
        if (_grid.Rows[index].Node.Level >= _LEVEL_LEAF && _grid.Rows[index].Visible)
        {
          var leaf = _leaves[_grid.Rows[index]];

          if (!leaf.IsComplete || (leaf.Amount == decimal.Zero && !leaf.IsZeroSplit))
          {
            _grid.Row = index;

            StepFirst();

            return true;
          }
        }
      }

      // As a last resort the cursor stays in the row while the current leaf is incomplete or has
      // at most one sibling. False means the booking needs no more input.
      if (!CurrentLeaf.IsComplete || !CurrentLeaf.GetSiblings().Skip(1).Any())
      {
        StepFirst();

        return true;
      }

      return false;
    }

    private void TryProcessKeyF10()
    {
      // Works as a toggle under IgnoreOpenItems. On a double leaf whose main account uses open
      // items, explicit open items are enabled. Otherwise a branch that already has explicit open
      // item leaves loses them.
      if (IgnoreOpenItems)
      {
        if (CurrentLeaf.AccountDegree == AccountDegree.Double)
        {
          if (((IMainAccount)CurrentLeaf.Account)?.UseOpenItems ?? false)
          {
            ProcessEnableExplicitOpenItem();
            return;
          }
        }
      }

      if (IgnoreOpenItems && !CurrentLeaf.Branch.IgnoreOpenItems && CurrentLeaf.Branch.HasOpenItemLeave)
      {
        ProcessRemoveExplicitOpenItemLeave();
        return;
      }
    }

    private void TryProcessKeyF6()
    {
      // On an internal leaf with an account, turns off automatic assignment when unique and clears
      // the account through KeyDelete, which acts only in an editable account column.
      if (CurrentLeaf.Account != null)
      {
        if (CurrentLeaf.AccountDegree == AccountDegree.Internal)
        {
          CurrentLeaf.EnforceAccountAssignmentIfUnique = false;

          KeyDelete();
        }
      }
    }

    private void Update(Branch branch)
    {
      branch.GetLeaves().ToList().ForEach(Update);
    }

    private void Update(Leaf leaf)
    {
      // A double leaf counts as optional only when the manipulator reports optional equalization.
      // Internal and open item leaves never count as optional, and all other degrees always do.
      var row = _leaves[leaf];

      switch (leaf.AccountDegree)
      {
        case AccountDegree.Double:

          UpdateStyle(leaf, BookingStructureManipulator.IsOptionalEqualization(leaf));

          break;
        case AccountDegree.Internal:

          UpdateStyle(leaf, false);

          break;
        case AccountDegree.OpenItem:

          UpdateStyle(leaf, false);

          break;
        default:

          UpdateStyle(leaf, true);

          break;
      }

      // Only the leaf's side columns are filled and the opposite side is cleared. A leaf without a
      // side has both sides cleared.
      if (leaf.Side == AccountingSide.Debit)
      {
        if (leaf.AccountType != null)
        {
          _grid[row.Index, _COL_DEBIT_TYPE_NUMBER] = leaf.AccountType.Number;
          _grid[row.Index, _COL_DEBIT_TYPE_NAME] = leaf.AccountType.Name;

          if (leaf.Account != null)
          {
            _grid[row.Index, _COL_DEBIT_ACCOUNT_NUMBER] = leaf.Account.Number;
            _grid[row.Index, _COL_DEBIT_ACCOUNT_NAME] = leaf.Account.Name;
          }
          else
          {
            // An open item leaf still without an account shows DefaultOpenItemNumber as its
            // account number.
            _grid[row.Index, _COL_DEBIT_ACCOUNT_NUMBER] = leaf.AccountDegree == AccountDegree.OpenItem ? DefaultOpenItemNumber : string.Empty;
            _grid[row.Index, _COL_DEBIT_ACCOUNT_NAME] = string.Empty;
          }
        }
        else
        {
          _grid[row.Index, _COL_DEBIT_TYPE_NUMBER] = string.Empty;
          _grid[row.Index, _COL_DEBIT_TYPE_NAME] = string.Empty;
        }

        // The amount is formatted with the root's accounting unit, while the quantity further down
        // uses the leaf's unit.
        _grid[row.Index, _COL_DEBIT_AMOUNT] = leaf.Root.AccountingUnit.ToString(leaf.Amount);

        ClearCredit(row);
      }
      else if (leaf.Side == AccountingSide.Credit)
      {
        if (leaf.AccountType != null)
        {
          _grid[row.Index, _COL_CREDIT_TYPE_NUMBER] = leaf.AccountType.Number;
          _grid[row.Index, _COL_CREDIT_TYPE_NAME] = leaf.AccountType.Name;

          if (leaf.Account != null)
          {
            _grid[row.Index, _COL_CREDIT_ACCOUNT_NUMBER] = leaf.Account.Number;
            _grid[row.Index, _COL_CREDIT_ACCOUNT_NAME] = leaf.Account.Name;
          }
          else
          {
            _grid[row.Index, _COL_CREDIT_ACCOUNT_NUMBER] = leaf.AccountDegree == AccountDegree.OpenItem ? DefaultOpenItemNumber : string.Empty;
            _grid[row.Index, _COL_CREDIT_ACCOUNT_NAME] = string.Empty;
          }
        }
        else
        {
          _grid[row.Index, _COL_CREDIT_TYPE_NUMBER] = string.Empty;
          _grid[row.Index, _COL_CREDIT_TYPE_NAME] = string.Empty;
        }

        _grid[row.Index, _COL_CREDIT_AMOUNT] = leaf.Root.AccountingUnit.ToString(leaf.Amount);

        ClearDebit(row);
      }
      else
      {
        ClearDebit(row);
        ClearCredit(row);
      }

      // Terms are written only for open item leaves that have an account, so other rows keep
      // whatever those cells held before.
      _grid[row.Index, _COL_TEXT] = leaf.Text;

      if (leaf.AccountDegree == AccountDegree.OpenItem && leaf.Account != null)
      {
        var account = (IOpenItemAccount)leaf.Account;

        // DateTime.MinValue means no terms start and shows as empty.
        _grid[row.Index, _COL_TERMS_START] = account.TermsStart != DateTime.MinValue ? account.TermsStart.ToShortDateString() : String.Empty;
        _grid[row.Index, _COL_TERMS] = TermOfPayment.ToString(account.GetAvailableTerms());
      }

      if (leaf.AccountingUnit != null)
      {
        _grid[row.Index, _COL_ACCOUNTING_UNIT_NUMBER] = leaf.AccountingUnit.Number;
        _grid[row.Index, _COL_ACCOUNTING_UNIT_NAME] = leaf.AccountingUnit.Name;
        _grid[row.Index, _COL_ACCOUNTING_UNIT_FACTOR] = GetFormattedFactor(leaf);
        _grid[row.Index, _COL_ACCOUNTING_UNIT_QUANTITY] = leaf.AccountingUnit.ToString(leaf.Quantity);
      }
      else
      {
        _grid[row.Index, _COL_ACCOUNTING_UNIT_NUMBER] = string.Empty;
        _grid[row.Index, _COL_ACCOUNTING_UNIT_NAME] = string.Empty;
        _grid[row.Index, _COL_ACCOUNTING_UNIT_FACTOR] = string.Empty;
        _grid[row.Index, _COL_ACCOUNTING_UNIT_QUANTITY] = string.Empty;
      }
    }

    private void UpdateCombo(Leaf leaf, bool filter)
    {
      // Only the type, account and accounting unit number columns have combo lists to refresh.
      switch (_grid.Col)
      {
        case _COL_DEBIT_TYPE_NUMBER:
        case _COL_CREDIT_TYPE_NUMBER:

          UpdateComboBoxAccountType(leaf);

          break;
        case _COL_DEBIT_ACCOUNT_NUMBER:
        case _COL_CREDIT_ACCOUNT_NUMBER:

          UpdateComboBoxAccount(leaf, filter);

          break;
        case _COL_ACCOUNTING_UNIT_NUMBER:

          UpdateComboBoxAccountingUnit(leaf);

          break;
      }
    }

    /// <summary>
    /// Updates the filtered list of available accounts.
    /// </summary>
    private void UpdateComboBoxAccount(Leaf leaf, bool filter)
    {
      // With filter set, or for open item leaves, the list is the leaf's possible accounts under
      // the dynamic rules. Otherwise it is every unlocked account of the type, and a split branch
      // gets only split accounts.
      var accounts = new List<IAccount>();

      if (filter || leaf.AccountDegree == AccountDegree.OpenItem)
      {
        accounts = leaf.GetPossibleAccounts(_dynamicBranchRuleSupporter.DynamicBranchRules).ToList();
      }
      else if (leaf.AccountType != null)
      {
        accounts = leaf.AccountType.GetAvailableAccounts().WhereNot(a => a.IsLocked).ToList();

        var splits = accounts.OfType<IMainAccount>().Where(a => a.Split).Cast<IAccount>().ToList();

        accounts = leaf.Branch.Source != null ? splits : accounts.ToList();

        // Simulates, that there is no split account if for an account without previous split-account an open item exists.
        if (leaf.AccountType is IMainAccountType && ((IMainAccountType)leaf.AccountType).OpenItem && leaf.HasOpenItemSibling())
        {
          // Single throws when the open item siblings belong to different main accounts.
          var mainAccount = leaf.GetOpenItemSiblings().Select(l => ((IOpenItemAccount)l.Account).MainAccount).Distinct().Single();

          accounts = new List<IAccount> { mainAccount };
        }
      }

      if (leaf.AccountDegree == AccountDegree.OpenItem)
      {
        // Both account columns lose their editor while the combo is refilled, and get it back once
        // filling is done.
        _grid.Cols[_COL_DEBIT_ACCOUNT_NUMBER].Editor = null;
        _grid.Cols[_COL_CREDIT_ACCOUNT_NUMBER].Editor = null;

        _comboBoxOpenItem.BeginUpdate();
        _comboBoxOpenItem.Clear();

        Wrapper<IOpenItemAccount> current = null;
        var values = accounts.OfType<IOpenItemAccount>();

        // Unless the leaf asks for all of them, open items with a zero balance are hidden, except
        // dynamic ones.
        if (!leaf.ShowPersistedsOpenItemsWithBalanceZero)
        {
          values = values.Where(oi => GetSubtotal(oi) != decimal.Zero || oi.IsDynamic);
        }

        // Ties in balance are broken by open item number, descending.
        foreach (var account in GetOpenItemOrderedByBalanceAmount(values, leaf).ThenByDescending(oi => oi.Number))
        {
          var subtotal = GetSubtotal(account);
          var combinedWrapper = new Wrapper<IOpenItemAccount>(account);

          if (account == leaf.Account)
          {
            current = combinedWrapper;
          }

          var subtotalFormatted = _accountingUnits.Default().ToString(subtotal);

          _comboBoxOpenItem.Add(combinedWrapper, account.Number, account.Name, subtotalFormatted, account.TermsStart.ToShortDateString(), TermOfPayment.ToString(account.GetAvailableTerms()));
        }

        _comboBoxOpenItem.Selected = current;
        _comboBoxOpenItem.EndUpdate();

        _grid.Cols[_COL_DEBIT_ACCOUNT_NUMBER].Editor = _comboBoxOpenItem;
        _grid.Cols[_COL_CREDIT_ACCOUNT_NUMBER].Editor = _comboBoxOpenItem;
      }
      else
      {
        _grid.Cols[_COL_DEBIT_ACCOUNT_NUMBER].Editor = null;
        _grid.Cols[_COL_CREDIT_ACCOUNT_NUMBER].Editor = null;

        _comboBoxAccount.BeginUpdate();
        _comboBoxAccount.Clear();

        {
          Wrapper<IAccount> current = null;

          foreach (var account in accounts.OrderByNumber())
          {
            var subtotal = GetSubtotal(account);
            var combinedWrapper = new Wrapper<IAccount>(account);

            if (account == leaf.Account)
            {
              current = combinedWrapper;
            }

            var subtotalFormatted = _accountingUnits.Default().ToString(subtotal);

            _comboBoxAccount.Add(combinedWrapper, account.Number, account.Name, subtotalFormatted);
          }

          _comboBoxAccount.Selected = current;
          _comboBoxAccount.EndUpdate();

          _grid.Cols[_COL_DEBIT_ACCOUNT_NUMBER].Editor = _comboBoxAccount;
          _grid.Cols[_COL_CREDIT_ACCOUNT_NUMBER].Editor = _comboBoxAccount;
        }
      }
    }

    private IOrderedEnumerable<IOpenItemAccount> GetOpenItemOrderedByBalanceAmount(IEnumerable<IOpenItemAccount> openItems, Leaf leaf)
    {
      // With zero balances shown, and for leaves without a side, items are sorted by absolute
      // balance. Debit leaves sort by signed balance ascending and credit leaves descending. For
      // balances -50, 10 and 30, debit gives -50, 10, 30, credit gives 30, 10, -50, and absolute
      // gives 10, 30, -50.
      if (leaf.ShowPersistedsOpenItemsWithBalanceZero)
      {
        return openItems.OrderBy(oi => Math.Abs(GetSubtotal(oi)));
      }

      if (leaf.Side == AccountingSide.Debit)
      {
        return openItems.OrderBy(GetSubtotal);
      }

      if (leaf.Side == AccountingSide.Credit)
      {
        return openItems.OrderByDescending(GetSubtotal);
      }

      return openItems.OrderBy(oi => Math.Abs(GetSubtotal(oi)));
    }

    private void UpdateComboBoxAccountingUnit(Leaf leaf)
    {
      // Lists every available unit by number and preselects the leaf's unit, or nothing when the
      // leaf has none.
      _comboBoxAccountingUnit.Clear();

      Wrapper<IAccountingUnit> current = null;

      foreach (var accountingUnit in _accountingUnits.Available().OrderByNumber())
      {
        var combinedWrapper = new Wrapper<IAccountingUnit>(accountingUnit);

        if (accountingUnit == leaf.AccountingUnit)
        {
          current = combinedWrapper;
        }

        _comboBoxAccountingUnit.Add(combinedWrapper, accountingUnit.Number, accountingUnit.Name, accountingUnit.Factor.ToString("N"));
      }

      _comboBoxAccountingUnit.Selected = current;
    }

    private void UpdateComboBoxAccountType(Leaf leaf)
    {
      _comboBoxAccountType.Clear();

      // A leaf without a mandatory client leaves the type combo empty.
      if (leaf.MandatoryClient != null)
      {
        Wrapper<IAccountType> current = null;

        foreach (var accountType in BookingStructureManipulator.GetPossibleAccountTypes(
          leaf,
          IgnoreOpenItems,
          _dynamicBranchRuleSupporter.DynamicBranchRules))
        {
          var combinedWrapper = new Wrapper<IAccountType>(accountType);

          if (accountType == leaf.AccountType)
          {
            current = combinedWrapper;
          }

          _comboBoxAccountType.Add(combinedWrapper, accountType.Number, accountType.Name);
        }

        _comboBoxAccountType.Selected = current;
      }
    }

    private void UpdateContext()
    {
      // Context updates are batched. Type columns publish the account type, account columns
      // publish the leaf and its account, and any other column publishes the raw input.
      var action = Context.BeginUpdate();

      ClearContext();

      if (_grid.Row >= _grid.Rows.Fixed && CurrentLeaf != null)
      {
        switch (_grid.Col)
        {
          case _COL_DEBIT_TYPE_NUMBER:
          case _COL_DEBIT_TYPE_NAME:
          case _COL_CREDIT_TYPE_NUMBER:
          case _COL_CREDIT_TYPE_NAME:

            SetContext(CurrentLeaf.AccountType);

            break;
          case _COL_CREDIT_ACCOUNT_NUMBER:
          case _COL_CREDIT_ACCOUNT_NAME:

            SetContext(CurrentLeaf);
            SetContext(CurrentLeaf.Account);

            break;
          case _COL_DEBIT_ACCOUNT_NUMBER:
          case _COL_DEBIT_ACCOUNT_NAME:

            SetContext(CurrentLeaf);
            SetContext(CurrentLeaf.Account);

            break;
          default:

            SetContext(CurrentInput);

            break;
        }
      }

      Context.EndUpdate(action);
    }

    private void UpdateEnabledColumns(Leaf leaf)
    {
      // Acts on CurrentRow, so it must be called with the leaf under the cursor. A locked row
      // returns early and the column flags keep their previous values.
      CurrentRow.AllowEditing = CurrentRowAllowEditing(leaf);

      if (!CurrentRow.AllowEditing)
      {
        return;
      }

      // Each column's editable flag is recomputed from the manipulator's rules for this leaf and
      // side.
      _grid.Cols[_COL_DEBIT_TYPE_NUMBER].AllowEditing = BookingStructureManipulator.CanEditAccountType(leaf, AccountingSide.Debit);
      _grid.Cols[_COL_DEBIT_ACCOUNT_NUMBER].AllowEditing = BookingStructureManipulator.CanEditAccount(leaf, AccountingSide.Debit);
      _grid.Cols[_COL_DEBIT_ACCOUNT_NAME].AllowEditing = BookingStructureManipulator.CanEditAccountName(leaf, AccountingSide.Debit);
      _grid.Cols[_COL_DEBIT_AMOUNT].AllowEditing = BookingStructureManipulator.CanEditAmount(leaf, AccountingSide.Debit);
      _grid.Cols[_COL_CREDIT_TYPE_NUMBER].AllowEditing = BookingStructureManipulator.CanEditAccountType(leaf, AccountingSide.Credit);
      _grid.Cols[_COL_CREDIT_ACCOUNT_NUMBER].AllowEditing = BookingStructureManipulator.CanEditAccount(leaf, AccountingSide.Credit);
      _grid.Cols[_COL_CREDIT_ACCOUNT_NAME].AllowEditing = BookingStructureManipulator.CanEditAccountName(leaf, AccountingSide.Credit);
      _grid.Cols[_COL_CREDIT_AMOUNT].AllowEditing = BookingStructureManipulator.CanEditAmount(leaf, AccountingSide.Credit);

      _grid.Cols[_COL_ACCOUNTING_UNIT_NUMBER].AllowEditing = BookingStructureManipulator.CanEditAccountingUnit(leaf);
      _grid.Cols[_COL_ACCOUNTING_UNIT_FACTOR].AllowEditing = BookingStructureManipulator.CanEditAccountingUnitFactor(leaf);
      _grid.Cols[_COL_ACCOUNTING_UNIT_QUANTITY].AllowEditing = BookingStructureManipulator.CanEditAccountingUnitQuantity(leaf);

      _grid.Cols[_COL_TERMS_START].AllowEditing = BookingStructureManipulator.CanEditTermsStart(leaf);
      _grid.Cols[_COL_TERMS].AllowEditing = BookingStructureManipulator.CanEditTerms(leaf);

      _grid.Cols[_COL_TEXT].AllowEditing = BookingStructureManipulator.CanEditText(leaf);
    }

    private void UpdateStyle(Leaf leaf, bool optional)
    {
      // Colours the leaf's side cells white when complete, WhiteSmoke when incomplete but
      // optional, and the leaf's incomplete colour otherwise. The opposite side gets the control
      // colour.
      var index = _leaves[leaf].Index;
      var colStart = _grid.Cols[_COL_DEBIT_TYPE_NUMBER].Index;
      var colEnd = _grid.Cols[_COL_DEBIT_AMOUNT].Index;
      var cellRangeDebit = _grid.GetCellRange(index, colStart, index, colEnd);
      colStart = _grid.Cols[_COL_CREDIT_TYPE_NUMBER].Index;
      colEnd = _grid.Cols[_COL_CREDIT_AMOUNT].Index;
      var cellRangeCredit = _grid.GetCellRange(index, colStart, index, colEnd);

      if (leaf.Side == AccountingSide.Debit)
      {
        cellRangeDebit.StyleNew.BackColor = leaf.IsComplete
          ? Color.White
          : (optional ? Color.WhiteSmoke : leaf.ColorInComplete);
        cellRangeDebit.StyleNew.ForeColor = leaf.AccountDegree.GetValueOrDefault().ToColor();

        cellRangeCredit.StyleNew.BackColor = Color.FromKnownColor(KnownColor.Control);
      }
      else if (leaf.Side == AccountingSide.Credit)
      {
        cellRangeDebit.StyleNew.BackColor = Color.FromKnownColor(KnownColor.Control);

        cellRangeCredit.StyleNew.BackColor = leaf.IsComplete
          ? Color.White
          : (optional ? Color.WhiteSmoke : leaf.ColorInComplete);
        cellRangeCredit.StyleNew.ForeColor = leaf.AccountDegree.GetValueOrDefault().ToColor();
      }
      else if (leaf.Side.HasValue)
      {
        cellRangeDebit.StyleNew.BackColor = Color.White;
        cellRangeDebit.StyleNew.ForeColor = Color.Black;

        cellRangeCredit.StyleNew.BackColor = Color.White;
        cellRangeCredit.StyleNew.ForeColor = Color.Black;
      }

      var cellRangeAccountingUnit = _grid.GetCellRange(index, _COL_ACCOUNTING_UNIT_NUMBER, index, _COL_ACCOUNTING_UNIT_QUANTITY);

      // The accounting unit cells turn grey without a unit, and the terms cells turn grey for any
      // leaf that is not an open item.
      cellRangeAccountingUnit.StyleNew.BackColor = leaf.AccountingUnit == null ? Color.FromKnownColor(KnownColor.Control) : Color.White;

      var cellRangeTerms = _grid.GetCellRange(index, _COL_TERMS_START, index, _COL_TERMS);

      cellRangeTerms.StyleNew.BackColor = leaf.AccountDegree != AccountDegree.OpenItem ? Color.FromKnownColor(KnownColor.Control) : Color.White;
    }

    private void UpdateVisibleColumns()
    {
      _grid.BeginUpdate();

      _grid.Cols[_COL_DEBIT_TYPE_NAME].Visible = ShowAccountTypeName;
      _grid.Cols[_COL_CREDIT_TYPE_NAME].Visible = ShowAccountTypeName;

      _grid.Cols[_COL_DEBIT_ACCOUNT_NAME].Visible = ShowAccountName;
      _grid.Cols[_COL_CREDIT_ACCOUNT_NAME].Visible = ShowAccountName;

      _grid.Cols[_COL_TERMS_START].Visible = ShowTerms;
      _grid.Cols[_COL_TERMS].Visible = ShowTerms;

      _grid.Cols[_COL_TEXT].Visible = ShowText;

      // The accounting unit columns show only when enabled and some available unit other than the
      // default exists.
      _grid.Cols[_COL_ACCOUNTING_UNIT_NUMBER].Visible = ShowAccountingUnit && _accountingUnits.Available().AnyOtherThanDefault();
      _grid.Cols[_COL_ACCOUNTING_UNIT_NAME].Visible = ShowAccountingUnit && _accountingUnits.Available().AnyOtherThanDefault();
      _grid.Cols[_COL_ACCOUNTING_UNIT_FACTOR].Visible = ShowAccountingUnit && _accountingUnits.Available().AnyOtherThanDefault();
      _grid.Cols[_COL_ACCOUNTING_UNIT_QUANTITY].Visible = ShowAccountingUnit && _accountingUnits.Available().AnyOtherThanDefault();

      // The last column is stretched only while the text column is visible.
      _grid.ExtendLastCol = ShowText;

      _grid.EndUpdate();
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Container for designer-created components, disposed in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private MenuItem _menuItemView;
    private C1.Win.C1FlexGrid.C1FlexGrid _grid;
    private ComboBoxMelnoFen _comboBoxAccountType;
    private ComboBoxMelnoFen _comboBoxAccount;
    private ComboBoxMelnoFen _comboBoxOpenItem;
    private Panel _panelMultilineText;
    private TextBox _textBox;
    private FlowLayoutPanel _flowLayoutPanel;
    private Button _buttonCancel;
    private Button _buttonOk;
    private ComboBoxMelnoFen _comboBoxAccountingUnit;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Disposes designer components only when called with disposing true, then lets the base
      // class clean up.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion
  }
}
