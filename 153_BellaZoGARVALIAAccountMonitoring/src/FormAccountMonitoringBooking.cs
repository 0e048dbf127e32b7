/*
 * Hosts a booking control and an optional change-in-value base panel in a window that books an
 * open item of a monitoring account into assessment schemas. The caller fills it with a Set
 * overload and handles three Demand events: DemandBook carries the booking values, and the other
 * two ask the caller for balances. Change events from both child controls route through
 * UpdateStatus, which re-evaluates the two booking buttons and picks one status message. The
 * checkbox that reveals the change-in-value panel is switched on or off by
 * SetEnabledCheckBoxChangeInValueBase whenever the booking control's savable state changes, and
 * the panel is pre-filled from the activation amount and accounting date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.GARVALIA.Lib;

using M = BellaZo.GARVALIA.AccountMonitoringBooking;
using P = BellaZo.GARVALIA.AccountMonitoringBooking.Properties.Resources;

namespace BellaZo.GARVALIA.AccountMonitoringBooking
{
    public class FormAccountMonitoringBooking : FormStandard
    {
        private IContainer components;
        private Panel _panelBottom;
        private Button _buttonFinish;
        private Button _buttonBookRepeat;
        private Button _buttonBookFinish;
        private SplitContainer _splitContainerChangeInValueBase;
        private CheckBox _checkBoxChangeInValueBase;
        private GroupBox _groupBoxChangeInValueBase;
        private ControlChangeInValueBase _controlChangeInValueBase;
        private ControlAccountMonitoringBooking _controlBooking;

        /// <summary>
        /// Raised with the selected existing assessment item so a handler can supply its balance;
        /// the public Set(decimal, DateTime) overload adds such a balance to the activation values.
        /// </summary>
        public event EventHandler<TypedEventArgs<IAssessmentItemBase>> DemandBalanceAssessmentItem;
        /// <summary>
        /// Raised with the booking control's open item after a repeat booking, so the handler can
        /// reload balances through one of the Set overloads.
        /// </summary>
        public event EventHandler<TypedEventArgs<IOpenItemAccount>> DemandBalancesOpenItem;
        /// <summary>
        /// Carries the booking control's activation values; raised by both booking buttons before
        /// they close or reset the form.
        /// </summary>
        public event EventHandler<TypedEventArgs<BookingValuesActivation>> DemandBook;

        /// <summary>
        /// Filled by each list-taking Set overload with only the balances that have an assessment.
        /// It also supplies the schemas for the all-schemes check in
        /// SetEnabledCheckBoxChangeInValueBase.
        /// </summary>
        private readonly List<SimpleBalance> _balances = new List<SimpleBalance>();

        public FormAccountMonitoringBooking()
        {
            InitializeComponent();

            Shown += FormAccountMonitoringBooking_Shown;

            // Routing child-control events to UpdateStatus keeps the button states and the status
            // text in step with every edit.
            _controlBooking.Changed += ControlBooking_Changed;

            _buttonBookFinish.Click += ButtonBookFinish_Click;
            _buttonBookRepeat.Click += ButtonBookRepeat_Click;

            _buttonFinish.Click += (a, b) => Close();

            _checkBoxChangeInValueBase.CheckedChanged += CheckBoxChangeInValueBase_CheckedChanged;

            _controlChangeInValueBase.Changed += ControlChangeInValueBase_Changed;

            _controlBooking.SavableStateChanged += ControlBooking_SavableStateChanged;
            _controlBooking.ActivationDateChanged += ControlBooking_ActivationDateChanged;
            _controlBooking.ActivationAmountChanged += ControlBooking_ActivationAmountChanged;

            // The checkbox starts unchecked and disabled. Only the booking control turning
            // savable, through SetEnabledCheckBoxChangeInValueBase, can enable it.
            _checkBoxChangeInValueBase.Checked = false;
            _checkBoxChangeInValueBase.Enabled = false;
        }

        /// <summary>
        /// The following read-only properties forward straight to the two child controls, so event
        /// handlers can read the entered values from the form.
        /// </summary>
        public IChangeInValueBase ChangeInValueBase => _controlChangeInValueBase.ChangeInValueBase;

        public bool IsAssessmentItemValid => _controlBooking.IsAssessmentItemValid;

        public bool IsAssessmentSchemaSelected => _controlBooking.SelectedAssessmentSchema != null;

        public bool IsChangeInValueBaseAssignment => _checkBoxChangeInValueBase.Checked;

        public bool IsExistingAssessmentItemSelected => _controlBooking.IsExistingAssessmentItemSelected;

        public bool IsNewAssessmentItemSelected => _controlBooking.IsNewAssessmentItemSelected;

        public bool IsNewAssessmentItemSubordinateSelected => _controlBooking.IsNewAssessmentItemSubordinateSelected;

        public IAssessmentItemBase SelectedAssessmentItem => _controlBooking.SelectedAssessmentItem;

        public Assessment SelectedAssessmentSchema => _controlBooking.SelectedAssessmentSchema;

        public AccountClass ValueAssessmentItemAccountClass => _controlBooking.ValueAssessmentItemAccountClass;

        public ContainerType ValueAssessmentItemContainerType => _controlBooking.ValueContainerType;

        public string ValueAssessmentItemDescription => _controlBooking.ValueAssessmentItemDescription;

        public bool ValueAssessmentItemIsCreateInventoryCard => _controlBooking.ValueAssessmentItemIsCreateInventoryCard;

        public string ValueAssessmentItemName => _controlBooking.ValueAssessmentItemName;

        public string ValueAssessmentItemNumber => _controlBooking.ValueAssessmentItemNumber;

        public DateTime? ValueAutomaticClosingBegin => _controlBooking.ValueAutomaticClosingBegin;

        public IFunctionConfiguration ValueAutomaticClosingFunctionConfiguration => _controlBooking.ValueAutomaticClosingFunctionConfiguration;

        public DateTime ValueChangeInValueBegin => _controlChangeInValueBase.ValueStartingDate;

        public IFunctionConfiguration ValueChangeInValueFunctionConfiguration => _controlChangeInValueBase.ValueFunctionConfiguration;

        public string ValueChangeInValueNotice => _controlChangeInValueBase.ValueNotice;

        public short ValueChangeInValuePeriods => _controlChangeInValueBase.ValuePeriods;

        public decimal ValueChangeInValueStartingAmount => _controlChangeInValueBase.ValueStartingAmount;

        public bool ValueIsAutomaticClosing => _controlBooking.ValueIsAutomaticClosing;

        private void OnDemandBalanceAssessmentItem()
        {
            // Does nothing unless a handler is attached and an existing item is selected, so a new
            // item never triggers a balance request.
            if (DemandBalanceAssessmentItem != null && IsExistingAssessmentItemSelected)
            {
                DemandBalanceAssessmentItem
                    .Invoke(this, new TypedEventArgs<IAssessmentItemBase>(SelectedAssessmentItem));
            }
        }

        private void OnDemandBalancesOpenItem()
        {
            DemandBalancesOpenItem?.Invoke(this, new TypedEventArgs<IOpenItemAccount>(_controlBooking.OpenItem));
        }

        private void OnDemandBook()
        {
            DemandBook?.Invoke(this, new TypedEventArgs<BookingValuesActivation>(_controlBooking.BookingValuesActivation));
        }

        private void ButtonBookFinish_Click(object sender, EventArgs e)
        {
            // Booking is raised before Close, so handlers still read the form's current values.
            OnDemandBook();

            Close();
        }

        private void ButtonBookRepeat_Click(object sender, EventArgs e)
        {
            // After booking, the schema is cleared and the change-in-value assignment unchecked to
            // prepare the next booking. Then the open item's balances are requested again.
            OnDemandBook();

            _controlBooking.SelectedAssessmentSchema = null;
            _checkBoxChangeInValueBase.Checked = false;

            OnDemandBalancesOpenItem();
        }

        private void CheckBoxChangeInValueBase_CheckedChanged(object sender, EventArgs e)
        {
            // Collapses or shows the panel to match the checkbox, then refreshes buttons and
            // status.
            ConfigureCheckBoxChangeInValueBase();
            UpdateStatus();
        }

        private void ControlBooking_ActivationAmountChanged(object sender, EventArgs e)
        {
            // Reacts only while the booking is savable. An existing item asks the caller for its
            // balance, while a new item takes the activation amount directly as the
            // change-in-value starting amount.
            if (_controlBooking.Savable)
            {
                if (IsExistingAssessmentItemSelected)
                {
                    OnDemandBalanceAssessmentItem();
                }
                else
                {
                    _controlChangeInValueBase.Set(_controlBooking.BookingValuesActivation.AmountActivation);
                }
            }
        }

        private void ControlBooking_ActivationDateChanged(object sender, EventArgs e)
        {
            // Same pattern as the amount handler, but for a new item only the change-in-value
            // begin is moved to the accounting date.
            if (_controlBooking.Savable)
            {
                if (IsExistingAssessmentItemSelected)
                {
                    OnDemandBalanceAssessmentItem();
                }
                else
                {
                    _controlChangeInValueBase.SetChangeInValueBegin(_controlBooking.BookingValuesActivation.AccountingDate);
                }
            }
        }

        private void ControlBooking_Changed(object sender, EventArgs e)
        {
            UpdateStatus();
        }

        private void ControlBooking_SavableStateChanged(object sender, EventArgs e)
        {
            // When an assignment is active and the booking stops being savable, unchecking raises
            // CheckedChanged (which collapses the panel). The enable rules and panel layout are
            // then re-applied.
            if (this.IsChangeInValueBaseAssignment && !_controlBooking.Savable)
            {
                _checkBoxChangeInValueBase.Checked = false;
                SetEnabledCheckBoxChangeInValueBase();
                ConfigureCheckBoxChangeInValueBase();
            }
            else if (!this.IsChangeInValueBaseAssignment && _controlBooking.Savable)
            {
                SetEnabledCheckBoxChangeInValueBase();

                if (IsExistingAssessmentItemSelected)
                {
                    OnDemandBalanceAssessmentItem();
                }
                else
                {
                    _controlChangeInValueBase.Set(_controlBooking.BookingValuesActivation.AmountActivation, _controlBooking.BookingValuesActivation.AccountingDate);
                }

                UpdateStatus();
            }
        }

        private void ControlChangeInValueBase_Changed(object sender, EventArgs e)
        {
            UpdateStatus();
        }

        private void FormAccountMonitoringBooking_Shown(object sender, EventArgs e)
        {
            _controlBooking.SetFocusToFirstControl();
        }

        public void Set(decimal amount, DateTime begin)
        {
            // Combines a caller-supplied balance with the activation values: the amount is their
            // sum (100 plus an activation of 250 gives 350), and the begin is the later of the two
            // dates.
            amount += _controlBooking.BookingValuesActivation.AmountActivation;
            begin = begin > _controlBooking.BookingValuesActivation.AccountingDate ? begin : _controlBooking.BookingValuesActivation.AccountingDate;

            _controlChangeInValueBase.Set(amount, begin);
        }

        public void Set(IOpenItemAccount openItem, IEnumerable<SimpleBalance> balances, Dictionary<Assessment, DateTime> dateSuggestions, IProceeding proceeding, IMainAccount accountMonitoring, Assessment selectedAssessmentSchema, IAssessmentItemBase selectedAssessmentItem)
        {
            Condition.ArgumentIsNotNull(openItem, nameof(openItem));
            Condition.ArgumentIsNotNull(balances, nameof(balances));
            Condition.ArgumentsAreNotNull(balances, nameof(balances), null);
            Condition.ArgumentIsNotNull(dateSuggestions, nameof(dateSuggestions));
            Condition.ArgumentIsNotNull(proceeding, nameof(proceeding));
            Condition.ArgumentIsNotNull(accountMonitoring, nameof(accountMonitoring));

            // Balances without an assessment are dropped here, so _balances holds only balances
            // that have a schema.
            _balances.Clear();

            _balances.AddRange(
                balances.Where(
                    b => b.Assessment != null));

            // With no schema given, the first kept balance's schema is used. First throws
            // InvalidOperationException if no balance has an assessment.
            if (selectedAssessmentSchema == null)
            {
                selectedAssessmentSchema = _balances.First().Assessment;
            }

            // Syncs the panel's collapsed state with the checkbox before the booking control is
            // filled.
            ConfigureCheckBoxChangeInValueBase();

            // ToArray hands the booking control its own array, so later refills of _balances do
            // not change what it holds.
            _controlBooking.Set(openItem, _balances.ToArray(), dateSuggestions, proceeding, accountMonitoring, selectedAssessmentSchema, selectedAssessmentItem);
            _controlChangeInValueBase.Set(proceeding);
        }

        /// <summary>
        /// Lighter refill that passes a newly created assessment item to the booking control. It
        /// does not touch the change-in-value panel or the checkbox.
        /// </summary>
        public void Set(IOpenItemAccount openItem, IEnumerable<SimpleBalance> balances, IAssessmentItemBase createdAssessmentItem)
        {
            Condition.ArgumentIsNotNull(openItem, nameof(openItem));
            Condition.ArgumentsAreNotNull(balances, nameof(balances), "balances.Any(b => b == null)");

            _balances.Clear();

            _balances.AddRange(
                balances.Where(
                    b => b.Assessment != null));

            _controlBooking.Set(openItem, _balances.ToArray(), createdAssessmentItem);
        }

        private void ConfigureCheckBoxChangeInValueBase()
        {
            // The change-in-value panel is visible only while the assignment is checked.
            _splitContainerChangeInValueBase.Panel2Collapsed = !IsChangeInValueBaseAssignment;

            UpdateStatus();
        }

        private void SetEnabledCheckBoxChangeInValueBase()
        {
            // The checkbox stays enabled only if every rule passes. An invalid item or missing
            // schema disables it. A subordinate item, whether existing or new, also disables it.
            var enabled = true;

            var assessmentItem = SelectedAssessmentItem;

            if (!IsAssessmentItemValid || !IsAssessmentSchemaSelected)
            {
                enabled = false;
            }

            if (enabled)
            {
                if ((IsExistingAssessmentItemSelected && SelectedAssessmentItem.IsSubordinate) || IsNewAssessmentItemSubordinateSelected)
                {
                    enabled = false;
                }
            }

            // An existing item that already has a change-in-value base also disables it. The check
            // uses every kept balance's schema when booking for all schemes, and only the selected
            // schema otherwise.
            if (enabled && IsExistingAssessmentItemSelected)
            {
                var hasChangeInValueBase = _controlBooking.IsPerformForAllAssessmentSchemes ?
                    assessmentItem.HasAnyChangeInValueBase(_balances.Select(b => b.Assessment)) :
                    assessmentItem.HasChangeInValueBase(this.SelectedAssessmentSchema);

                if (hasChangeInValueBase)
                {
                    enabled = false;
                }
            }

            _checkBoxChangeInValueBase.Enabled = enabled;
        }

        private void UpdateStatus()
        {
            UpdateStatusButtons();
            UpdateStatusForm();
        }

        private void UpdateStatusButtons()
        {
            // Booking and closing needs a savable booking, plus a savable change-in-value panel
            // when the assignment is checked.
            _buttonBookFinish.Enabled = _controlBooking.Savable && (this.IsChangeInValueBaseAssignment ? _controlChangeInValueBase.Savable : true);
            // Booking and continuing is offered only when booking for a single schema, with no
            // change-in-value assignment, and while the booking is savable.
            _buttonBookRepeat.Enabled = !_controlBooking.IsPerformForAllAssessmentSchemes && !this.IsChangeInValueBaseAssignment && _controlBooking.Savable && (this.IsChangeInValueBaseAssignment ? _controlChangeInValueBase.Savable : true);
        }

        private void UpdateStatusForm()
        {
            // Checks run in a fixed order and the first failing one sets the status, so earlier
            // checks hide later ones. For example, a missing item number is reported before a
            // missing name.
            if (IsExistingAssessmentItemSelected && SelectedAssessmentItem == null)
            {
                Status = P.StatusMissingAssessmentItem;
            }
            else if (IsNewAssessmentItemSubordinateSelected && SelectedAssessmentItem == null)
            {
                Status = P.StatusMissingParentAesmentItem;
            }
            else if (!_controlBooking.IsAssessmentItemNumberAssigned)
            {
                Status = P.StatusMissingNumberAssessmentItem;
            }
            else if (!_controlBooking.IsAssessmentItemNumberValid)
            {
                Status = P.StatusAssessmentItemNumberNotUnique;
            }
            else if (!_controlBooking.IsAssessmentItemNameAssigned)
            {
                Status = P.StatusMissingNameAssessmentItem;
            }
            else if (_controlBooking.IsNewAssessmentItemSubordinateSelected && _controlBooking.ValueIsAutomaticClosing && !_controlBooking.IsAutomaticClosingBeginAssigned)
            {
                Status = P.StatusMissingBeginAutomaticClosing;
            }
            else if (_controlBooking.IsNewAssessmentItemSubordinateSelected && _controlBooking.ValueIsAutomaticClosing && !_controlBooking.IsAutomaticClosingFunctionConfigurationAssigned)
            {
                Status = P.StatusMissingFunctionConfigurationAutomaticClosing;
            }
            else if (_controlBooking.IsNewAssessmentItemSubordinateSelected && _controlBooking.ValueIsAutomaticClosing && !_controlBooking.IsAutomaticClosingBeginValid)
            {
                Status = P.StatusInvalidBeginAutomaticClosing;
            }
            else if (!_controlBooking.IsAssessmentItemAccountClassSelected)
            {
                Status = P.StatusMissingAssessmentItemAccountClass;
            }
            else if (!_controlBooking.IsAssessmentSchemaSelected)
            {
                Status = P.StatusMissingAssessmentSchema;
            }
            else if (!_controlBooking.IsFunctionConfigurationSelected)
            {
                Status = P.StatusMissingFunctionConfiguration;
            }
            else if (!_controlBooking.IsAccountingDateValid)
            {
                // An invalid accounting date shows the booking control's own not-savable message
                // instead of a resource text.
                Status = _controlBooking.StatusNotSavable;
            }
            else if (!_controlBooking.AreAccountingAmountsValid)
            {
                Status = P.StatusInvalidAccountingAmounts;
            }
            else if (this.IsChangeInValueBaseAssignment && !_controlChangeInValueBase.IsBeginValid)
            {
                Status = P.StatusMissingChangeInValueBegin;
            }
            else if (this.IsChangeInValueBaseAssignment && !_controlChangeInValueBase.IsPeriodsAssigned)
            {
                Status = P.StatusMissingChangeInValuePeriods;
            }
            else if (this.IsChangeInValueBaseAssignment && !_controlChangeInValueBase.IsChangeInValueMethodSelected)
            {
                Status = P.StatusMissingChangeInValueMethod;
            }
            else if (this.IsChangeInValueBaseAssignment && _controlChangeInValueBase.Savable)
            {
                Status = P.StatusRedadyExtended;
            }
            else
            {
                Status = P.StatusReady;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the component container only during explicit disposal, and only if one was
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the booking control is docked at the top and the split container
        /// fills the rest, with the checkbox in its fixed first panel and the change-in-value group
        /// in the second. The buttons sit in the bottom panel, and both booking buttons start
        /// disabled until UpdateStatusButtons enables them.
        /// </summary>
        private void InitializeComponent()
        {
            _panelBottom = new System.Windows.Forms.Panel();
            _buttonBookFinish = new System.Windows.Forms.Button();
            _buttonFinish = new System.Windows.Forms.Button();
            _buttonBookRepeat = new System.Windows.Forms.Button();
            _splitContainerChangeInValueBase = new System.Windows.Forms.SplitContainer();
            _checkBoxChangeInValueBase = new System.Windows.Forms.CheckBox();
            _groupBoxChangeInValueBase = new System.Windows.Forms.GroupBox();
            _controlChangeInValueBase = new BellaZo.GARVALIA.Lib.ControlChangeInValueBase();
            _controlBooking = new M.ControlAccountMonitoringBooking();
            _panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_splitContainerChangeInValueBase).BeginInit();
            _splitContainerChangeInValueBase.Panel1.SuspendLayout();
            _splitContainerChangeInValueBase.Panel2.SuspendLayout();
            _splitContainerChangeInValueBase.SuspendLayout();
            _groupBoxChangeInValueBase.SuspendLayout();
            this.SuspendLayout();
            //
            // _panelBottom
            //
            _panelBottom.Controls.Add(_buttonBookFinish);
            _panelBottom.Controls.Add(_buttonFinish);
            _panelBottom.Controls.Add(_buttonBookRepeat);
            _panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            _panelBottom.Location = new System.Drawing.Point(5, 687);
            _panelBottom.Name = "_panelBottom";
            _panelBottom.Size = new System.Drawing.Size(895, 40);
            _panelBottom.TabIndex = 7;
            //
            // _buttonBookFinish
            //
            _buttonBookFinish.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            _buttonBookFinish.Enabled = false;
            _buttonBookFinish.FlatStyle = System.Windows.Forms.FlatStyle.System;
            _buttonBookFinish.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _buttonBookFinish.Location = new System.Drawing.Point(587, 8);
            _buttonBookFinish.Name = "_buttonBookFinish";
            _buttonBookFinish.Size = new System.Drawing.Size(96, 24);
            _buttonBookFinish.TabIndex = 7;
            _buttonBookFinish.Text = "Buchen schließen";
            //
            // _buttonFinish
            //
            _buttonFinish.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            _buttonFinish.FlatStyle = System.Windows.Forms.FlatStyle.System;
            _buttonFinish.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _buttonFinish.Location = new System.Drawing.Point(791, 8);
            _buttonFinish.Name = "_buttonFinish";
            _buttonFinish.Size = new System.Drawing.Size(96, 24);
            _buttonFinish.TabIndex = 9;
            _buttonFinish.Text = "Beenden";
            //
            // _buttonBookRepeat
            //
            _buttonBookRepeat.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            _buttonBookRepeat.Enabled = false;
            _buttonBookRepeat.FlatStyle = System.Windows.Forms.FlatStyle.System;
            _buttonBookRepeat.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _buttonBookRepeat.Location = new System.Drawing.Point(689, 8);
            _buttonBookRepeat.Name = "_buttonBookRepeat";
            _buttonBookRepeat.Size = new System.Drawing.Size(96, 24);
            _buttonBookRepeat.TabIndex = 8;
            _buttonBookRepeat.Text = "Buchen weiter";
            //
            // _splitContainerChangeInValueBase
            //
            _splitContainerChangeInValueBase.Dock = System.Windows.Forms.DockStyle.Fill;
            _splitContainerChangeInValueBase.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            _splitContainerChangeInValueBase.IsSplitterFixed = true;
            _splitContainerChangeInValueBase.Location = new System.Drawing.Point(5, 438);
            _splitContainerChangeInValueBase.Name = "_splitContainerChangeInValueBase";
            _splitContainerChangeInValueBase.Orientation = System.Windows.Forms.Orientation.Horizontal;
            //
            // _splitContainerChangeInValueBase.Panel1
            //
            _splitContainerChangeInValueBase.Panel1.Controls.Add(_checkBoxChangeInValueBase);
            //
            // _splitContainerChangeInValueBase.Panel2
            //
            _splitContainerChangeInValueBase.Panel2.Controls.Add(_groupBoxChangeInValueBase);
            _splitContainerChangeInValueBase.Size = new System.Drawing.Size(895, 249);
            _splitContainerChangeInValueBase.SplitterDistance = 25;
            _splitContainerChangeInValueBase.SplitterWidth = 3;
            _splitContainerChangeInValueBase.TabIndex = 13;
            //
            // _checkBoxChangeInValueBase
            //
            _checkBoxChangeInValueBase.AutoSize = true;
            _checkBoxChangeInValueBase.Location = new System.Drawing.Point(10, 5);
            _checkBoxChangeInValueBase.Name = "_checkBoxChangeInValueBase";
            _checkBoxChangeInValueBase.Size = new System.Drawing.Size(216, 17);
            _checkBoxChangeInValueBase.TabIndex = 0;
            _checkBoxChangeInValueBase.Text = "Basiswerte für Wertänderung zuweisen?";
            _checkBoxChangeInValueBase.UseVisualStyleBackColor = true;
            //
            // _groupBoxChangeInValueBase
            //
            _groupBoxChangeInValueBase.Controls.Add(_controlChangeInValueBase);
            _groupBoxChangeInValueBase.Dock = System.Windows.Forms.DockStyle.Fill;
            _groupBoxChangeInValueBase.ForeColor = System.Drawing.SystemColors.ControlText;
            _groupBoxChangeInValueBase.Location = new System.Drawing.Point(0, 0);
            _groupBoxChangeInValueBase.Name = "_groupBoxChangeInValueBase";
            _groupBoxChangeInValueBase.Size = new System.Drawing.Size(895, 221);
            _groupBoxChangeInValueBase.TabIndex = 0;
            _groupBoxChangeInValueBase.TabStop = false;
            _groupBoxChangeInValueBase.Text = "Basiswerte für Wertänderung";
            //
            // _controlChangeInValueBase
            //
            _controlChangeInValueBase.ChangeInValueBase = null;
            _controlChangeInValueBase.ContextMain = null;
            _controlChangeInValueBase.DefaultContextMenuStrip = null;
            _controlChangeInValueBase.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlChangeInValueBase.ForeColor = System.Drawing.SystemColors.ControlText;
            _controlChangeInValueBase.Location = new System.Drawing.Point(3, 16);
            _controlChangeInValueBase.Name = "_controlChangeInValueBase";
            _controlChangeInValueBase.Size = new System.Drawing.Size(889, 202);
            _controlChangeInValueBase.TabIndex = 1;
            //
            // _controlBooking
            //
            _controlBooking.ContextMain = null;
            _controlBooking.DefaultContextMenuStrip = null;
            _controlBooking.Dock = System.Windows.Forms.DockStyle.Top;
            _controlBooking.Location = new System.Drawing.Point(5, 5);
            _controlBooking.Name = "_controlBooking";
            _controlBooking.SelectedAssessmentSchema = null;
            _controlBooking.Size = new System.Drawing.Size(895, 433);
            _controlBooking.TabIndex = 12;
            //
            // FormAccountMonitoringBooking
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(908, 749);
            this.Controls.Add(_splitContainerChangeInValueBase);
            this.Controls.Add(_controlBooking);
            this.Controls.Add(_panelBottom);
            this.MinimumSize = new System.Drawing.Size(916, 776);
            this.Name = "FormAccountMonitoringBooking";
            this.Padding = new System.Windows.Forms.Padding(5, 5, 8, 0);
            this.Text = "Überwachungskonto: Übernahme in Verfahren";
            this.Controls.SetChildIndex(_panelBottom, 0);
            this.Controls.SetChildIndex(_controlBooking, 0);
            this.Controls.SetChildIndex(_splitContainerChangeInValueBase, 0);
            _panelBottom.ResumeLayout(false);
            _splitContainerChangeInValueBase.Panel1.ResumeLayout(false);
            _splitContainerChangeInValueBase.Panel1.PerformLayout();
            _splitContainerChangeInValueBase.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_splitContainerChangeInValueBase).EndInit();
            _splitContainerChangeInValueBase.ResumeLayout(false);
            _groupBoxChangeInValueBase.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
