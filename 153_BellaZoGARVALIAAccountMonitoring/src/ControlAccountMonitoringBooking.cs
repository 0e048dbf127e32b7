/*
 * Collects what is needed to book an open item's balance against an assessment item: the item
 * preselection, an assessment schema (or all schemas at once), a function configuration, a date,
 * an amount with its difference, and texts. The public Set overloads load the proceeding, function
 * configurations and amount units, then the private Set refills _balances, the all-schemas
 * checkbox and the schema combo, and selects a schema. A schema change resets date and amounts
 * from _dateSuggestions and the matching balance. Sub-control changes are routed into OnChanged,
 * and the control's own Changed handler compares Savable with the cached _isSavable to raise
 * SavableStateChanged only on transitions. Reading Savable also rewrites StatusNotSavable through
 * IsAccountingDateValid.
 */
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.GARVALIA.AccountMonitoringBooking
{
	/// <summary>
	/// Description of ControlAccountMonitoringBooking.
	/// </summary>
	public partial class ControlAccountMonitoringBooking : BellaZo.MelnoFen.Lib.ControlStandard
	{
		#region member

		#region private
		/// <summary>
		/// Last Savable value reported; starts false, so the first time Savable becomes true
		/// SavableStateChanged is raised.
		/// </summary>
		private bool _isSavable;
		/// <summary>
		/// Suggested booking date per assessment schema, replaced by reference in the public Set; a
		/// DateTime.MinValue entry means no suggestion, and the indexer in
		/// InitializeControlAccountingDate throws KeyNotFoundException for a schema with no entry.
		/// </summary>
		private Dictionary<Assessment, DateTime> _dateSuggestions = new Dictionary<Assessment, DateTime>();
		/// <summary>
		/// Balances of the current open item, refilled by the private Set with only those that have
		/// an Assessment; they feed the schema combo, SelectedBalance and whether the all-schemas
		/// checkbox is offered.
		/// </summary>
		private readonly List<SimpleBalance> _balances = new List<SimpleBalance>();

        #endregion private

        #endregion member

        #region constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public ControlAccountMonitoringBooking()
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			InitializeComponent();
			
			// Handlers are attached only after InitializeComponent, so the values assigned in the
			// designer do not reach them.
			_controlAssessmentItemPreSelection.PreselectionChanged += ControlAssessmentItemPreSelectionPreSelectionChanged;
            _controlAssessmentItemPreSelection.Changed += ControlAssessmentItemPreSelectionChanged;

            _checkboxMultipleAssessments.CheckedChanged += CheckboxMultipleAssessments_CheckedChanged;
            _comboBoxAssessmentSchema.Changed += ComboBoxAssessmentSchema_Changed;
            _comboBoxFunctionConfiguration.Changed += ComboBoxFunctionConfiguration_Changed;
            _controlDatePickerAccountingDate.Changed += ControlDatePickerAccountingDate_Changed;
			_controlAccountingAmount.Changed += ControlAccountingAmount_Changed;			
			_controlAccountingAmountDifference.Changed += ControlAccountingAmountDifference_Changed;
			// Listening to its own Changed lets every OnChanged call re-evaluate Savable.
			this.Changed += ControlAccountMonitoringBooking_Changed;
        }

        #endregion constructor

        #region public

        #region event

        /// <summary>
        /// Raised by the amount handler before OnChanged, so listeners see the new amount first.
        /// </summary>
        public event EventHandler ActivationAmountChanged;
		public event EventHandler ActivationDateChanged;
		public event EventHandler SavableStateChanged;

        #endregion event
        #region property

        /// <summary>
        /// False without a balance for the selected schema or when both amounts are zero; otherwise
        /// the booked total must not overshoot the balance in the balance's own sign direction.
        /// </summary>
        public bool AreAccountingAmountsValid
		{
			get
			{
				#region initial condition

				if (SelectedBalance == null)
				{
					return false;
				}

				if (_controlAccountingAmount.Value == 0 && _controlAccountingAmountDifference.Value == 0)
				{
                    return false;
				}

				#endregion initial condition

				// Example: balance 100, amount 80, difference 20 leaves 0, valid; difference 30
				// leaves -10, invalid. Balance -50 with amount -50 and difference 0 leaves 0,
				// valid.
				var remainingBalance = decimal.Subtract(SelectedBalance.Amount, (_controlAccountingAmount.Value + _controlAccountingAmountDifference.Value));
				return SelectedBalance.Amount >= 0 ? remainingBalance >= 0 : remainingBalance <= 0;
			}
		}

		/// <summary>
		/// Snapshot of the form for the booking; SelectedBalance is dereferenced, so a schema with
		/// a matching balance must be selected, an empty date becomes DateTime.MinValue and both
		/// texts are trimmed.
		/// </summary>
		public BookingValuesActivation BookingValuesActivation
		{
			get
			{
				return new BookingValuesActivation(OpenItem,
				                                   SelectedBalance.Amount,
				                                   SelectedAssessmentItem,
				                                   SelectedAssessmentSchema,
				                                   SelectedFunctionConfiguration,
				                                   _controlDatePickerAccountingDate.Date ?? DateTime.MinValue,
				                                   _controlAccountingAmount.Value,
				                                   _controlAccountingAmountDifference.Value,
				                                   _textBoxAccountingText.Text.Trim(),
				                                   _textBoxAccountingMemo.Text.Trim(),
				                                   _checkboxMultipleAssessments.CheckState == CheckState.Checked);
			}
		}

		/// <summary>
		/// Not a pure check: it clears StatusNotSavable and then stores the message of the first
		/// rule that fails. The date must exist and lie strictly after the client's finish date and
		/// lock date, so a date equal to either fails.
		/// </summary>
		public bool IsAccountingDateValid
		{
			get
			{
				StatusNotSavable = string.Empty;
				
				if (!_controlDatePickerAccountingDate.IsDateValid)
				{
					StatusNotSavable = Properties.Resources.StatusMissingPeriodDate;
					return false;
				}
				
				var dateActivation = _controlDatePickerAccountingDate.Date.Value;
				
				if (dateActivation <= Proceeding.MandatoryClient.DateFinish)
				{
					StatusNotSavable = string.Format(Properties.Resources.StatusInjuresDateFinish, Proceeding.MandatoryClient.DateFinish.ToShortDateString());
					return false;
				}
				
				if (dateActivation <= Proceeding.MandatoryClient.DateLock)
				{
					StatusNotSavable = string.Format(Properties.Resources.StatusInjuresDateLock, Proceeding.MandatoryClient.DateLock.ToShortDateString());
					return false;
				}
				
				// The following change-in-value lookup needs a schema, so an existing item without
				// one is rejected here.
				if (IsExistingAssessmentItemSelected && !IsAssessmentSchemaSelected)
				{
					StatusNotSavable = Properties.Resources.StatusMissingAssessmentSchema;
					return false;
				}
				
				if (IsExistingAssessmentItemSelected)
				{
					// In all-schemas mode SelectedAssessmentSchema is the first balance's schema,
					// so only its last change-in-value date is compared.
					var dateLastChangeInValue = SelectedAssessmentItem.GetChangeInValueLastDate(SelectedAssessmentSchema);
					if (dateActivation <= dateLastChangeInValue)
					{
						StatusNotSavable = string.Format(Properties.Resources.StatusInjuresLastChangeInValueDate, dateLastChangeInValue.ToShortDateString(), SelectedAssessmentSchema);
						return false;
					}
				}
				else if (IsNewAssessmentItemSelected || IsNewAssessmentItemSubordinateSelected)
				{
					// A new item or new subordinate item has no change-in-value history, so only
					// the client dates apply.
					return true;
				}
				else
				{
					// Reached when the preselection holds neither an existing nor a new item.
					StatusNotSavable = Properties.Resources.StatusInvalidPeriodDate;
					return false;
				}

                return true;
			}
		}

		public bool IsAssessmentItemAccountClassSelected
		{
			get { return _controlAssessmentItemPreSelection.IsAccountClassSelected; }
		}
		
		public bool IsAssessmentItemNameAssigned
		{
			get { return _controlAssessmentItemPreSelection.IsNameAssigned; }
		}

		public bool IsAssessmentItemNumberAssigned
		{
			get { return _controlAssessmentItemPreSelection.IsNumberAssigned; }
		}

		public bool IsAssessmentItemNumberValid
		{
			get { return _controlAssessmentItemPreSelection.IsNumberValid; }
		}

		public bool IsAssessmentItemValid
		{
			get { return _controlAssessmentItemPreSelection.Savable; }
		}

		/// <summary>
		/// A checked all-schemas box counts as a selection even though the combo is then cleared
		/// and disabled.
		/// </summary>
		public bool IsAssessmentSchemaSelected
		{
			get
			{
				return _checkboxMultipleAssessments.Checked || _comboBoxAssessmentSchema.Selected != null;
			}
		}

		public bool IsAutomaticClosingBeginAssigned
		{
			get { return _controlAssessmentItemPreSelection.IsAutomaticClosingBeginAssigned; }
		}

		public bool IsAutomaticClosingBeginValid
		{
			get { return _controlAssessmentItemPreSelection.IsAutomaticClosingBeginValid; }
		}

		public bool IsAutomaticClosingFunctionConfigurationAssigned
		{
			get { return _controlAssessmentItemPreSelection.IsAutomaticClosingFunctionConfigurationAssigned; }
		}

		public bool IsExistingAssessmentItemSelected
		{
			get { return _controlAssessmentItemPreSelection.IsExistingSelected; }
		}

		public bool IsFunctionConfigurationSelected
		{
			get { return _comboBoxFunctionConfiguration.Selected != null; }
		}

		public bool IsNewAssessmentItemSelected
		{
			get { return _controlAssessmentItemPreSelection.IsNewSelected; }
		}


		public bool IsNewAssessmentItemSubordinateSelected
		{
			get { return _controlAssessmentItemPreSelection.IsNewSubordinateSelected; }
		}

		public bool IsPerformForAllAssessmentSchemes
		{
			get { return _checkboxMultipleAssessments.Checked; }
		}

		/// <summary>
		/// Assigned by the private Set; BookingValuesActivation passes it on.
		/// </summary>
		public IOpenItemAccount OpenItem { get; private set; }

		/// <summary>
		/// Same preselection proceeding as SelectedProceeding; both are only available after Set
		/// has passed the proceeding to the preselection.
		/// </summary>
		private IProceeding Proceeding
		{
			get { return _controlAssessmentItemPreSelection.Proceeding; }
		}

		/// <summary>
		/// The &amp;&amp; chain short-circuits, so IsAccountingDateValid, which writes
		/// StatusNotSavable, runs only after preselection, schema and function configuration pass,
		/// and the amounts are checked last.
		/// </summary>
		public override bool Savable
		{
			get
			{
				return _controlAssessmentItemPreSelection.Savable &&
						IsAssessmentSchemaSelected &&
						IsFunctionConfigurationSelected &&
						IsAccountingDateValid &&
						AreAccountingAmountsValid;
			}
		}
		
		public IAssessmentItemBase SelectedAssessmentItem
		{
			get { return _controlAssessmentItemPreSelection.SelectedAssessmentItem; }
		}

		/// <summary>
		/// Null without a selection, the combo's choice in single mode, and the first balance's
		/// schema in all-schemas mode.
		/// </summary>
		public Assessment SelectedAssessmentSchema
		{
			get
			{
				if (!IsAssessmentSchemaSelected)
				{
					return null;
				}

				if (!_checkboxMultipleAssessments.Checked)
				{
					return _comboBoxAssessmentSchema.Selected as Assessment;
				}

				return _balances.Select(b => b.Assessment).First();
			}
			set
			{
				if (value == null)
				{
					_comboBoxAssessmentSchema.SelectedIndex = -1;
					return;
				}

				// The current combo items are copied to test membership, so a schema the combo
				// does not offer clears the selection instead of being selected.
				var assessmentSchemes = new List<INumberNameDescriptionObject>();
				_comboBoxAssessmentSchema.CopyValues(assessmentSchemes);
				
				if (assessmentSchemes.Contains(value))
				{
					_comboBoxAssessmentSchema.Selected = value;
				}
				else
				{
					_comboBoxAssessmentSchema.SelectedIndex = -1;
				}
			}
		}
		
		/// <summary>
		/// Null when no schema counts as selected or no balance has an Assessment equal by == to
		/// the selected schema.
		/// </summary>
		private SimpleBalance SelectedBalance
		{
			get
			{
				return !IsAssessmentSchemaSelected ? null : _balances.FirstOrDefault(b => b.Assessment == SelectedAssessmentSchema);
			}
		}

		private IFunctionConfiguration SelectedFunctionConfiguration
		{
			get { return _comboBoxFunctionConfiguration.Selected as IFunctionConfiguration; }
		}

		private IProceeding SelectedProceeding
		{
			get { return _controlAssessmentItemPreSelection.Proceeding; }
		}

		/// <summary>
		/// The Value properties below pass through the preselection's input for a new assessment
		/// item.
		/// </summary>
		public AccountClass ValueAssessmentItemAccountClass
		{
			get { return _controlAssessmentItemPreSelection.ValueAccountClass; }
		}

		public string ValueAssessmentItemDescription
		{
			get { return _controlAssessmentItemPreSelection.ValueDescription; }
		}
		
		public bool ValueAssessmentItemIsCreateInventoryCard
		{
			get { return _controlAssessmentItemPreSelection.ValueIsCreateInventoryCard; }
		}

		public string ValueAssessmentItemName
		{
			get { return _controlAssessmentItemPreSelection.ValueName; }
		}

		public string ValueAssessmentItemNumber
		{
			get { return _controlAssessmentItemPreSelection.ValueNumber; }
		}

		public DateTime? ValueAutomaticClosingBegin
		{
			get { return _controlAssessmentItemPreSelection.ValueAutomaticClosingBegin; }
		}

		public IFunctionConfiguration ValueAutomaticClosingFunctionConfiguration
		{
			get { return _controlAssessmentItemPreSelection.ValueAutomaticClosingFunctionConfiguration; }
		}
		
		public ContainerType ValueContainerType
		{
			get { return _controlAssessmentItemPreSelection.ValueContainerType; }
		}

		public bool ValueIsAutomaticClosing
		{
			get { return _controlAssessmentItemPreSelection.ValueIsAutomaticClosing; }
		}
		
		#endregion property

		#region method
		
        /// <summary>
        /// Trigger the ActivationAmountChanged event and the Changed event.
        /// </summary>
        private void OnActivationAmountChanged()
        {
			// The specific event is raised before the general OnChanged, so listeners of
			// ActivationAmountChanged react before Savable is re-evaluated.
			if(ActivationAmountChanged != null)
			{
				ActivationAmountChanged(this, EventArgs.Empty);
			}
			OnChanged();
		}

        /// <summary>
        /// Trigger the ActivationDateChanged event and the Changed event.
        /// </summary>
        private void OnActivationDateChanged()
        {
			if(ActivationDateChanged != null)
			{
				ActivationDateChanged(this, EventArgs.Empty);
			}
			OnChanged();
		}

        /// <summary>
        /// Trigger the SavableStateChanged event.
        /// </summary>
        private void OnSavableStateChanged()
        {
			// Called only from the Changed handler when Savable differs from the cached value.
			if(SavableStateChanged != null)
			{
				SavableStateChanged(this, EventArgs.Empty);
			}
		}

        /// <summary>
        /// Set the _comboBoxAssessmentSchema to empty, if multiple Assessments in case booking is activated.
        /// </summary>
        private void CheckboxMultipleAssessments_CheckedChanged(object sender, EventArgs e)
        {
            // Checking disables the combo and clears its selection; unchecking re-enables it and
            // selects the first balance's schema.
            _comboBoxAssessmentSchema.Enabled = !_checkboxMultipleAssessments.Checked;
			_comboBoxAssessmentSchema.Selected = _comboBoxAssessmentSchema.Enabled ? _balances.Select(b => b.Assessment).FirstOrDefault() : null;
			OnChanged();
		}

		/// <summary>
		/// Update visible controls on TableLayoutPanelBookingAssignment.
		/// </summary>
		private void UpdateVisibleControlsOnTableLayoutPanelBookingAssignment()
		{
            // Row 0 holds the checkbox; when it is not offered the row becomes AutoSize and the
            // box is hidden so the row takes no space, otherwise the 24 pixel height is restored.
            if (_checkboxMultipleAssessments.Enabled)
			{
                _tableLayoutPanelBookingAssignment.RowStyles[0].SizeType = SizeType.Absolute;
				_tableLayoutPanelBookingAssignment.RowStyles[0].Height = 24;
                _checkboxMultipleAssessments.Visible = true;
            }
			else
			{
                _tableLayoutPanelBookingAssignment.RowStyles[0].SizeType = SizeType.AutoSize;
                _checkboxMultipleAssessments.Visible = false;
			}
		}

        /// <summary>
        /// Initialize ControlAccountingDate and the AccountingAmounts; eventhandler for the Event Changed on ComboBoxAssessmentSchema.
        /// </summary>
        private void ComboBoxAssessmentSchema_Changed(object sender, EventArgs e)
		{
			// Date and amounts are reset from the new schema before the preselection and OnChanged
			// run, so the Savable check sees fresh values.
			InitializeControlAccountingDate();
			InitializeControlsAccountingAmount();

            if (IsAssessmentSchemaSelected)
            {
                // In all-schemas mode this hands the first balance's schema to the preselection.
                _controlAssessmentItemPreSelection.Set(SelectedAssessmentSchema);
            }

            OnChanged();
        }

		/// <summary>
		/// Eventhandler for Event Changed on _comboBoxFunctionConfiguration raising the Changed event.
		/// </summary>
		private void ComboBoxFunctionConfiguration_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// Eventhandler for ControlAccountingAmount
        /// </summary>
        private void ControlAccountingAmount_Changed(object sender, EventArgs e)
        {
			// The difference takes the rest of the balance: typing 70 against a balance of 100
			// sets the difference to 30, leaving a remainder of 0. Without a balance the
			// difference is left as it is.
			if (SelectedBalance != null)
			{
				var difference = decimal.Subtract(SelectedBalance.Amount, _controlAccountingAmount.Value);
				_controlAccountingAmountDifference.Value = difference;
			}

			OnActivationAmountChanged();
        }
        
        /// <summary>
        /// Eventhandler for ControlAccountingAmountDifference
        /// </summary>
        private void ControlAccountingAmountDifference_Changed(object sender, EventArgs e)
        {
			OnChanged();
        }
        
        /// <summary>
        /// Eventhandler for Event Changed on ControlAccountMonitoringBooking resulting in changing the savable state.
        /// </summary>
        private void ControlAccountMonitoringBooking_Changed(object sender, EventArgs e)
		{
			// Savable is read here and again on assignment, and each read rewrites
			// StatusNotSavable.
			if (Savable != _isSavable)
			{
				_isSavable = Savable;
				OnSavableStateChanged();
			}
		}

		/// <summary>
		/// Eventhandler for Event Changed on ControlAssessmentItemPreSelection.
		/// </summary>
		private void ControlAssessmentItemPreSelectionChanged(object sender, EventArgs e)
		{
			// A new preselection can change whether all-schemas mode is allowed, so the checkbox
			// is reconfigured before OnChanged.
			ConfigureCheckboxMultipleAssessments();
			OnChanged();
		}

		/// <summary>
		/// Eventhandler for Event ControlAssessmentItemPreSelectionPreSelectionChanged raised by _controlAssessmentItemPreSelection.
		/// </summary>
		private void ControlAssessmentItemPreSelectionPreSelectionChanged(object sender, EventArgs e)
		{
			// The mode is captured first: if ConfigureCheckboxMultipleAssessments unchecks the
			// box, its CheckedChanged handler already calls OnChanged, so it is called here only
			// when the mode stayed the same.
			var value = IsPerformForAllAssessmentSchemes;

			ConfigureCheckboxMultipleAssessments();

			if (value == IsPerformForAllAssessmentSchemes)
			{
				OnChanged();
			}
		}

		/// <summary>
		/// Eventhandler for Event Changed on _controlDatePickerAccounting resulting in raising the ActivationDateChanged event.
		/// </summary>
		private void ControlDatePickerAccountingDate_Changed(object sender, EventArgs e)
		{
			OnActivationDateChanged();
		}

		/// <summary>
        /// Set the Proceeding in the _controlAssessmentItemPreSelection and reset OpenItem & _comboBoxAssessmentSchema.
        /// </summary>
        /// <param name="proceeding">IProceeding.</param>
        public void Set(IOpenItemAccount openItem, SimpleBalance[] balances, Dictionary<Assessment, DateTime> dateSuggestions, IProceeding proceeding, IMainAccount accountMonitoring, Assessment selectedAssessmentSchema, IAssessmentItemBase selectedAssessmentItem)
		{
			// All arguments except selectedAssessmentItem must be non-null; balances is also
			// checked for null elements.
			Condition.ArgumentIsNotNull(openItem, "openItem");
			Condition.ArgumentIsNotNull(balances, "balances");
			Condition.ArgumentsAreNotNull(balances, "balances");
			Condition.ArgumentIsNotNull(dateSuggestions, "dateSuggestions");
			Condition.ArgumentIsNotNull(proceeding, "proceeding");
			Condition.ArgumentIsNotNull(accountMonitoring, "accountMonitoring");
			Condition.ArgumentIsNotNull(selectedAssessmentSchema, "selectedAssessmentSchema");

			// The dictionary is kept by reference, not copied.
			_dateSuggestions = dateSuggestions;
			// When the account monitoring is unique in the proceeding the container class comes
			// from its first available account configuration; otherwise every container class is
			// allowed.
			var containerClass = proceeding.IsUniqueAccountMonitoring(accountMonitoring) ? proceeding.GetAvailableAccountConfigurationsWithAccountMonitoring(accountMonitoring).First().ContainerClass : ContainerClass.All;
			// The proceeding must reach the preselection before
			// ConfigureComboBoxFunctionConfiguration, which reads it through SelectedProceeding.
			_controlAssessmentItemPreSelection.Set(proceeding, selectedAssessmentSchema, containerClass);

			if (selectedAssessmentItem != null)
			{
				_controlAssessmentItemPreSelection.SelectedAssessmentItem = selectedAssessmentItem;
			}
			
			ConfigureComboBoxFunctionConfiguration(accountMonitoring);

			// Both amount controls show the proceeding's accounting unit.
			_controlAccountingAmount.Unit = proceeding.AccountingUnit;
			_controlAccountingAmountDifference.Unit = proceeding.AccountingUnit;

			Set(openItem, balances, selectedAssessmentSchema);
		}
		
		/// <summary>
		/// Set the open item and balances and select the first assessment schema with an amount other than zero.
		/// </summary>
		/// <param name="assessmentItem"></param>
		public void Set(IOpenItemAccount openItem, SimpleBalance[] balances, IAssessmentItemBase assessmentItem)
		{
			Condition.ArgumentIsNotNull(openItem, "openItem");
			Condition.ArgumentIsNotNull(balances, "balances");
			Condition.ArgumentsAreNotNull(balances, "balances");

			// Computed from the unfiltered array, so a null Assessment can be returned here, which
			// the SelectedAssessmentSchema setter treats as clearing the selection.
			var firstAssessment = GetFirstAssessmentSchema(balances);

			if (assessmentItem != null)
			{
				// Without an item the preselection keeps its current selection.
				_controlAssessmentItemPreSelection.SelectedAssessmentItem = assessmentItem;
			}

			Set(openItem, balances, firstAssessment);
		}

        /// <summary>
        /// Safe set focus to the first visible control.
        /// </summary>
        public void SetFocusToFirstControl()
		{
			_controlAssessmentItemPreSelection.Focus();
		}

		/// <summary>
		/// Configure checkbox to allow handling multiple assessments of this open item.
		/// </summary>
		private void ConfigureCheckboxMultipleAssessments()
		{
			// All-schemas mode is only offered when every balance has the amount of the first one:
			// 100 and 100 keep it, 100 and 80 drop it.
			var multipleAssessments = _balances.AreMultiple();
			if (multipleAssessments)
			{
				var compareTo = _balances.First().Amount;
				var differ = _balances.Where(b => !b.Equals(compareTo)).Any(b => b.Amount != compareTo);
				if (differ)
				{
					multipleAssessments = false;
				}
			}
			
			// A new subordinate item with automatic closing additionally needs a selected parent
			// item, a valid closing begin and parent change-in-value bases that agree across the
			// schemas.
			if (multipleAssessments && IsNewAssessmentItemSubordinateSelected && ValueIsAutomaticClosing)
			{
				if (SelectedAssessmentItem == null || !IsAutomaticClosingBeginAssigned || !IsAutomaticClosingBeginValid || !ValidateChangeInValueBaseParentAssessmentItem())
				{
					multipleAssessments = false;
				}
			}

			_checkboxMultipleAssessments.Enabled = multipleAssessments;

			// Unchecking here fires CheckedChanged, which re-enables the combo and selects the
			// first schema.
			if (!multipleAssessments && _checkboxMultipleAssessments.Checked)
			{
				_checkboxMultipleAssessments.Checked = false;
			}

			UpdateVisibleControlsOnTableLayoutPanelBookingAssignment();
		}

		/// <summary>
		/// Fill _comboBoxFunctionConfiguration with the non-periodical function configurations of the selected proceeding and the account monitoring.
		/// </summary>
		private void ConfigureComboBoxFunctionConfiguration(IMainAccount accountMonitoring)
		{
			// Keeps function configurations of this proceeding and this account monitoring,
			// comparing both with ==, that do not work periodically.
			Predicate<IFunctionConfiguration> filterActionFunctionConfigurations = fc => fc.AccountConfiguration.Proceeding == SelectedProceeding && fc.AccountConfiguration.AccountMonitoring == accountMonitoring && !fc.IsPeriodicalWorking;

			foreach (var functionConfiguration in SelectedProceeding.GetFunctionConfigurations(filterActionFunctionConfigurations))
			{
				_comboBoxFunctionConfiguration.Add(functionConfiguration, functionConfiguration.Name);
			}
		}
		
		/// <summary>
        /// Fill the combobox with items.
        /// </summary>
        /// <param name="assessmentSchemes">IEnumerable<<see cref="Assessment">Assessment</see>></param>
		private void ConfigureComboBoxAssessmentSchema(IEnumerable<Assessment> assessmentSchemes)
		{
			// The current items are copied only to see whether any exist; the combo is cleared
			// only then, before the new schemas are added.
			var assessmentSchemesOld = new List<Assessment>();
			_comboBoxAssessmentSchema.CopyValues(assessmentSchemesOld);

			if (assessmentSchemesOld.Any())
			{
				_comboBoxAssessmentSchema.Clear();
			}
			_comboBoxAssessmentSchema.Add(assessmentSchemes);
        }
		
		/// <summary>
        /// Initialize ControlAccountingDate using the date suggestions created during activation.
        /// </summary>
        private void InitializeControlAccountingDate()
		{
			if (IsAssessmentSchemaSelected)
            {
            	// A DateTime.MinValue suggestion leaves the date empty, which
            	// IsAccountingDateValid reports as a missing date.
            	_controlDatePickerAccountingDate.Date = _dateSuggestions[SelectedAssessmentSchema] == DateTime.MinValue ? (DateTime?)null : _dateSuggestions[SelectedAssessmentSchema];
			}
			else
			{
				_controlDatePickerAccountingDate.Date = null;
			}
		}

		/// <summary>
        /// Initialize ControlAccountingAmount.
        /// </summary>
        private void InitializeControlsAccountingAmount()
        {
			// The amount defaults to the full balance with no difference, e.g. balance 250 gives
			// amount 250 and difference 0; without a balance both are 0, which
			// AreAccountingAmountsValid rejects.
			_controlAccountingAmount.Value = SelectedBalance?.Amount ?? 0;
			_controlAccountingAmountDifference.Value = 0;
        }
		
		/// <summary>
        /// Set the open item and balances and configure the controls accordingly.
        /// </summary>
        private void Set(IOpenItemAccount openItem, IEnumerable<SimpleBalance> balances, Assessment selectedAssessmentSchema)
        {
            OpenItem = openItem;

			_balances.Clear();
            // Balances without an Assessment are dropped, so they never show up as schemas or
            // match SelectedBalance.
            _balances.AddRange(balances.Where(b => b.Assessment != null));
            
            // The checkbox state is computed from the new balances before the schema combo is
            // refilled.
            ConfigureCheckboxMultipleAssessments();
			ConfigureComboBoxAssessmentSchema(_balances.Select(b => b.Assessment));
			
			if (IsNewAssessmentItemSelected || IsNewAssessmentItemSubordinateSelected)
			{
				// A new item or new subordinate item starts with the open item's name.
				_controlAssessmentItemPreSelection.ValueName = OpenItem.Name;
			}
			
			// Selecting last means the combo already holds the new schemas when the setter tests
			// membership.
			SelectedAssessmentSchema = selectedAssessmentSchema;
		}

		/// <summary>
		/// Validate new added assessment item change in value base of the ancestor when change in value base creation is active and parent assessment item has same setup for change in value base.
		/// </summary>
		/// <returns>bool</returns>
		private bool ValidateChangeInValueBaseParentAssessmentItem()
		{
			// The schemas offered in the combo are the ones whose change-in-value bases must
			// agree.
			var assessmentSchemes = new List<Assessment>();
			_comboBoxAssessmentSchema.CopyValues(assessmentSchemes);
			
			var parent = SelectedAssessmentItem as IAssessmentItem;
			// Valid only if the selected item is an IAssessmentItem, at least one schema exists
			// and the item has a change-in-value base for each.
			var valid = parent != null && assessmentSchemes.Any() && assessmentSchemes.All(parent.HasChangeInValueBase);

			if (valid)
			{
				var changeInValueBase = parent.GetChangeInValueBase(assessmentSchemes.First());
				foreach (var assessmentSchema in assessmentSchemes)
				{
					var cVB = parent.GetChangeInValueBase(assessmentSchema);
					// A base that differs from the first still passes if its next begin date,
					// periods and plugin id all match the first one's.
					if (!cVB.Equals(changeInValueBase))
					{
						if (parent.GetChangeInValueBeginNextDateBegin(cVB.AssessmentSchema) != parent.GetChangeInValueBeginNextDateBegin(changeInValueBase.AssessmentSchema) ||
							cVB.Periods != changeInValueBase.Periods ||
							cVB.PluginId != changeInValueBase.PluginId)
						{
							valid = false;
							break;
						}
					}
				}
			}
			
			return valid;
		}

		/// <summary>
        /// Get first not zero assessment schema.
        /// </summary>
        /// <param name="balances"></param>
        /// <returns></returns>
		private static Assessment GetFirstAssessmentSchema(SimpleBalance[] balances)
        {
            // Example: amounts 0, 50, 20 pick the second schema; all zero picks the first; an
            // empty array makes First throw.
            return balances.Any(b => b.Amount != 0) ? balances.First(b => b.Amount != 0).Assessment : balances.First().Assessment;
        }

        #endregion method

        #endregion public
    }
}
