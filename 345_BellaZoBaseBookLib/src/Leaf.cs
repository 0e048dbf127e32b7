/*
 * Models one position of a branch. Each leaf registers itself with its branch on construction,
 * starts with the branch's Round as its amount, and reads and writes its side through the branch,
 * so all leaves of one branch share a side. Assigning an account derives the account type, which
 * in turn derives the account degree; for main or internal types, the internal-type siblings are
 * then flagged to enforce account assignment. Sibling queries all go through the branch's leaves
 * and filter them by degree, type, side or assigned account. The degree also picks the colour
 * shown for an incomplete leaf.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using BellaZo.Base.Lib;

namespace BellaZo.Base.BookLib
{
  [System.Diagnostics.DebuggerDisplay("{Account} {Side} {Amount}")]
  public partial class Leaf
  {
    private IAccount _account;

    private IAccountType _accountType;

    private decimal _amount;

    private Branch _branch;

    /// <summary>
    /// Leaves the branch null, so Branch must be set before anything that reads it, such as Side,
    /// Root, Divided or GetSiblings.
    /// </summary>
    public Leaf()
    {
      Text = "";
      EnforceAccountAssignmentIfUnique = true;
    }

    public Leaf(Branch branch, bool isFixed)
    {
      Condition.ArgumentIsNotNull(branch, nameof(branch));
      _branch = branch;
      // Starting at the branch's Round keeps Divided false until the amount changes or a sibling
      // of the same account type appears.
      _amount = branch.Round;
      _branch.Add(this);
      Text = "";
      EnforceAccountAssignmentIfUnique = true;
      IsFixed = isFixed;
    }

    public Leaf(Branch branch) : this(branch, false)
    {
    }

    /// <summary>
    /// Only applicable for accounts: Global/Local ledgers.
    /// </summary>
    public IAccount Account
    {
      get => _account;
      set
      {
        // Assigning the same account again does nothing. Setting null clears only the account and
        // keeps the previous AccountType and AccountDegree.
        if (_account != value)
        {
          _account = value;
          if (_account != null)
          {
            AccountType = _account.Type;
            if (AccountType.IsMainType() || AccountType.IsInternalType())
            {
              SetEnforceAccountAssignmentIfUnique();
            }
          }
        }
      }
    }


    /// <summary>
    /// Status of AccountType and Account are unclear.
    /// Only account for tax positions.
    /// </summary>
    public AccountDegree? AccountDegree { get; set; }

    public IAccountingUnit AccountingUnit { get; internal set; }

    public IAccountType AccountType
    {
      get => _accountType;
      set
      {
        _accountType = value;
        if (value != null)
        {
          // A null type leaves the last derived degree in place.
          AccountDegree = value.ToAccountDegree();
        }
      }
    }

    /// <summary>
    /// Specifies how much was divided from the total amount.
    /// If more than one position of a account type exists the rest goes to the contra.
    /// For open item accounts amount is the posted amount without offsets.
    /// </summary>
    internal decimal Amount
    {
      get => _amount;
      set => _amount = value;
    }

    internal Branch Branch
    {
      get
      {
        return _branch;
      }
      set
      {
        _branch = value;
      }
    }

    public Color ColorInComplete => GetColorInComplete();

    /// <summary>
    /// True when this leaf carries only part of the branch amount, e.g. Round 100 and Amount 40.
    /// Also true when another leaf of the branch has the same non-null account type.
    /// </summary>
    internal bool Divided => _amount != _branch.Round || GetSiblings().Any(s => s != this && s.AccountType == AccountType && AccountType != null);


    public bool EnforceAccountAssignmentIfUnique { get; set; }

    /// <summary>
    /// Only account for tax positions.
    /// </summary>
    public decimal Factor { get; set; }

    internal bool IsComplete => Account != null && Side != null;

    internal bool IsEmpty => Side == null && AccountDegree == null;

    public bool IsFixed { get; }

    public bool ShowPersistedsOpenItemsWithBalanceZero { get; set; }

    private bool IsMainAccount => _account != null && (_account.Degree == Lib.AccountDegree.Double);

    /// <summary>
    /// A missing degree counts as Internal, so a leaf without a degree is never an open item.
    /// </summary>
    public bool IsOpenItem => (AccountDegree ?? Lib.AccountDegree.Internal) == Lib.AccountDegree.OpenItem;


    public bool IsSplit => IsMainAccount && MainAccount.Split;

    public bool IsZeroSplit => IsSplit && MainAccount.PercentBook == decimal.Zero;

    private IMainAccount MainAccount => !IsMainAccount ? null : (IMainAccount)_account;

    public IMandatoryClient MandatoryClient => this.Branch.MandatoryClient;

    /// <summary>
    /// Only account for tax positions.
    /// </summary>
    public decimal Quantity { get; set; }

    public Root Root => _branch.Root;


    public AccountingSide? Side
    {
      get => _branch.Side;
      // The side is stored on the branch, so setting it on one leaf changes it for every sibling.
      set => _branch.Side = value;
    }

    public string Text { get; set; }

    #region methods

    public Leaf Clone()
    {
      // Account is assigned while Branch is still null, so its setter skips the sibling flagging,
      // and AccountType and AccountDegree then overwrite what it derived. The copy points at the
      // same branch without being added to it, and IsFixed stays false.
      return new Leaf
      {
        Account = Account,
        AccountType = AccountType,
        AccountDegree = AccountDegree,
        Amount = Amount,
        Branch = Branch,
        AccountingUnit = AccountingUnit,
        Quantity = Quantity,
        Factor = Factor,
        Side = Side,
        Text = Text,
      };
    }

    public IEnumerable<Leaf> GetOpenItemSiblings()
    {
      return GetSiblings().Where(s => s.AccountDegree.GetValueOrDefault() == Lib.AccountDegree.OpenItem && s.Account != null);
    }

    public IEnumerable<IAccountType> GetPossibleAccountTypes(Rule[] dynamicBranchRules)
    {
      return GetPossibleAccounts(dynamicBranchRules).Select(a => a.Type).Distinct();
    }

    public IEnumerable<IAccountType> GetRegulatedAccountTypes()
    {
      Condition.IsValidOperationIf(AccountType.IsNotNull(), "AccountType is null");
      return AccountType.GetRuleAccountTypes();
    }

    public IEnumerable<Leaf> GetRegulatedSiblingsWithAssignedAccount()
    {
      var regulatedAccountTypes = GetRegulatedAccountTypes().ToList();
      // Excludes this leaf and keeps only siblings on the same side that have an account and whose
      // type is among the rule types of this leaf's type.
      return GetSiblings().Where(s => s != this && s.Side == Side && s.Account != null && regulatedAccountTypes.Contains(s.AccountType));
    }

    public IEnumerable<Leaf> GetSiblings() => this.Branch.GetLeaves();

    public Dictionary<Leaf, IEnumerable<IAccount>> GetSiblingsAccountDependencies()
    {
      Condition.IsValidOperationIf(AccountType.IsNotNull(), "AccountType is null");
      Condition.IsValidOperationIf(Side != null);
      // Maps each such sibling to the accounts in its account's set that have this leaf's type;
      // that filter runs lazily when each value is enumerated.
      return GetRegulatedSiblingsWithAssignedAccount().ToDictionary(s1 => s1, s2 => s2.Account.GetSet().Where(a => a.Type == AccountType));
    }

    public bool HasOpenItemSibling()
    {
      return GetSiblings().Any(s => s.AccountDegree.GetValueOrDefault() == Lib.AccountDegree.OpenItem && s.Account != null);
    }

    public bool HasSibling(IAccountType accountType)
    {
      return GetSiblings().Any(l => l.AccountType == accountType);
    }

    private Color GetColorInComplete()
    {
      // A null degree falls through to Internal and gets the optional colour; Double and OpenItem
      // get the required colour.
      switch (AccountDegree ?? Lib.AccountDegree.Internal)
      {
        case Lib.AccountDegree.Double:
        case Lib.AccountDegree.OpenItem:
          return Constants.ColorInCompleteRequired;
        case Lib.AccountDegree.Internal:
          return Constants.ColorInCompleteOptional;
        default:
          return Constants.ColorInCompleteOptional;
      }
    }

    private void SetEnforceAccountAssignmentIfUnique()
    {
      if (_branch == null)
      {
        return;
      }
      // Leaves without a type are skipped, and this leaf is itself flagged when its own type is
      // internal.
      foreach (var s in GetSiblings().Where(l => l.AccountType.GetIfNotNull(t => t.IsInternalType(), false)))
      {
        s.EnforceAccountAssignmentIfUnique = true;
      }
    }

    #endregion methods
  }
}
