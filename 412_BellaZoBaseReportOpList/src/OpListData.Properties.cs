using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportOpList
{
  public sealed partial class OpListData
  {
    /// <summary>
    /// Gets or sets a context account type.
    /// </summary>
    public IInternalAccountType AccountTypeToGrouping { get; set; }

    /// <summary>
    /// Gets the accounting unit of balances, there is only one accounting unit for all balances. 
    /// </summary>
    public IAccountingUnit AccountingUnit { get { return _accountingUnit; } }
    /// <summary>
    /// Gets the assessment (get, loss or balance).
    /// </summary>
    public Assessment Assessment { get { return _assessment; } }
    /// <summary>
    /// Gets the begin date of the period.
    /// </summary>
    public DateTime Begin { get { return _begin; } }
    /// <summary>
    /// Gets the end date of the period.
    /// </summary>
    public DateTime End { get { return _end; } }
    /// <summary>
    /// Determines whether this instance has credits.
    /// </summary>
    public bool HasCredits { get { return GetGroupedCreditBalances().Any(); } }
    /// <summary>
    /// Determines whether this instance has records in balances.
    /// </summary>
    public bool HasData { get { return _balances.Any(); } }
    /// <summary>
    /// Determines whether this instance has debits.
    /// </summary>
    public bool HasDebits { get { return GetGroupedDebitBalances().Any(); } }
    /// <summary>
    /// Determines whether any accounting circle is dynamic.
    /// </summary>
    public bool HasDynamicDetailData { get { return _accountingCircles.Any(c => c.IsDynamic); } }
    /// <summary>
    /// Determines whether this instance has balances which are zero.
    /// </summary>
    public bool HasZeros { get { return GetGroupedZeroBalances().Any(); } }
    /// <summary>
    /// Determines whether accounting unit has an explicit selection.
    /// </summary>
    public bool IsExplicitAccountingUnit { get; private set; }
    /// <summary>
    /// Gets the main account.
    /// </summary>
    public IMainAccount MainAccount { get { return _mainAccount; } }
    /// <summary>
    /// Gets the main account type.
    /// </summary>
    public IMainAccountType MainAccountType { get { return _mainAccountType; } }
    /// <summary>
    /// Gets or sets whether partial balances in only it quantity.
    /// </summary>
    public bool Quantified { get; set; }
    /// <summary>
    /// Gets the transaction data (approved, nonapproved or aggregate).
    /// </summary>
    public TransactionDataEnum TransactionData { get { return _transactionData; } }
    /// <summary>
    /// Determines whether include details.
    /// </summary>
    public bool ViewDetails { get; set; }
    /// <summary>
    /// Determines whether not balanced balances should be seen ('onbalanse balances').
    /// </summary>
    public bool ViewNotBalanced { get; set; }
  }
}
