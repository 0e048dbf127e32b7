/*
 * Runs a report search over accounting circles through a form that has two ways in. A form set up
 * by Prepare handles the search event by loading circles for the chosen mandatory client and date
 * period from the transaction data source. The form built by Filter is instead seeded with given
 * circles and handles the filter event over them. Either path pairs each circle with its tags from
 * the form's tag filters, then runs the filter processor. Matches open in the accounting-circle
 * report, and an empty result shows an error message box.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.Base.SearchAccountingCircles.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.SearchAccountingCircles
{
  public sealed class PluginSearchAccountingCircles : PluginFunctionForm<FormSearchAccountingCircles>, IPluginFilterAccountingCircles
  {
    public PluginSearchAccountingCircles()
    {
      MultipleForms = false;
      MenuCaptionBase = Resources.CaptionBase;
      Caption = Resources.Caption;
      MenuPathBase = "/c_reports";
      MenuPath = "/c_reports/bellazo-searchaccountingcircles";
      AccessPath = "report/quadador";
      AccessCaption = Resources.AccessCaption;
      AccessDescription = Resources.AccessDescription;
      AccessPathBase = "report";
      AccessCaptionBase = Resources.CaptionBase;
    }

    [global::MelnoFen.Kernel.Attributes.Requirement]
    public Lib.IPluginReportAccountingCircles PluginReportAccountingCircles { private get; set; }
    [global::MelnoFen.Kernel.Attributes.Requirement]
    public IPluginDatePeriods PluginDatePeriods { private get; set; }
    [global::MelnoFen.Kernel.Attributes.Requirement]
    public IPluginTagging<AccountingCircle> PluginTaggingAccountingCircle { get; set; }
    [global::MelnoFen.Kernel.Attributes.Requirement]
    public Lib.IPluginAccountingCircleTagCollector PluginAccountingCircleTagCollector { get; set; }
    [global::MelnoFen.Kernel.Attributes.Requirement]
    public Lib.IPluginTransactionDataSourceRealData PluginTransactionDataSourceRealData { private get; set; }

    /// <summary>
    /// Opens a separate form that filters the given circles instead of querying for new ones; the
    /// circles must share one mandatory client, or an invalid-operation condition fails.
    /// </summary>
    public void Filter(AccountingCircle[] accountingCircles)
    {
      Condition.ArgumentIsNotNull(accountingCircles, nameof(accountingCircles));
      Condition.IsValidOperationIf(accountingCircles.Select(c => c.MandatoryClient).Distinct().IsSingle(), "different mandatories");

      // The mandatory check runs before this early return, so it is applied to the array even when
      // nothing will be shown.
      if (accountingCircles.None()) return;

      // This form does not go through Prepare: it gets mandatory clients and the filter event, but
      // no date periods and no search event.
      FormSearchAccountingCircles f = CreateAndCustomizeFormSearch();
      f.Set(accountingCircles);

      f.AddTags(PluginAccountingCircleTagCollector.GetTagsKindAndDescription().ToArray());

      f.Show();
    }

    /// <summary>
    /// Sets up the form used for querying, wiring the search event and filling its date period and
    /// tag choices.
    /// </summary>
    protected override void Prepare(FormSearchAccountingCircles form)
    {
      form.DemandSearchAccountingCircles += Form_DemandSearchAccountingCircles;

      form.AddDatePeriods(PluginDatePeriods.GetDatePeriods().ToArray());
      form.AddTags(PluginAccountingCircleTagCollector.GetTagsKindAndDescription().ToArray());
    }

    private FormSearchAccountingCircles CreateAndCustomizeFormSearch()
    {
      var f = new FormSearchAccountingCircles();

      f.AddRange(PluginModelFacade.GetAvailable<IMandatoryClient>());

      f.DemandFilterAccountingCircles += Form_DemandFilterAccountingCircles;

      return f;
    }

    private IEnumerable<AccountingCircleTags> CreateLinks(AccountingCircle[] accountingCircles, Tag<AccountingCircle>[] tags)
    {
      // Circles with no matching tag get an empty array rather than being dropped, so the filter
      // processor still sees every circle.
      return accountingCircles.Select(ac => new AccountingCircleTags(ac, tags.Where(t => t.TargetId == ac.Id).ToArray()));
    }

    private void Form_DemandFilterAccountingCircles(object sender, EventArgs e)
    {
      FormSearchAccountingCircles f = (FormSearchAccountingCircles)sender;

      // The filter path reuses the circles stored on the form as its source.
      AccountingCircleTags[] links = CreateLinks(f.Source, GetTags(f).ToArray()).ToArray();

      Process(f, links);
    }

    private void Form_DemandSearchAccountingCircles(object sender, EventArgs e)
    {
      FormSearchAccountingCircles f = (FormSearchAccountingCircles)sender;

      AccountingCircleTags[] links = CreateLinks(GetAccountingCircles(f).ToArray(), GetTags(f).ToArray()).ToArray();

      Process(f, links);
    }

    private IEnumerable<AccountingCircle> GetAccountingCircles(FormSearchAccountingCircles form)
    {
      DatePeriod p = form.DatePeriod;

      // The query covers the form's current mandatory client and the begin and end of its selected
      // period.
      var param = new QueryBySearchParameter(form.MandatoryClient, p.Begin, p.End);

      return PluginTransactionDataSourceRealData.GetAccountingCircles(param);
    }

    private IEnumerable<Tag<AccountingCircle>> GetTags(FormSearchAccountingCircles form)
    {
      var result = new List<Tag<AccountingCircle>>();

      // Only tag filters contribute, and their results are appended without removing duplicates,
      // so a tag matched by two filters appears twice.
      foreach (AccountingCircleDataFilterData filterData in form.GetFilterDatas().Where(f => f.IsTagFilter))
      {
        result.AddRange(PluginTaggingAccountingCircle.GetAvailable(filterData.Value, false));
      }

      return result;
    }

    private void Process(FormSearchAccountingCircles form, AccountingCircleTags[] links)
    {
      AccountingCircleDataFilterData[] filters = form.GetFilterDatas().ToArray();

      try
      {
        form.Status = ReportsLib.Properties.Resources.StatusSearching;

        // ToArray forces the processor to run inside the try block, so the searching status is
        // visible and any exception is traced before it is rethrown.
        ProcessResult(AccountingCircleDataFilterProcessor.GetAccountingCircles(links, filters).ToArray(), filters);
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw;
      }
      finally
      {
        // Clears the status on success and on failure alike.
        form.Status = string.Empty;
      }
    }

    private void ProcessResult(AccountingCircle[] accountingCircles, AccountingCircleDataFilterData[] filters)
    {
      if (accountingCircles.Any())
      {
        // The report caption joins each filter's text with no separator.
        PluginReportAccountingCircles.ShowAsync(accountingCircles, string.Concat(filters.Select(f => f.ToString())));
      }
      else
      {
        MessageBox.Show(ReportsLib.Properties.Resources.MessageTextAccountingCirclesNotFound, ReportsLib.Properties.Resources.MessageCaptionAccountingCirclesNotFound, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
  }
}
