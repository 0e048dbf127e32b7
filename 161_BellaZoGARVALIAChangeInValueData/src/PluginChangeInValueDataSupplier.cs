/*
 * Builds change-in-value data items for assessment items by turning account balances into period
 * values and passing them to working-function plugins. CreateRawData checks its input, makes an
 * initialized clone, raises BeforeStart with it and lets the clone do the work, so _balances and
 * _workingFunctions are filled on the clone. DoWork keeps only items whose calculation window is
 * still open and loads accounting circles once for all their main accounts into _balances. It then
 * runs each item through either the fixed-period path, which uses calendar years, or the
 * loose-period path. On the loose path, periods are cut at balance change points, merged with
 * preliminary subordinates and given break-up values from break-condition subordinates before the
 * working function runs.
 */
namespace BellaZo.GARVALIA.ChangeInValueDataSupplier
{
  #region

  using System;
  using System.Collections.Generic;
  using System.Linq;

  using global::MelnoFen.Kernel.Attributes;
  using global::MelnoFen.Kernel.Classes;

  using BellaZo.Base.Lib;
  using BellaZo.GARVALIA.ChangeInValueDataSupplier.Properties;
  using BellaZo.GARVALIA.Lib;
  using BellaZo.MelnoFen.Lib;

  #endregion

  public sealed class PluginChangeInValueDataSupplier : Plugin, IPluginChangeInValueDataSupplier
  {
    /// <summary>
    /// Filled by Init from the kernel's plugins. Calculations pick the entry whose PluginId matches
    /// the item's change-in-value base.
    /// </summary>
    private List<PluginWorkingFunction> _workingFunctions = new List<PluginWorkingFunction>();

    /// <summary>
    /// Per-run balances keyed by item or subordinate, built by AssignDictionaryBalances and read by
    /// both raw-data paths. Only items whose main account appears in some accounting circle get an
    /// entry.
    /// </summary>
    private Dictionary<IAssessmentItemBase, List<SimpleBalance>> _balances;

    #region <Events>

    /// <summary>
    /// Raised by DoWork once each processed item's data items have been gathered.
    /// </summary>
    public event EventHandler<TypedEventArgs<IAssessmentItemBase>> AfterProcessingAssessmentItem;

    /// <summary>
    /// Raised before any work starts, with the clone that will do the work as argument.
    /// </summary>
    public event EventHandler<TypedEventArgs<IPluginChangeInValueDataSupplier>> BeforeStart;

    #endregion

    #region <IPlugin>

    [Requirement]
    public IPluginBalancesSupplier PluginBalancesSupplier { get; set; }

    #endregion

    #region <IPlugin Implementation>

    public IEnumerable<ChangeInValueDataItem> CreateRawData(IAssessmentItem[] assessmentItems, Assessment assessmentSchema, DateTime end)
    {
      Condition.ArgumentIsNotNull(assessmentItems, nameof(assessmentItems));
      Condition.ArgumentsAreNotNull(assessmentItems, "assmentItems");
      Condition.ArgumentIsNotNull(assessmentSchema, nameof(assessmentSchema));
      Condition.ArgumentsAre(
        assessmentItems,
        ai => ai.HasChangeInValueBase(assessmentSchema),
        nameof(assessmentItems),
        Properties.Resources.ExceptionMessageAssessmentItemWithoutChangeInValueBaseData);

      // Init on the clone reloads the working functions, and all per-run state is written to the
      // clone rather than to this instance.
      PluginChangeInValueDataSupplier clone = this.GetInitializedClone();
      this.OnBeforeStart(clone);
      return clone.DoWork(assessmentItems, assessmentSchema, end);
    }

    #endregion

    #region <IPlugin>

    public override void Init()
    {
      this._workingFunctions = this.Kernel.GetPlugins<PluginWorkingFunction>();
    }

    [Requirement]
    public IPluginModelFacade PluginModelFacade { get; set; }

    [Requirement]
    public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

    [Requirement]
    public IPluginWorkingFunction PluginWorkingFunction { get; set; }

    #endregion

    #region <Methods>

    /// <summary>
    /// For each break-up period, finds the first main period that ends after it begins. If both
    /// begin together, that period takes the absolute break-up value. Otherwise the main period is
    /// split: it is cut to the month end before the break-up begin, and a new period from that
    /// begin to the old end keeps its TimeValue and takes the break-up value. Example: main
    /// January–December with a break-up from April gives January–March plus April–December. Splits
    /// are appended to the end, so the result is re-sorted by Begin.
    /// </summary>
    private static List<PeriodValue> AssignBreakUpValues(ICollection<PeriodValue> periodDataMain, IEnumerable<PeriodValue> periodDataContainerBreakUp)
    {
      foreach (PeriodValue breakUpData in periodDataContainerBreakUp)
      {
        PeriodValue main = periodDataMain.FirstOrDefault(candidate => candidate.End > breakUpData.Begin);
        PeriodValue split = null;

        if (main != null)
        {
          if (main.Begin == breakUpData.Begin)
          {
            main.BreakUpValue = Math.Abs(breakUpData.TimeValue);
          }
          else
          {
            split = new PeriodValue(main.TimeValue, breakUpData.Begin, main.End)
                      {
                        BreakUpValue = Math.Abs(breakUpData.TimeValue)
                      };
            periodDataMain.Add(split);

            main.End = breakUpData.Begin.AddMonths(-1)
              .LastDayOfMonth();
          }

          // Only after a split do periods beginning later than the main one, other than the split
          // itself, also take the break-up value. When the begins match, no other period changes.
          foreach (var subordinateItem in periodDataMain.Where(subordinateItem => subordinateItem.Begin > main.Begin && split != null && !Equals(subordinateItem, split)))
          {
            subordinateItem.BreakUpValue = Math.Abs(breakUpData.TimeValue);
          }
        }
      }

      return periodDataMain.OrderBy(data => data.Begin).ToList();
    }

    /// <summary>
    /// Loads the accounting circles for every main account, subordinates included, up to end in one
    /// query, then fills _balances per item.
    /// </summary>
    private void AssignDictionaryBalances(IAssessmentItem[] assessmentItems, Assessment assessment, DateTime end)
    {
      if (assessmentItems.None())
      {
        return;
      }

      var mainAccounts = assessmentItems.SelectMany(ai => ai.GetMainAccountsSubordinatesIncluded())
        .ToList();
      // Single throws unless the main accounts share exactly one mandatory client, so all items
      // passed in one run must belong to the same client.
      IMandatoryClient mandatoryClient = mainAccounts.Select(account => account.MandatoryClient)
        .Distinct()
        .Single();
      var parameter = new QueryByDateFieldParameter(mandatoryClient, assessment, TransactionDataEnum.RealData, DateTime.MinValue, end);
      parameter.Add(new AccountFilter(mainAccounts));
      AccountingCircleResult result = this.PluginTransactionDataFacade.GetAccountingCircles(new[] { parameter });
      // Replaced on each call, so entries from an earlier run are not kept.
      this._balances = new Dictionary<IAssessmentItemBase, List<SimpleBalance>>();

      var store = new ParameterStore
      {
        Assessment = assessment,
        MandatoryClient = mandatoryClient
      };

      // Inverts the circles into a map from main account to the circles that touch it.
      var circlesByMainAccounts = result.SelectMany(c => c.GetMainAccounts().Select(a => new { Cycle = c, MainAccount = a }))
        .GroupBy(n => n.MainAccount)
        .ToDictionary(g => g.Key, g => g.Select(n => n.Cycle)
        .ToList());

      // Subordinates are included so their balances can be looked up later by the loose-period
      // path. Dictionary.Add throws if the same item appears twice.
      foreach (IAssessmentItemBase assessmentItem in GetAllAssessmentItems(assessmentItems))
      {
        if (circlesByMainAccounts.ContainsKey(assessmentItem.MainAccount))
        {
          this._balances.Add(assessmentItem, GetBalances(assessmentItem.MainAccount, circlesByMainAccounts[assessmentItem.MainAccount], store));
        }
      }
    }

    /// <summary>
    /// Adds every balance whose EndProgression lies within begin and end, both inclusive, to the
    /// starting timeValue. Example: start 100, with +20 and -5 inside the window, gives 115.
    /// </summary>
    private static PeriodValue AssignFixedPeriodData(List<SimpleBalance> balances, DateTime begin, DateTime end, decimal timeValue)
    {
      for (int i = 0; i < balances.Count(); i++)
      {
        if (balances.ElementAt(i)
              .EndProgression >= begin
            && balances.ElementAt(i)
              .EndProgression <= end)
        {
          timeValue += balances.ElementAt(i)
            .Amount;
        }
      }

      return new PeriodValue(timeValue, begin, end);
    }

    private IEnumerable<ChangeInValueDataItem> CalculateChangeInValueFixedPeriod(IAssessmentItemBase assessmentItem, Assessment assessmentSchema, PeriodValue periodData)
    {
      List<ChangeInValueDataItem> changeInValueList = new List<ChangeInValueDataItem>();
      // Returns an empty list when no working function matches the item's base PluginId.
      PluginWorkingFunction workingFunction = this._workingFunctions.Find(p => p.PluginId == assessmentItem.GetChangeInValueBase(assessmentSchema)
                                                                            .PluginId);

      if (workingFunction != null)
      {
        decimal accumulatedTimeValue = 0;
        decimal timeValueFinal = periodData.TimeValue.CompareTo(0) > 0
                                   ? decimal.Subtract(periodData.TimeValue, accumulatedTimeValue)
                                   : decimal.Add(periodData.TimeValue, accumulatedTimeValue);
        // A fixed-period function works with a rate per year: the rate overload, with the months
        // of the period (12 for a calendar year).
        List<ChangeInValueAmount> changeInValueAmount = ((IPluginWorkingFunction)workingFunction).Execute(
          timeValueFinal,
          assessmentItem.GetChangeInValueRatePercentage(assessmentSchema),
          periodData.Begin.NumberOfMonth(periodData.End));

        DateTime date = periodData.Begin;
        decimal accumulatedChangeInValueAmount = 0;

        for (int i = 0; i < changeInValueAmount.Count; i++)
        {
          date = periodData.Begin.AddMonths(i)
            .LastDayOfMonth();
          changeInValueList.Add(
            new ChangeInValueDataItem(
              assessmentItem,
              assessmentItem.GetChangeInValueFunctionConfiguration(assessmentSchema),
              changeInValueAmount.ElementAt(i)
                .ValueFinal,
              date));
          accumulatedChangeInValueAmount += changeInValueAmount.ElementAt(i)
            .ValueFinal;

          timeValueFinal = timeValueFinal.CompareTo(0) > 0
                             ? decimal.Subtract(timeValueFinal, accumulatedChangeInValueAmount)
                             : decimal.Add(timeValueFinal, accumulatedChangeInValueAmount);
          accumulatedTimeValue += accumulatedChangeInValueAmount;
        }
      }

      return changeInValueList;
    }

    /// <summary>
    /// nAmounts starts as the number of periods left to the end, counted from the first period's
    /// begin, and shrinks by each period's month count. Example: 60 remaining and a first period of
    /// 3 months leaves 57 for the next one. Each period's base is its TimeValue adjusted by the
    /// amounts already produced.
    /// </summary>
    private IEnumerable<ChangeInValueDataItem> CalculateChangeInValueLoosePeriods(IAssessmentItemBase assessmentItem, Assessment assessmentSchema, PeriodValue[] periodData)
    {
      List<ChangeInValueDataItem> changeInValueList = new List<ChangeInValueDataItem>();

      if (!periodData.Any())
      {
        return changeInValueList;
      }

      PluginWorkingFunction workingFunction = this._workingFunctions.Find(p => p.PluginId == assessmentItem.GetChangeInValueBase(assessmentSchema)
                                                                            .PluginId);

      if (workingFunction != null)
      {
        decimal accumulatedTimeValue = 0;
        int nAmounts = assessmentItem.GetChangeInValuePeriodsToEnd(periodData.First()
          .Begin, assessmentSchema);

        foreach (PeriodValue item in periodData)
        {
          int monthCount = item.Begin.NumberOfMonth(item.End);

          // Positive values have the accumulated amount subtracted; zero or negative values have
          // it added.
          decimal timValueCalculationBase = item.TimeValue.CompareTo(0) > 0
                                              ? decimal.Subtract(item.TimeValue, accumulatedTimeValue)
                                              : decimal.Add(item.TimeValue, accumulatedTimeValue);
          // The first amount is dated at the month end of the period begin. Each later amount
          // moves one month forward.
          DateTime date = item.Begin.LastDayOfMonth();

          List<ChangeInValueAmount> changeInValueAmountList = ((IPluginWorkingFunction)workingFunction).Execute(timValueCalculationBase, nAmounts, monthCount, item.BreakUpValue);

          decimal accumulatedChangeInValueAmount = 0;

          for (int i = 0; i < changeInValueAmountList.Count; i++)
          {
            changeInValueList.Add(
              new ChangeInValueDataItem(
                assessmentItem,
                assessmentItem.GetChangeInValueFunctionConfiguration(assessmentSchema),
                changeInValueAmountList.ElementAt(i)
                  .ValueFinal,
                date));
            accumulatedChangeInValueAmount += changeInValueAmountList.ElementAt(i)
              .ValueFinal;

            date = date.FirstDayOfMonth()
              .AddMonths(1)
              .LastDayOfMonth();
          }

          timValueCalculationBase = timValueCalculationBase.CompareTo(0) > 0
                                      ? decimal.Subtract(timValueCalculationBase, accumulatedChangeInValueAmount)
                                      : decimal.Add(timValueCalculationBase, accumulatedChangeInValueAmount);

          accumulatedTimeValue += accumulatedChangeInValueAmount;
          nAmounts -= monthCount;
        }
      }

      return changeInValueList;
    }

    private IEnumerable<ChangeInValueDataItem> DoWork(IAssessmentItem[] assessmentItems, Assessment assessmentSchema, DateTime end)
    {
      if (assessmentItems.None())
      {
        return new List<ChangeInValueDataItem>();
      }

      // Runs for every passed item, including those filtered out below.
      this.PluginBalancesSupplier.SetChangeInValueLastDate(assessmentItems, assessmentSchema);

      var lastCalculationEnd = end;

      // If any item needs fixed periods, the end moves to year end for all items. The loose path
      // later clips it to each item's last period end.
      if (assessmentItems.Any(ai => ai.GetChangeInValueFunctionConfiguration(assessmentSchema)
                                      .IsFixedPeriodRequired))
      {
        lastCalculationEnd = end.LastDayOfYear();
      }

      var changeInValueDataItems = new List<ChangeInValueDataItem>();
      var assessmentItemsToProcess = GetAssessmentItemsToProcess(assessmentItems, assessmentSchema, lastCalculationEnd)
        .ToArray();

      if (assessmentItemsToProcess.None())
      {
        return changeInValueDataItems;
      }

      // Must run before the per-item loop, because both raw-data paths read _balances.
      this.AssignDictionaryBalances(assessmentItemsToProcess, assessmentSchema, lastCalculationEnd);

      foreach (IAssessmentItem assessmentItem in assessmentItemsToProcess)
      {
        changeInValueDataItems.AddRange(this.GetChangeInValueRawData(assessmentItem, assessmentSchema, lastCalculationEnd));
        this.OnAfterProcessingAssessmentItem(assessmentItem);
      }

      return changeInValueDataItems;
    }

    /// <summary>
    /// Flattens each item followed by its subordinates.
    /// </summary>
    private static IEnumerable<IAssessmentItemBase> GetAllAssessmentItems(IEnumerable<IAssessmentItem> assessmentItems)
    {
      return assessmentItems.SelectMany(
        ai => new IAssessmentItemBase[]
                {
                  ai
                }.Concat(ai.GetAssessmentItemsSubordinate()));
    }

    /// <summary>
    /// Keeps only items whose next begin is neither after their last period end nor after end.
    /// </summary>
    private static IEnumerable<IAssessmentItem> GetAssessmentItemsToProcess(IEnumerable<IAssessmentItem> assessmentItems, Assessment assessmentSchema, DateTime end)
    {
      return assessmentItems.Where(assessmentItem => NeedsToCreateAccountingCircles(assessmentItem, assessmentSchema, end))
        .ToList();
    }

    /// <summary>
    /// Queries each circle's balances up to its accounting date for this one account and
    /// accumulates them. Zero amounts are dropped and the rest sorted by EndProgression, which
    /// GetElementaryPeriodData depends on.
    /// </summary>
    private static List<SimpleBalance> GetBalances(IMainAccount account, IEnumerable<AccountingCircle> accountingCircles, ParameterStore store)
    {
      var balanceAccumulator = new SimpleBalanceAccumulator();

      foreach (AccountingCircle accountingCircle in accountingCircles)
      {
        var parameter = new QueryByDateFieldParameter(store.MandatoryClient, store.Assessment, TransactionDataEnum.RealData, DateTime.MinValue, accountingCircle.AccountingDate);
        parameter.Add(new AccountFilter(account));

        balanceAccumulator.AddRange(accountingCircle.GetSimpleBalances(parameter));
      }

      return balanceAccumulator.GetBalances()
        .Where(b => b.Amount.CompareTo(0) != 0)
        .OrderBy(b => b.EndProgression)
        .ToList();
    }

    private IEnumerable<ChangeInValueDataItem> GetChangeInValueRawData(IAssessmentItem assessmentItem, Assessment assessmentSchema, DateTime end)
    {
      if (!assessmentItem.GetChangeInValueFunctionConfiguration(assessmentSchema)
            .IsFixedPeriodRequired)
      {
        return this.GetChangeInValueRawDataLoosePeriods(assessmentItem, assessmentSchema, end);
      }

      return this.GetChangeInValueRawDataFixedPeriods(assessmentItem, assessmentSchema, end);
    }

    private IEnumerable<ChangeInValueDataItem> GetChangeInValueRawDataFixedPeriods(IAssessmentItem assessmentItem, Assessment assessmentSchema, DateTime end)
    {
      var changeInValueList = new List<ChangeInValueDataItem>();
      end = end.LastDayOfYear();
      // Example: a next begin in year Y with an end in Y+2 gives nYears 2. The opening sum covers
      // balances up to the last day of Y-1, and the loop runs for Y, Y+1 and Y+2, oldest first.
      int nYears = end.Year - assessmentItem.GetChangeInValueBeginNextDateBegin(assessmentSchema)
             .Year;
      List<SimpleBalance> balances;

      // Items with no or only zero balances produce nothing.
      if (!this._balances.TryGetValue(assessmentItem, out balances) || !balances.Any())
      {
        return changeInValueList;
      }

      DateTime accumulatedDate = end.AddYears(-nYears)
        .FirstDayOfYear()
        .AddDays(-1);

      decimal timeAmoung = AssignFixedPeriodData(balances, DateTime.MinValue, accumulatedDate, 0)
        .TimeValue;

      for (int i = nYears; i >= 0; i--)
      {
        DateTime periodEnd = end.AddYears(-i);
        DateTime begin = periodEnd.FirstDayOfYear();
        DateTime finalizeDate = periodEnd.LastDayOfYear();
        PeriodValue periodData = AssignFixedPeriodData(balances, begin, finalizeDate, timeAmoung);
        changeInValueList.AddRange(this.CalculateChangeInValueFixedPeriod(assessmentItem, assessmentSchema, periodData));
      }

      return changeInValueList;
    }

    private IEnumerable<ChangeInValueDataItem> GetChangeInValueRawDataLoosePeriods(IAssessmentItem assessmentItem, Assessment assessmentSchema, DateTime end)
    {
      var changeInValueList = new List<ChangeInValueDataItem>();
      DateTime begin = assessmentItem.GetChangeInValueBeginNextDateBegin(assessmentSchema);

      // The end is clipped to the item's last period end, and the item is skipped if its begin is
      // past that end.
      if (end > assessmentItem.GetChangeInValueLastPeriodEnd(assessmentSchema))
      {
        end = assessmentItem.GetChangeInValueLastPeriodEnd(assessmentSchema);
      }

      if (begin > end)
      {
        return changeInValueList;
      }

      List<SimpleBalance> balances;

      if (!this._balances.TryGetValue(assessmentItem, out balances) || !balances.Any())
      {
        return changeInValueList;
      }

      var periodDataList = new List<PeriodValue>();
      // The main item's own periods are cut at its balance change points.
      periodDataList.AddRange(GetElementaryPeriodData(balances, begin, end));

      var periodData = new Dictionary<IAssessmentItemSubordinate, IEnumerable<PeriodValue>>();

      if (assessmentItem.HasAssessmentItemSubordinate)
      {
        foreach (IAssessmentItemSubordinate mainAccountSubordinate in assessmentItem.GetAssessmentItemsSubordinate())
        {
          if (this._balances.ContainsKey(mainAccountSubordinate))
          {
            // Reuses the balances variable, since the main item's balances have already been
            // turned into periods.
            this._balances.TryGetValue(mainAccountSubordinate, out balances);
            // A subordinate without its own last date starts at the main item's begin.
            DateTime accountBegin = mainAccountSubordinate.HasChangeInValueLastDate(assessmentSchema)
                                      ? mainAccountSubordinate.GetChangeInValueBeginNextDateBegin(assessmentSchema)
                                      : begin;
            List<PeriodValue> result = GetElementaryPeriodData(balances, accountBegin, end)
              .ToList();
            periodData.Add(mainAccountSubordinate, result);

            // Preliminary subordinates add their values into the main item's periods. Break-condition subordinates
            // are only collected here and are applied below as break-up values.
            if (((IAssessmentItemBase)mainAccountSubordinate).ContainerType == ContainerType.Preliminary)
            {
              periodDataList = MergeMainPeriodData(periodDataList, result);
            }
          }
        }
      }

      // Break-condition subordinates are merged into one period sequence, then marked onto the
      // main periods as break-up values.
      if (periodData.Any(pair => ((IAssessmentItemBase)pair.Key).ContainerType == ContainerType.BreakCondition))
      {
        IEnumerable<PeriodValue> periodDataContainerDelta = MergePeriodData(
          periodData.Where(pair => ((IAssessmentItemBase)pair.Key).ContainerType == ContainerType.BreakCondition)
            .SelectMany(pair => pair.Value));
        periodDataList = AssignBreakUpValues(periodDataList, periodDataContainerDelta);
      }

      changeInValueList.AddRange(this.CalculateChangeInValueLoosePeriods(assessmentItem, assessmentSchema, periodDataList.ToArray()));

      // Subordinates set to close automatically also get their own calculation. If their stored
      // periods begin before their own next begin, they are rebuilt from that begin.
      foreach (IAssessmentItemSubordinate subItem in assessmentItem.GetAssessmentItemsSubordinate())
      {
        if (subItem.IsAutomaticClosing(assessmentSchema) && periodData.ContainsKey(subItem))
        {
          if (periodData[subItem]
                .First()
                .Begin < subItem.GetChangeInValueBeginNextDateBegin(assessmentSchema))
          {
            periodData[subItem] = GetElementaryPeriodData(this._balances[subItem], subItem.GetChangeInValueBeginNextDateBegin(assessmentSchema), end);
          }

          changeInValueList.AddRange(this.CalculateChangeInValueLoosePeriods(subItem, assessmentSchema, periodData[subItem]
                                                                                                          .ToArray()));
        }
      }

      return changeInValueList;
    }

    /// <summary>
    /// Each balance after begin closes a period that runs from begin's month start to the month end
    /// before its EndProgression, using the value summed so far. The final period runs to end.
    /// Example: begin 1 January and +100 with EndProgression 15 March give January–February at 0,
    /// then March to end at 100. Balances at or before begin only raise the starting value.
    /// </summary>
    private static IEnumerable<PeriodValue> GetElementaryPeriodData(List<SimpleBalance> balances, DateTime begin, DateTime end)
    {
      var periodData = new List<PeriodValue>();
      decimal timeValue = 0;

      for (int i = 0; i < balances.Count(); i++)
      {
        if (balances.ElementAt(i)
              .EndProgression > begin)
        {
          periodData.Add(
            new PeriodValue(
              timeValue,
              begin.FirstDayOfMonth(),
              balances.ElementAt(i)
                .EndProgression.AddMonths(-1)
                .LastDayOfMonth()));
          begin = balances.ElementAt(i)
            .EndProgression.LastDayOfMonth();
        }

        timeValue += balances.ElementAt(i)
          .Amount;
      }

      periodData.Add(
        new PeriodValue(
          timeValue,
          begin.FirstDayOfMonth(),
          end));

      return periodData;
    }

    private PluginChangeInValueDataSupplier GetInitializedClone()
    {
      PluginChangeInValueDataSupplier clone = this.Clone<PluginChangeInValueDataSupplier>();
      clone.Init();
      return clone;
    }

    /// <summary>
    /// Works like AssignBreakUpValues but adds TimeValue. A split gets the main value plus the
    /// preliminary value, and after a split, later periods also get the preliminary value added.
    /// </summary>
    private static List<PeriodValue> MergeMainPeriodData(ICollection<PeriodValue> periodDataMain, IEnumerable<PeriodValue> periodDataPreliminary)
    {
      foreach (PeriodValue preliminaryData in periodDataPreliminary)
      {
        PeriodValue main = periodDataMain.FirstOrDefault(candidate => candidate.End > preliminaryData.Begin);
        PeriodValue split = null;

        if (main != null)
        {
          if (main.Begin == preliminaryData.Begin)
          {
            main.TimeValue += preliminaryData.TimeValue;
          }
          else
          {
            split = new PeriodValue(main.TimeValue + preliminaryData.TimeValue, preliminaryData.Begin, main.End);
            periodDataMain.Add(split);

            main.End = preliminaryData.Begin.AddMonths(-1)
              .LastDayOfMonth();
          }

          foreach (var subordinate in periodDataMain)
          {
            if (subordinate.Begin > main.Begin && split != null && !Equals(subordinate, split))
            {
              subordinate.TimeValue += preliminaryData.TimeValue;
            }
          }
        }
      }

      return periodDataMain.OrderBy(data => data.Begin)
        .ToList();
    }

    /// <summary>
    /// Sorts by Begin then End. Periods sharing a begin are summed, and a longer one adds a tail
    /// period starting the day after the merged end. A period with a new begin cuts the previous
    /// one to the day before and carries their combined value. Example: 10 for January–March and 5
    /// for February–June give 10 for January and 15 for February–June.
    /// </summary>
    private static IEnumerable<PeriodValue> MergePeriodData(IEnumerable<PeriodValue> periodData)
    {
      var mergedPeriodDataList = new List<PeriodValue>();
      IOrderedEnumerable<PeriodValue> listSorted = periodData.OrderBy(pv => pv.Begin)
        .ThenBy(pv => pv.End);

      foreach (PeriodValue periodValue in listSorted)
      {
        if (!mergedPeriodDataList.Any())
        {
          mergedPeriodDataList.Add(periodValue);
        }
        else
        {
          PeriodValue lastPeriodValueMerged = mergedPeriodDataList.Last();

          if (lastPeriodValueMerged.Begin == periodValue.Begin)
          {
            lastPeriodValueMerged.TimeValue += periodValue.TimeValue;

            if (lastPeriodValueMerged.End < periodValue.End)
            {
              mergedPeriodDataList.Add(new PeriodValue(periodValue.TimeValue, lastPeriodValueMerged.End.AddDays(1), periodValue.End));
            }
          }
          else
          {
            lastPeriodValueMerged.End = periodValue.Begin.AddDays(-1);
            mergedPeriodDataList.Add(new PeriodValue(lastPeriodValueMerged.TimeValue + periodValue.TimeValue, periodValue.Begin, periodValue.End));
          }
        }
      }

      return mergedPeriodDataList;
    }

    /// <summary>
    /// Items already calculated past their last period end, or whose next begin lies after end, are
    /// skipped.
    /// </summary>
    private static bool NeedsToCreateAccountingCircles(IAssessmentItem assessmentItem, Assessment assessment, DateTime end)
    {
      DateTime calculateBegin = assessmentItem.GetChangeInValueBeginNextDateBegin(assessment);
      DateTime periodEnd = assessmentItem.GetChangeInValueLastPeriodEnd(assessment);

      return calculateBegin <= periodEnd && calculateBegin <= end;
    }

    private void OnAfterProcessingAssessmentItem(IAssessmentItemBase assessmentItem)
    {
      this.AfterProcessingAssessmentItem?.Invoke(this, new TypedEventArgs<IAssessmentItemBase>(assessmentItem));
    }

    private void OnBeforeStart(IPluginChangeInValueDataSupplier clone)
    {
      // Raised on this instance, while the argument is the clone that will run the work.
      if (this.BeforeStart != null)
      {
        this.BeforeStart(this, new TypedEventArgs<IPluginChangeInValueDataSupplier>(clone));
      }
    }

    #endregion
  }
}
