/*
 * Dialog where the user picks a proceeding, an assessment schema, a persistence date, a document
 * date and a set of checked assessment items. A change of proceeding or schema in the navigator
 * clears the list. When both are then chosen, the form raises DemandUpdateView, and the list stays
 * empty until the owner passes balances to Set. The Add overloads and Set turn off navigator event
 * handling through a shared flag, so selections made in code do not clear or reload the list.
 * UpdateCanAccept decides whether OK is allowed, and the form formats the list's cells itself as
 * an ICustomFormatter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BellaZo.GARVALIA.Lib;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Globalization;
using System.Linq;
using BellaZo.GARVALIA.ChangeInValuePersistence.Properties;

namespace BellaZo.GARVALIA.ChangeInValuePersistence
{
  public partial class FormChangeInValuePersistence : FormDialog, ICustomFormatter
  {
    /// <summary>
    /// Raised after a navigator change that leaves both a proceeding and a schema selected.
    /// </summary>
    public event EventHandler DemandUpdateView;

    /// <summary>
    /// Balances per listed item. The keys are exactly the list rows, and the "fBalance" case of
    /// Format looks each row up here.
    /// </summary>
    private Dictionary<IAssessmentItem, FullBalance[]> _balances = new Dictionary<IAssessmentItem, FullBalance[]>();
    /// <summary>
    /// While false, navigator selection events are ignored, so filling or selecting through code
    /// neither clears the list nor raises DemandUpdateView.
    /// </summary>
    private bool _handleControlNavigatorSelectionChanged = true;

    public FormChangeInValuePersistence()
    {
      InitializeComponent();

      _controlNavigator.SelectedProceedingChanged += ControlNavigator_SelectedProceedingChanged;
      _controlNavigator.SelectedAssessmentSchemaChanged += ControlNavigator_SelectedAssessmentSchemaChanged;

      _controlDatePersistence.Changed += ControlDatePersistence_Changed;
      _controlListAssessmentItems.Changed += ControlListAssessmentItems_Changed;

      _toolStripMenuItemCheckAll.Click += ToolStripMenuItemCheckAll_Click;
      _toolStripMenuItemUncheckAll.Click += ToolStripMenuItemUncheckAll_Click;

      _toolStripMenuItemCheckSelected.Click += ToolStripMenuItemCheckSelected_Click;
      _toolStripMenuItemUncheckSelected.Click += ToolStripMenuItemUncheckSelected_Click;

      // With DialogResult None, clicking OK does not close the form by itself. ButtonOK_Click sets
      // OK only after the user confirms.
      _buttonOK.DialogResult = DialogResult.None;
      _buttonOK.Click += this.ButtonOK_Click;

      // The list calls Format on this form with each column's format name, such as "fNumber".
      _controlListAssessmentItems.Formatter = this;
    }

    private bool IsAssessmentSchemaSelected
    {
      get
      {
        return _controlNavigator.IsAssessmentSchemaSelected;
      }
    }

    private bool IsProceedingSelected
    {
      get
      {
        return _controlNavigator.IsProceedingSelected;
      }
    }

    public IEnumerable<IAssessmentItemBase> SelectedAssessmentItems
    {
      get
      {
        return _controlListAssessmentItems.GetChecked().Cast<IAssessmentItemBase>();
      }
    }

    public Assessment SelectedAssessmentSchema
    {
      get
      {
        return _controlNavigator.SelectedAssessmentSchema;
      }
    }

    public DateTime SelectedDatePersistenceTo
    {
      get
      {
        return _controlDatePersistence.SelectedDatePersistenceTo;
      }
    }

    public DateTime SelectedDocumentDate
    {
      get
      {
        return _controlDatePersistence.SelectedDocumentDate;
      }
    }

    public IProceeding SelectedProceeding
    {
      get
      {
        return _controlNavigator.SelectProceeding;
      }
    }

    /// <summary>
    /// The checks run in a fixed order and the first one that fails sets the status. For example,
    /// with no balances loaded the status reports missing data even when no proceeding is selected
    /// either.
    /// </summary>
    protected override void UpdateCanAccept()
    {
      if (_balances.None())
      {
        this.CanNotAccept(Resources.StatusNotRelevantData);
        return;
      }

      if (!IsProceedingSelected)
      {
        this.CanNotAccept(Resources.StatusMissingProceeding);
        return;
      }

      if (!IsAssessmentSchemaSelected)
      {
        this.CanNotAccept(Resources.StatusMissingAssessmentSchema);
        return;
      }

      if (!_controlDatePersistence.IsDatePersistenceToAssigned)
      {
        this.CanNotAccept(Resources.StatusMissingDatePersistenceTo);
        return;
      }

      if (!_controlDatePersistence.IsDocumentDateAssigned)
      {
        this.CanNotAccept(Resources.StatusMissingDocumentDate);
        return;
      }

      // At least one row must be checked.
      if (!SelectedAssessmentItems.Any())
      {
        this.CanNotAccept(Resources.StatusMissingAssessmentItem);
        return;
      }

      this.CanAccept(Resources.StatusReady);
    }

    private void Clear()
    {
      _balances.Clear();
      _controlListAssessmentItems.Clear();
    }

    private void OnDemandUpdateView()
    {
      DemandUpdateView?.Invoke(this, EventArgs.Empty);
    }

    private void ButtonOK_Click(object sender, EventArgs e)
    {
      // Button2 makes No the default, so pressing Enter does not start the persistence.
      if (MessageBox.Show(Resources.TextStartPersistence, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
      {
        this.DialogResult = DialogResult.OK;
      }
    }

    private void ControlDatePersistence_Changed(object sender, EventArgs e)
    {
      UpdateCanAccept();
    }

    private void ControlListAssessmentItems_Changed(object sender, EventArgs e)
    {
      UpdateCanAccept();
    }

    private void ControlNavigator_SelectedAssessmentSchemaChanged(object sender, EventArgs e)
    {
      if (!_handleControlNavigatorSelectionChanged)
        return;

      // UpdateView empties _balances, so the UpdateCanAccept call that follows reports missing
      // data until Set supplies new balances.
      UpdateView();
      UpdateCanAccept();
    }

    private void ControlNavigator_SelectedProceedingChanged(object sender, EventArgs e)
    {
      if (!_handleControlNavigatorSelectionChanged)
        return;

      UpdateView();
      UpdateCanAccept();
    }

    private void ToolStripMenuItemCheckAll_Click(object sender, EventArgs e)
    {
      _controlListAssessmentItems.BeginUpdate();
      // Passing every key of _balances checks every listed row.
      _controlListAssessmentItems.SetChecked(GetAssessmentItems());
      _controlListAssessmentItems.EndUpdate();
      UpdateCanAccept();
    }

    private void ToolStripMenuItemCheckSelected_Click(object sender, EventArgs e)
    {
      // GetSelected returns the highlighted rows. AddChecked adds them to the rows already
      // checked.
      var list = _controlListAssessmentItems.GetSelected();

      _controlListAssessmentItems.BeginUpdate();
      _controlListAssessmentItems.AddChecked(list);
      _controlListAssessmentItems.EndUpdate();
      UpdateCanAccept();
    }

    private void ToolStripMenuItemUncheckAll_Click(object sender, EventArgs e)
    {
      _controlListAssessmentItems.BeginUpdate();
      // An empty list unchecks every row.
      _controlListAssessmentItems.SetChecked(new List<object>());
      _controlListAssessmentItems.EndUpdate();
      UpdateCanAccept();
    }

    private void ToolStripMenuItemUncheckSelected_Click(object sender, EventArgs e)
    {
      var list = _controlListAssessmentItems.GetSelected();

      _controlListAssessmentItems.BeginUpdate();
      // Only the highlighted rows are unchecked; other checked rows stay checked.
      _controlListAssessmentItems.RemoveChecked(list);
      _controlListAssessmentItems.EndUpdate();
    }

    public void Add(IEnumerable<IProceeding> proceedings)
    {
      // The finally block turns handling back on even if the navigator throws. It sets the flag to
      // true rather than to its earlier value.
      _handleControlNavigatorSelectionChanged = false;
      try
      {
        _controlNavigator.Add(proceedings.ToArray());
      }
      finally
      {
        _handleControlNavigatorSelectionChanged = true;
      }
    }

    public void Add(IEnumerable<Assessment> assessments)
    {
      _handleControlNavigatorSelectionChanged = false;
      try
      {
        _controlNavigator.Add(assessments.ToArray());
      }
      finally
      {
        _handleControlNavigatorSelectionChanged = true;
      }
    }

    public string Format(string format, object arg, IFormatProvider formatProvider)
    {
      // Every row is a key of _balances, so every argument must be an IAssessmentItem.
      Condition.ArgumentIsType<IAssessmentItem>(arg, "arg");
      var item = (IAssessmentItem)arg;

      switch (format)
      {
        case "fNumber":
          {
            return item.Number;
          }

        case "fName":
          {
            return item.Name;
          }

        case "fChangeInValueLastDate":
          {
            // DateTime.MinValue stands for no change-in-value booking under the selected schema,
            // and a text is shown instead of a date.
            if (item.GetChangeInValueLastDate(this.SelectedAssessmentSchema) == DateTime.MinValue)
              return Resources.TextNoneBookings;

            return item.GetChangeInValueLastDate(this.SelectedAssessmentSchema).ToShortDateString();
          }

        case "fBalance":
          {
            // Sums Aggregate over all of the item's FullBalance entries and formats the result as
            // currency with two decimals in the current culture. For example, aggregates 100.5 and
            // 20 give 120.50. An item that is not a key throws KeyNotFoundException.
            return _balances[item].Sum(b => b.Aggregate).ToString("C2", CultureInfo.CurrentCulture);
          }

        default:
          // An unknown format name throws instead of showing an empty cell.
          throw new ArgumentException(string.Format(Lib.Properties.Resources.MessageInvalidFormat, format));
      }
    }

    public void Set(Assessment assessment, Dictionary<IAssessmentItem, FullBalance[]> values)
    {
      Condition.ArgumentIsNotNull(assessment, "assessment");
      Condition.ArgumentIsNotNull(values, "values");

      // Saves the previous value so the finally block restores it rather than forcing true.
      bool handleControlNavigatorSelectionChanged = _handleControlNavigatorSelectionChanged;
      _handleControlNavigatorSelectionChanged = false;

      this.Status = Resources.StatusBuildingView;
      try
      {
        // Single throws if values is empty or holds items of more than one proceeding, so values
        // must come from exactly one proceeding.
        _controlNavigator.SelectProceeding = values.Select(pair => pair.Key.Proceeding).Distinct().Single();
        _controlNavigator.SelectedAssessmentSchema = assessment;

        // Stores the caller's dictionary itself, so later changes the caller makes to it affect
        // Format and UpdateCanAccept.
        _balances = values;

        BuildListView();
      }
      finally
      {
        _handleControlNavigatorSelectionChanged = handleControlNavigatorSelectionChanged;
        this.Status = string.Empty;
      }
    }

    private void BuildListView()
    {
      // Clear and AddRange run between BeginUpdate and EndUpdate, so the list redraws once.
      _controlListAssessmentItems.BeginUpdate();
      _controlListAssessmentItems.Clear();
      _controlListAssessmentItems.AddRange(_balances.Keys);
      _controlListAssessmentItems.EndUpdate();
    }

    private void UpdateView()
    {
      // The list is cleared even when either selection is missing, so a half-filled navigator
      // shows an empty list.
      Clear();

      if (IsProceedingSelected && IsAssessmentSchemaSelected)
      {
        OnDemandUpdateView();
      }
    }

    private IEnumerable<IAssessmentItemBase> GetAssessmentItems()
    {
      // Every loaded item, used by the check-all menu entry.
      return _balances.Keys;
    }
  }
}
