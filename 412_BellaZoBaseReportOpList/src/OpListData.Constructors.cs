using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportOpList
{
  public sealed partial class OpListData
  {
    private readonly IAccountingUnit _accountingUnit;
    private readonly Assessment _assessment;
    private readonly DateTime _begin;
    private readonly DateTime _end;
    private readonly IMainAccount _mainAccount;
    private readonly IMainAccountType _mainAccountType;
    private readonly TransactionDataEnum _transactionData;
    private readonly List<FullBalance> _balances = new List<FullBalance>();
    private readonly List<AccountingCircle> _accountingCircles = new List<AccountingCircle>();

    /// <summary>
    /// Creates an empty instance.
    /// </summary>
    public OpListData()
    {
    }
    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="defaultAccountingUnit">When 'accountingUnit' is nothing, 'defaultAccountingUnit' will be used instead..</param>
    /// <param name="accountingUnit">An optional accounting unit, whenever 'accountingUnit' is nothing, balances for all accounting units are calculated, otherwise only balances for 'accountingUnits' will be calculated.</param>
    /// <param name="mainAccountType">Main account type to who this structure is for.</param>
    /// <param name="mainAccount">An optional main account to use when data is only for one main account (otherwise nothing).</param>
    /// <param name="assessment">A report can only be for all, profit, loss or balance (or nothing).</param>
    /// <param name="transactionData">A report can be for approved, nonapproved or all transactions (aggregate).</param>
    /// <param name="begin">Begin day of the period.</param>
    /// <param name="end">End date of the period.</param>
    public OpListData(IAccountingUnit defaultAccountingUnit, IAccountingUnit accountingUnit, IMainAccountType mainAccountType, IMainAccount mainAccount,
      Assessment assessment, TransactionDataEnum transactionData, DateTime begin, DateTime end)
    {
      Condition.ArgumentIsNotNull(defaultAccountingUnit, "defaultAccountingUnit");
      Condition.ArgumentIsNotNull(mainAccountType, "mainAccountType");
      // A given main account must belong to the given main account type. A null main account means
      // the report covers every main account of that type.
      Condition.ArgumentIs(mainAccount, a => a == null || a.Type == mainAccountType, "mainAccount", string.Empty);
      // The begin and end dates must satisfy IsCleanDate. No check is made here that begin comes
      // before end.
      Condition.ArgumentIs(begin, b => b.IsCleanDate(), "begin", string.Empty);
      Condition.ArgumentIs(end, e => e.IsCleanDate(), "end", string.Empty);

      // This is recorded before the fallback below. Afterwards the field is never null, so only
      // this flag tells an explicit unit apart from the default one.
      IsExplicitAccountingUnit = accountingUnit != null;
      _accountingUnit = accountingUnit ?? defaultAccountingUnit;
      _mainAccountType = mainAccountType;
      _mainAccount = mainAccount;
      _assessment = assessment;
      _transactionData = transactionData;
      _begin = begin;
      _end = end;
      // By default, accounts that are not balanced are shown and details are hidden. A caller can
      // change both settings after construction.
      ViewNotBalanced = true;
      ViewDetails = false;
    }
  }
}
