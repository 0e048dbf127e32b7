/*
 * Lets the user pick a mandatory client, a date period and a growing list of filter parts, then
 * raises one of two events when the search button is clicked. The constructor makes the designer's
 * filter control the first entry of `_filterParts`. Every part the user adds is placed two table
 * rows below the previous one and wired to the same add, remove and change handlers. The button is
 * enabled only while a client and a period are chosen and every part can be processed. After
 * `Set`, `Source` is non-empty, so the button raises the filter event instead of the search event,
 * and callers then read the parts through `GetFilterDatas`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Base.ReportsLib
{
  public partial class FormSearchAccountingCircles : FormStandard, ISettingMandatoryClient, INotifyPropertyChanged
  {
    private readonly List<ControlFilterPartAccountingCircleData> _filterParts = new List<ControlFilterPartAccountingCircleData>();
    /// <summary>
    /// Tags passed to `AddTags` are kept here so that parts created later receive the same list.
    /// </summary>
    private Tuple<String, String>[] _knownTags = new Tuple<String, String>[0];

    public FormSearchAccountingCircles()
    {
      InitializeComponent();

      // An empty source makes the search button raise `DemandSearchAccountingCircles` until `Set`
      // supplies circles.
      Source = new AccountingCircle[0];

      var formKeyEvenHandler = new ReportFormKeyEventHandler(this);

      KeyDown += (sender, args) => formKeyEvenHandler.HandleKeyDown(args);

      _comboBoxMandatoryClient.Changed += ComboBoxMandatoryClient_Changed;

      _controlFirstFilter.DemandAddFilter += ControlFilter_DemandAddFilter;
      _controlFirstFilter.DemandRemoveFilter += ControlFilter_DemandRemoveFilter;
      _controlFirstFilter.Changed += (a,b)=> UpdateButtonAndStatus();

      _buttonSearch.Click += ButtonSearch_Click;

      _filterParts.Add(_controlFirstFilter);
    }


    public event EventHandler DemandFilterAccountingCircles;

    public event EventHandler DemandSearchAccountingCircles;


    public IMandatoryClient MandatoryClient
    {
      get { return (IMandatoryClient)_comboBoxMandatoryClient.Selected; }
      set { _comboBoxMandatoryClient.Selected = value; }
    }

    public DatePeriod DatePeriod { get { return _controlPeriodPicker.DatePeriod; } }

    public AccountingCircle[] Source { get; private set; }


    public bool VisibleMandatoryClient
    {
      get { return _tableLayoutPanelContent.IsVisibleRow(_labelMandatoryClient); }
      // The row is found through its label and, when shown again, gets back its height of 24.
      set { _tableLayoutPanelContent.SetRowVisible(_labelMandatoryClient, value, 24); }
    }

    public bool HasTagFilter { get { return _filterParts.Any(p => p.IsTagFilter); } }

    public void AddDatePeriods(params DatePeriod[] datePeriods)
    {
      _controlPeriodPicker.AddDatePeriods(datePeriods);
      _controlPeriodPicker.AutoSelect = true;
    }

    [AddData(AddDataEnum.OnlyChoose)]
    public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
    {
      Condition.ArgumentIsNotNull(mandatoryClients, "mandatoryClients");

      _comboBoxMandatoryClient.Add(mandatoryClients.Available());
    }

    public void AddTags(Tuple<String, String>[] tags)
    {
      _knownTags = tags;

      _controlFirstFilter.AddTags(_knownTags);
    }

    public IEnumerable<AccountingCircleDataFilterData> GetFilterDatas()
    {
      // Every part must be processable; the button is enabled under the same condition.
      Condition.IsValidOperationIf(_filterParts.All(fp => fp.CanProcess));
      
      var result = _filterParts.Select(f => f.GetFilterConditions()).ToList();

      // A single part is returned as it is, so its boolean term is not cleared.
      if (result.IsSingle()) 
        return result;

      return RearrangeBooleanTerm(result);
    }

    public void Set(AccountingCircle[] accountingCircles)
    {
      Condition.ArgumentIsNotNull(accountingCircles, "accountingCircles");
      
      // All circles must belong to the same client, because the combo box can show only one.
      Condition.IsValidOperationIf(accountingCircles.Select(c => c.MandatoryClient).Distinct().IsSingle(), "different mandatories");

      _comboBoxMandatoryClient.Selected = accountingCircles.Select(c => c.MandatoryClient).Distinct().Single();

      // The period becomes the span from the earliest to the latest accounting date among the
      // given circles.
      _controlPeriodPicker.Begin = accountingCircles.Min(c => c.AccountingDate);
      _controlPeriodPicker.End = accountingCircles.Max(c => c.AccountingDate);

      // ...damit hier nicht noch was verändert wird
      Source = accountingCircles;
      _comboBoxMandatoryClient.Enabled = false;
      _controlPeriodPicker.Enabled = false;
    }


    private void ButtonSearch_Click(object sender, EventArgs e)
    {
      // The button is disabled while the event handlers run synchronously, and enabled again
      // afterwards.
      _buttonSearch.Enabled = false;

      if (Source.Any())
        OnDemandFilterAccountingCircles();
      else
        OnDemandSearchAccountingCircles();
      
      _buttonSearch.Enabled = true;
    }

    private void ComboBoxMandatoryClient_Changed(object sender, EventArgs e)
    {
      UpdateButtonAndStatus();
    }

    private void ControlFilter_DemandAddFilter(object sender, EventArgs e)
    {
      ((ControlFilterPartAccountingCircleData)sender).CustomizeAfterAddFilterTriggered();

      var controlFilterPartData = CreateControlFilterPart();

      controlFilterPartData.CustomizeAfterCreated();
      controlFilterPartData.DemandAddFilter += ControlFilter_DemandAddFilter;
      controlFilterPartData.DemandRemoveFilter += ControlFilter_DemandRemoveFilter;
      controlFilterPartData.Changed += (a,b) => UpdateButtonAndStatus();

      _filterParts.Add(controlFilterPartData);

      UpdateButtonAndStatus();
    }

    private void ControlFilter_DemandRemoveFilter(object sender, EventArgs e)
    {
      var controlFilter = (ControlFilterPartAccountingCircleData)sender;
      
      controlFilter.DemandAddFilter -= ControlFilter_DemandAddFilter;
      controlFilter.DemandRemoveFilter -= ControlFilter_DemandRemoveFilter;

      // This is checked before removal: removing any part other than the last leaves a gap in the
      // table rows that must be closed.
      var needsToRearrange = !ReferenceEquals(controlFilter, _filterParts.Last());

      _filterParts.Remove(controlFilter);

      controlFilter.Dispose();

      if (needsToRearrange)
        RearrangeControlsFilterPart();

      // Whichever part now ends the list is told it is last, even when it was already last.
      _filterParts.Last().CustomizeAsLastFilter();

      UpdateButtonAndStatus();
    }

    private ControlFilterPartAccountingCircleData CreateControlFilterPart()
    {
      var controlFilter = new ControlFilterPartAccountingCircleData() { Name = GetNameByTimestamp() };

      SuspendLayout();
      // The row is computed before the new part joins `_filterParts`; with one existing part, the
      // new one lands in row 5, spanning rows 5 and 6.
      _tableLayoutPanelContent.Controls.Add(controlFilter, 1, (_filterParts.Count * 2) + 3);
      _tableLayoutPanelContent.SetColumnSpan(controlFilter, 3);
      controlFilter.ContextMain = null;
      controlFilter.DefaultContextMenuStrip = null;
      controlFilter.Dock = DockStyle.Fill;
      controlFilter.LabelWidth = 94;
      _controlFirstFilter.Location = new System.Drawing.Point(104, (_filterParts.Count - 48) + 72);
      controlFilter.Margin = new Padding(0);
      _tableLayoutPanelContent.SetRowSpan(controlFilter, 2);
      controlFilter.Size = new System.Drawing.Size(570, 48);
      // With one existing part, the new part's tab index is 5, so it follows the first filter's 4.
      controlFilter.TabIndex = 4 + _filterParts.Count;
      ResumeLayout();


      controlFilter.AddTags(_knownTags);

      return controlFilter;
    }

    private string GetNameByTimestamp()
    {
      var splittedData = DateTime.Now.ToShortTimeString().Split(':', ' ');

      // The short time string's parts are joined without ':' or spaces, so 14:05 gives "t_1405".
      return "t_" + String.Concat(splittedData);
    }

    private void OnDemandFilterAccountingCircles()
    {
      if (DemandFilterAccountingCircles != null)
        DemandFilterAccountingCircles(this, EventArgs.Empty);
    }

    private void OnDemandSearchAccountingCircles()
    {
      if (DemandSearchAccountingCircles != null)
        DemandSearchAccountingCircles(this, EventArgs.Empty);
    }

    private IEnumerable<AccountingCircleDataFilterData> RearrangeBooleanTerm(List<AccountingCircleDataFilterData> filterDatas)
    {
      // The loop runs from the end so that each entry copies its predecessor's term before that
      // term is overwritten. For terms A, B, C the result is NotAssigned, A, B, so each entry
      // carries the term its preceding part held.
      for (int i = filterDatas.Count - 1; i >= 1; i--)
      {
        filterDatas[i].BooleanTerm = filterDatas[i - 1].BooleanTerm;
      }

      filterDatas[0].BooleanTerm = BooleanTerm.NotAssigned;

      return filterDatas;
    }

    private void RearrangeControlsFilterPart()
    {
      // Index 0 keeps row 3 from the designer; the part at index i moves to row i*2+3, so index 2
      // goes to row 7.
      for(int i = 1; i < _filterParts.Count; i++) 
        _tableLayoutPanelContent.SetRow(_filterParts[i], (i * 2) + 3);
    }

    private void UpdateButtonAndStatus()
    {
      _buttonSearch.Enabled = MandatoryClient != null && _controlPeriodPicker.DatePeriod != null && _filterParts.All(f => f.CanProcess);
    }
  }
}
