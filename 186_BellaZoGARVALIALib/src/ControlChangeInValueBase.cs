/*
 * A WinForms user control for entering or editing a change in value: start date, number of
 * periods, rate percentage, method and a notice, beside a read-only starting amount that the host
 * supplies. Assigning ChangeInValueBase sets the proceeding, which fills the method list, then
 * loads the entity's values into the inputs or blanks them. User edits reach OnChanged through
 * Control_Changed unless _handleControlChangedEvent is false, which it is while values are loaded
 * in code. A start date change also raises DemandChangeInValueStartingAmount so the host can
 * answer with Set(decimal). Savable checks the inputs against the proceeding's mandatory client
 * dates, and Modified compares them with the loaded entity.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// Base control for creation and modification of a change in assessment value
    /// </summary>
    public class ControlChangeInValueBase : ControlStandard
    {
        /// <summary>
        /// The entity being edited; null means create mode (see IsModeCreate), and once set it
        /// cannot be reset to null through the property setter.
        /// </summary>
        private IChangeInValueBase _changeInValueBase;
        /// <summary>
        /// Supplies the amount unit, the method list and the mandatory client dates that
        /// IsBeginValid reads, so it must be set before IsBeginValid is evaluated with an assigned
        /// date.
        /// </summary>
        private IProceeding _proceeding;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _panelContent;
        private System.Windows.Forms.TextBox _textBoxNotice;
        private System.Windows.Forms.Label _labelNotice;
        private BellaZo.Base.Lib.ControlAccountingAmount _controlAmount;
        private System.Windows.Forms.Label _labelStartingValue;
        private System.Windows.Forms.Label _lbMonths;
        private System.Windows.Forms.NumericUpDown _numericUpDownPeriods;
        private System.Windows.Forms.Label _labelRatePercentage;
        private System.Windows.Forms.NumericUpDown _numericUpDownRatePercentage;
        private BellaZo.MelnoFen.Lib.ControlDatePicker _controlDatePickerBegin;
        private System.Windows.Forms.Label _labelChangeInValueMethod;
        private System.Windows.Forms.Label _labelAssessmentPeriods;
        private System.Windows.Forms.Label _labelDateBegin;
        private System.Windows.Forms.Label _labelNextPeriod;
        private System.Windows.Forms.TextBox _textBoxNextPeriod;
        private BellaZo.MelnoFen.Lib.ComboBoxMelnoFen _comboBoxChangeInValueMethod;
        /// <summary>
        /// Gate for change notifications: set to false while inputs are filled in code so that
        /// loading does not look like a user edit.
        /// </summary>
        private bool _handleControlChangedEvent = true;
        /// <summary>
        /// DateTime.MinValue stands for no planned next period; IsChangeInValueNextPeriodAvailable
        /// tests against it.
        /// </summary>
        private DateTime _nextPeriod = DateTime.MinValue;

        /// <summary>
        /// Raised when the start date has been changed by user.
        /// </summary>
        public event System.EventHandler DemandChangeInValueStartingAmount;

        /// <summary>
        /// Initializes a new instance of ControlChangeInValueBase class.
        /// </summary>
        public ControlChangeInValueBase()
            : base()
        {
            this.InitializeComponent();

            // The next period row stays hidden until SetChangeInValueNextPeriod receives a real
            // date.
            this.SetControlsNextPeriodVisible(false);
            // The date picker has its own handler because a date change must also ask the host for
            // a new starting amount.
            this._controlDatePickerBegin.Changed += this.ControlDatePickerBegin_Changed;
            this._numericUpDownPeriods.Enter += this.NumericUpDownPeriods_Enter;
            this._numericUpDownPeriods.ValueChanged += this.Control_Changed;
            this._numericUpDownRatePercentage.ValueChanged += this.Control_Changed;
            this._comboBoxChangeInValueMethod.Enter += this.ComboBoxChangeInValueMethod_Enter;
            this._comboBoxChangeInValueMethod.SelectedChanged += this.Control_Changed;
            // The amount control is not wired here; it is filled only through Set and
            // InitializeControl and is read-only from the designer.
            this._textBoxNotice.TextChanged += this.Control_Changed;
        }
        /// <summary>
        /// Assessment of assessment item
        /// </summary>
        public BellaZo.Base.Lib.Assessment AssessmentSchema
        {
            get 
            {
                // Null until an entity has been assigned.
                if (this._changeInValueBase == null)
                    return null;
                else
                    return this._changeInValueBase.AssessmentSchema;
            }
        }
        /// <summary>
        /// Changes in value
        /// </summary>
        public IChangeInValueBase ChangeInValueBase
        {
            get { return this._changeInValueBase; }
            set
            {
                // A new non-null entity switches the proceeding, registers its assessment item in
                // Context and reloads the inputs. The same instance only reloads, which discards
                // unsaved edits. Null is ignored.
                if (value != null && value != this._changeInValueBase)
                {
                    this._changeInValueBase = value;
                    // Must run before InitializeControl so the method list already holds the
                    // entity's FunctionConfiguration when it is selected; throws
                    // ArgumentNullException if the item has no proceeding.
                    this.Set(this._changeInValueBase.AssessmentItem.Proceeding);
                    this.Context.Add<IAssessmentItemBase>(this._changeInValueBase.AssessmentItem);

                    this.InitializeControl();
                }
                else if (value != null && value == this._changeInValueBase)
                    this.InitializeControl();
            }
        }
        /// <summary>
        /// Is the amount valid for acceptance? The amount is initially assigned when the assessment date is assigned.
        /// </summary>
        public bool IsAmountValid
        {
            // Zero counts as missing; Clear and InitializeControl leave 0 until the host supplies
            // an amount, so the control stays unsavable until then.
            get { return this._controlAmount.Value != 0; }
        }
        /// <summary>
        /// Is begin of assessment assigned?
        /// </summary>
        public bool IsBeginAssigned
        {
            get { return this._controlDatePickerBegin.Date.HasValue; }
        }
        /// <summary>
        /// Is begin of assessment valid for acceptance?
        /// </summary>
        public bool IsBeginValid
        {
            get 
            {
                // Checked in order, and each failure stores its message in StatusNotSavable as a
                // side effect. If a begin is on or before both DateFinish and DateLock, the finish
                // message wins. When a next planned period exists, both date checks are skipped
                // and any assigned begin passes.
                if (!this.IsBeginAssigned)
                    return false;
                else if (!this.IsChangeInValueNextPeriodAvailable 
                    && this.ValueStartingDate <= this._proceeding.MandatoryClient.DateFinish)
                {
                    this.StatusNotSavable = BellaZo.GARVALIA.Lib.Properties.Resources.StatusChangeInValueBeginLessThanMandatoryClientDateFinish;
                    return false;
                }
                else if (!this.IsChangeInValueNextPeriodAvailable
                    && this.ValueStartingDate <= this._proceeding.MandatoryClient.DateLock)
                {
                    this.StatusNotSavable = BellaZo.GARVALIA.Lib.Properties.Resources.StatusChangeInValueBeginLessThanMandatoryClientLock;
                    return false;
                }
                else
                    return true; 
            }
        }
        /// <summary>
        /// Is change in value method selected for acceptance?
        /// </summary>
        public bool IsChangeInValueMethodSelected
        {
            get { return this._comboBoxChangeInValueMethod.Selected != null; }
        }
        /// <summary>
        /// Planned assessment exists?
        /// </summary>
        private bool IsChangeInValueNextPeriodAvailable
        {
            // True once SetChangeInValueNextPeriod has received a date later than
            // DateTime.MinValue.
            get { return this._nextPeriod > DateTime.MinValue; }
        }
        private bool IsModeCreate
        {
            get { return this._changeInValueBase == null; }
        }
        /// <summary>
        /// Is the number of periods valid for acceptance?
        /// </summary>
        public bool IsPeriodsAssigned
        {
            // The designer caps this input at 600, so the valid range is 1 to 600.
            get { return this._numericUpDownPeriods.Value > 0; }
        }
        /// <summary>
        /// One or more values have been modified.
        /// </summary>
        /// <returns>Value indicating the currently controls changed state</returns>
        public override bool Modified
        {
            get
            {
                // In create mode this always returns false. Otherwise any difference between an
                // input and the entity's Begin, Periods, RatePercentage, FunctionConfiguration or
                // Notice counts; the method is compared by reference.
                if (!this.IsModeCreate)
                    return (this._controlDatePickerBegin.Date != this._changeInValueBase.Begin
                        || Convert.ToInt16(this._numericUpDownPeriods.Value) != this._changeInValueBase.Periods
                        || this.ValueRatePercentage != this._changeInValueBase.RatePercentage
                        || (this._comboBoxChangeInValueMethod.Selected as IFunctionConfiguration) != this._changeInValueBase.FunctionConfiguration
                        || this._textBoxNotice.Text != this._changeInValueBase.Notice);
                return false;
            }
        }
        /// <summary>
        /// Control's property ReadOnly
        /// </summary>
        [DefaultValue(false)]
        public virtual bool ReadOnly
        {
            // The getter reads only the date picker. The setter leaves the amount and next period
            // boxes alone; the designer makes both of them read-only.
            get { return this._controlDatePickerBegin.ReadOnly; }
            set
            {
                this._controlDatePickerBegin.ReadOnly = value;
                this._numericUpDownPeriods.ReadOnly = value;
                this._numericUpDownRatePercentage.ReadOnly = value;
                this._comboBoxChangeInValueMethod.ReadOnly = value;
                this._textBoxNotice.ReadOnly = value;
            }
        }
        /// <summary>
        /// All necessary data has been assigned, ready for acceptance.
        /// </summary>
        public override bool Savable
        {
            // Because && evaluates left to right, IsBeginValid runs first on every read and
            // refreshes StatusNotSavable before the other checks.
            get { return this.IsBeginValid && this.IsAmountValid && this.IsPeriodsAssigned && this.IsChangeInValueMethodSelected; }
        }
        /// <summary>
        /// The start date of the valuation
        /// </summary>
        public DateTime ValueStartingDate
        {
            get
            {
                // A missing date yields default(DateTime), which equals DateTime.MinValue;
                // IsBeginValid checks IsBeginAssigned before it uses this value.
                if (this._controlDatePickerBegin.Date == null)
                    return new DateTime();
                else
                    return (DateTime)this._controlDatePickerBegin.Date;
            }
        }
        /// <summary>
        /// The <see cref="IFunctionConfiguration"/> of the change in value method.
        /// </summary>
        public IFunctionConfiguration ValueFunctionConfiguration
        {
            get { return this._comboBoxChangeInValueMethod.Selected as IFunctionConfiguration; }
        }
        /// <summary>
        /// A remark.
        /// </summary>
        public string ValueNotice
        {
            get
            {
                // Leading and trailing white space is dropped from the returned value.
                return this._textBoxNotice.Text.Trim();
            }
        }
        /// <summary>
        /// Number of assessment periods
        /// </summary>
        public short ValuePeriods
        {
            get { return Convert.ToInt16(this._numericUpDownPeriods.Value); }
        }
        /// <summary>
        /// The yearly rate in percent of the methods that work with a rate (e.g. the geometric
        /// degressive depreciation).
        /// </summary>
        public short ValueRatePercentage
        {
            // The designer sets no Maximum here, so the NumericUpDown default range of 0 to 100
            // applies.
            get { return Convert.ToInt16(this._numericUpDownRatePercentage.Value); }
        }
        /// <summary>
        /// The value at the beginning of the assessment.
        /// </summary>
        public decimal ValueStartingAmount
        {
            get 
            {
                return this._controlAmount.Value; 
            }
        }

        /// <summary>
        /// Clear the control's data.
        /// </summary>
        public override void Clear()
        {
            // These assignments run with the change gate open, so they can raise Changed, and the
            // date can raise DemandChangeInValueStartingAmount. In create mode the rate, amount
            // and notice are not reset.
            this._controlDatePickerBegin.Date = new DateTime?(DateTime.Today);
            this._numericUpDownPeriods.Value = 0;
            // FirstOrDefault returns null when the list is empty, which leaves
            // IsChangeInValueMethodSelected false.
            this._comboBoxChangeInValueMethod.Selected = this._comboBoxChangeInValueMethod.GetValues<IFunctionConfiguration>().FirstOrDefault();
            // In modification mode the previous values must be restored.
            if (!this.IsModeCreate)
                this.InitializeControl();
        }

        /// <summary>
        /// Raises the <see cref="DemandChangeInValueStartingAmount"/> event.
        /// </summary>
        private void OnDemandChangeInValueStartingAmount()
        {
            // Raised only when a date is present, because the host needs a date to work out the
            // amount.
            if (this._controlDatePickerBegin.Date.HasValue 
                && this.DemandChangeInValueStartingAmount != null)
            {
                this.DemandChangeInValueStartingAmount(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Set the value of the start date of the assessment.
        /// </summary>
        /// <param name="amount">Assessment value at the time the assessment item was registered.</param>
        /// <param name="begin">Start date of the assessment</param>
        public void Set(decimal amount, DateTime begin)
        {
            // The amount is set first. The date assignment that follows can raise
            // DemandChangeInValueStartingAmount, whose handler may replace this amount.
            this._controlAmount.Value = amount;
            this._controlDatePickerBegin.Date = begin;
        }
        /// <summary>
        /// Set the amount of the start date of the assessment,
        /// determined by system automatically.
        /// </summary>
        /// <param name="activationAmount">Assessment value at the time the assessment item was registered.</param>
        public void Set(decimal activationAmount)
        {
            this._controlAmount.Value = activationAmount;
        }
        /// <summary>
        /// Set the proceeding
        /// </summary>
        /// <param name="proceeding">The proceeding</param>
        public void Set(IProceeding proceeding)
        {
            if (proceeding == null)
                throw new ArgumentNullException("proceeding");
            this._proceeding = proceeding;

            // The amount display takes its unit from the proceeding.
            this._controlAmount.Unit = this._proceeding.AccountingUnit;
            // Rebuilds the method list, which discards any earlier selection.
            this.ConfigureComboBoxChangeInValueMethod();
        }
        /// <summary>
        /// Set the start date of the assessment.
        /// This method is called when the user specifies the start date of the assessment.
        /// </summary>
        /// <param name="begin">Assessment start date</param>
        public void SetChangeInValueBegin(DateTime begin)
        {
            // The assignment goes through the date picker's Changed handler, so it is treated the
            // same as a user edit.
            this._controlDatePickerBegin.Date = begin;
        }
        /// <summary>
        /// Sets the period of the next planned assessment.
        /// </summary>
        /// <param name="nextPeriod">The next planned period, DateTime.MinValue if none.</param>
        public void SetChangeInValueNextPeriod(DateTime nextPeriod)
        {
            // Stored before OnChanged so that listeners re-reading Savable see the new state,
            // because IsBeginValid skips its date checks while a next period exists.
            this._nextPeriod = nextPeriod;
         
            if (this._nextPeriod == DateTime.MinValue)
            {
                this.SetControlsNextPeriodVisible(false);
            }
            else
            {
                // The "Y" format shows only the month and year, using the current culture's
                // pattern.
                this._textBoxNextPeriod.Text = this._nextPeriod.ToString("Y");
                this.SetControlsNextPeriodVisible(true);
            }
            // Raised directly, not through the change gate, so it fires even while inputs are
            // being loaded.
            this.OnChanged();
        }
        /// <summary>
        /// Configure the list to the change in value methods.
        /// </summary>
        private void ConfigureComboBoxChangeInValueMethod()
        {
            try
            {
                // Clearing and refilling the list would otherwise report a change; the finally
                // block reopens the gate even if the proceeding throws.
                this._handleControlChangedEvent = false;

                this._comboBoxChangeInValueMethod.Clear();
                // Only methods for the Main container class are offered.
                var functions = this._proceeding.GetFunctionConfigurationsPeriodicalCommitment(
                    ContainerClass.Main);
                foreach (IFunctionConfiguration item in functions)
                    this._comboBoxChangeInValueMethod.Add(item, new string[] { item.NameQualified });
            }
            finally
            {
                this._handleControlChangedEvent = true;
            }
        }
        /// <summary>
        /// Initializes the control's property values to the respective values of the 'ChangeInValueBase' instance,
        /// if it exists and holds data ('HasData' = 'true'); otherwise the controls are reset.
        /// </summary>
        private void InitializeControl()
        {
            // The gate is closed before the try so the finally block always reopens it, even when
            // an assignment throws.
            this._handleControlChangedEvent = false;

            try
            {
                // Values are copied only when an entity exists and reports HasData. Otherwise
                // every input is blanked and shows the CaptionMissing placeholder.
                if (!this.IsModeCreate && this.ChangeInValueBase.HasData)
                {
                    this._handleControlChangedEvent = false;
                    this._controlDatePickerBegin.Date = this._changeInValueBase.Begin;
                    this._numericUpDownPeriods.Value = this._changeInValueBase.Periods;
                    this._numericUpDownRatePercentage.Value = this._changeInValueBase.RatePercentage;
                    this._comboBoxChangeInValueMethod.Selected = this._changeInValueBase.FunctionConfiguration;
                    this._controlAmount.Value = this._changeInValueBase.Amount;
                    this._textBoxNotice.Text = this._changeInValueBase.Notice;
                }
                else
                {
                    // A null date makes IsBeginAssigned false, so Savable fails until the user
                    // picks a date.
                    this._controlDatePickerBegin.Date = null;
                    this._controlDatePickerBegin.Text = BellaZo.GARVALIA.Lib.Properties.Resources.CaptionMissing;
                    this._numericUpDownPeriods.Value = 0;
                    this._numericUpDownPeriods.Text = BellaZo.GARVALIA.Lib.Properties.Resources.CaptionMissing;
                    this._numericUpDownRatePercentage.Value = 0;
                    this._controlAmount.Value = 0;
                    this._comboBoxChangeInValueMethod.Text = BellaZo.GARVALIA.Lib.Properties.Resources.CaptionMissing;
                    this._textBoxNotice.Text = String.Empty;
                }
            }
            finally
            {
                this._handleControlChangedEvent = true;
            }
        }
        /// <summary>
        /// Changes the visibility state of the next period controls.
        /// </summary>
        /// <param name="state">The new visibility state.</param>
        private void SetControlsNextPeriodVisible(bool state)
        {
            // The label and its read-only text box are always shown or hidden together.
            this._labelNextPeriod.Visible = state;
            this._textBoxNextPeriod.Visible = state;
        }

        #region Designer assigned
        private void ComboBoxChangeInValueMethod_Enter(object sender, System.EventArgs e)
        {
            // The list opens on focus so the user can choose right away, but not when the control
            // is read-only.
            if (!this._comboBoxChangeInValueMethod.ReadOnly)
                this._comboBoxChangeInValueMethod.DroppedDown = true;
        }

        private void Control_Changed(object sender, EventArgs e)
        {
            // This is the single gate that all input handlers pass through before OnChanged.
            if (this._handleControlChangedEvent)
                this.OnChanged();
        }

        private void ControlDatePickerBegin_Changed(object sender, EventArgs e)
        {
            if (this._handleControlChangedEvent)
            {
                // The demand is raised before Changed, so a host that sets the amount inside its
                // handler has done so before Changed listeners re-check Savable.
                this.OnDemandChangeInValueStartingAmount();
                this.Control_Changed(sender, e);
            }
        }

        private void NumericUpDownPeriods_Enter(object sender, EventArgs e)
        {
            // Only the displayed text is cleared so the user does not type after a 0; Value stays
            // 0.
            if (this._numericUpDownPeriods.Value == 0)
                this._numericUpDownPeriods.Text = String.Empty;
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // This releases the designer container's components before the base class disposes the
            // control.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._panelContent = new System.Windows.Forms.Panel();
            this._comboBoxChangeInValueMethod = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
            this._textBoxNextPeriod = new System.Windows.Forms.TextBox();
            this._labelNextPeriod = new System.Windows.Forms.Label();
            this._textBoxNotice = new System.Windows.Forms.TextBox();
            this._labelNotice = new System.Windows.Forms.Label();
            this._controlAmount = new BellaZo.Base.Lib.ControlAccountingAmount();
            this._labelStartingValue = new System.Windows.Forms.Label();
            this._lbMonths = new System.Windows.Forms.Label();
            this._numericUpDownPeriods = new System.Windows.Forms.NumericUpDown();
            this._labelRatePercentage = new System.Windows.Forms.Label();
            this._numericUpDownRatePercentage = new System.Windows.Forms.NumericUpDown();
            this._controlDatePickerBegin = new BellaZo.MelnoFen.Lib.ControlDatePicker();
            this._labelChangeInValueMethod = new System.Windows.Forms.Label();
            this._labelAssessmentPeriods = new System.Windows.Forms.Label();
            this._labelDateBegin = new System.Windows.Forms.Label();
            this._panelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownPeriods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownRatePercentage)).BeginInit();
            this.SuspendLayout();
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._comboBoxChangeInValueMethod);
            this._panelContent.Controls.Add(this._textBoxNextPeriod);
            this._panelContent.Controls.Add(this._labelNextPeriod);
            this._panelContent.Controls.Add(this._textBoxNotice);
            this._panelContent.Controls.Add(this._labelNotice);
            this._panelContent.Controls.Add(this._controlAmount);
            this._panelContent.Controls.Add(this._labelStartingValue);
            this._panelContent.Controls.Add(this._lbMonths);
            this._panelContent.Controls.Add(this._numericUpDownPeriods);
            this._panelContent.Controls.Add(this._labelRatePercentage);
            this._panelContent.Controls.Add(this._numericUpDownRatePercentage);
            this._panelContent.Controls.Add(this._controlDatePickerBegin);
            this._panelContent.Controls.Add(this._labelChangeInValueMethod);
            this._panelContent.Controls.Add(this._labelAssessmentPeriods);
            this._panelContent.Controls.Add(this._labelDateBegin);
            this._panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelContent.Location = new System.Drawing.Point(0, 0);
            this._panelContent.Name = "_panelContent";
            this._panelContent.Padding = new System.Windows.Forms.Padding(7, 0, 3, 0);
            this._panelContent.Size = new System.Drawing.Size(440, 144);
            this._panelContent.TabIndex = 0;
            // 
            // _comboBoxChangeInValueMethod
            // 
            this._comboBoxChangeInValueMethod.Alignments = new C1.Win.C1List.AlignHorzEnum[] {
        C1.Win.C1List.AlignHorzEnum.Left};
            this._comboBoxChangeInValueMethod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBoxChangeInValueMethod.Captions = new string[] {
        "Methode"};
            this._comboBoxChangeInValueMethod.DisplayLimit = 0;
            this._comboBoxChangeInValueMethod.Location = new System.Drawing.Point(104, 72);
            this._comboBoxChangeInValueMethod.Name = "_comboBoxChangeInValueMethod";
            this._comboBoxChangeInValueMethod.SelectedIndex = -1;
            this._comboBoxChangeInValueMethod.Size = new System.Drawing.Size(336, 24);
            this._comboBoxChangeInValueMethod.TabIndex = 10;
            this._comboBoxChangeInValueMethod.Widths = new int[] {
        100};
            // 
            // _textBoxNextPeriod
            // 
            this._textBoxNextPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._textBoxNextPeriod.Location = new System.Drawing.Point(304, 0);
            this._textBoxNextPeriod.Name = "_textBoxNextPeriod";
            this._textBoxNextPeriod.ReadOnly = true;
            this._textBoxNextPeriod.Size = new System.Drawing.Size(134, 20);
            this._textBoxNextPeriod.TabIndex = 3;
            this._textBoxNextPeriod.TabStop = false;
            // 
            // _labelNextPeriod
            // 
            this._labelNextPeriod.Location = new System.Drawing.Point(208, 0);
            this._labelNextPeriod.Name = "_labelNextPeriod";
            this._labelNextPeriod.Size = new System.Drawing.Size(96, 20);
            this._labelNextPeriod.TabIndex = 2;
            this._labelNextPeriod.Text = "nächste Periode:";
            this._labelNextPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxNotice
            // 
            this._textBoxNotice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._textBoxNotice.BackColor = System.Drawing.SystemColors.Window;
            this._textBoxNotice.Location = new System.Drawing.Point(104, 96);
            this._textBoxNotice.MaxLength = 200;
            this._textBoxNotice.Multiline = true;
            this._textBoxNotice.Name = "_textBoxNotice";
            this._textBoxNotice.Size = new System.Drawing.Size(336, 44);
            this._textBoxNotice.TabIndex = 12;
            // 
            // _labelNotice
            // 
            this._labelNotice.Location = new System.Drawing.Point(0, 96);
            this._labelNotice.Name = "_labelNotice";
            this._labelNotice.Size = new System.Drawing.Size(104, 20);
            this._labelNotice.TabIndex = 11;
            this._labelNotice.Text = "Bemerkung:";
            this._labelNotice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlAmount
            // 
            this._controlAmount.AllowInvalidInput = true;
            this._controlAmount.BackColor = System.Drawing.SystemColors.Control;
            this._controlAmount.ContextMain = null;
            this._controlAmount.DefaultContextMenuStrip = null;
            this._controlAmount.Location = new System.Drawing.Point(104, 48);
            this._controlAmount.MinimumSize = new System.Drawing.Size(0, 20);
            this._controlAmount.Name = "_controlAmount";
            this._controlAmount.ReadOnly = true;
            this._controlAmount.Size = new System.Drawing.Size(96, 23);
            this._controlAmount.TabIndex = 8;
            this._controlAmount.Unit = null;
            this._controlAmount.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // _labelStartingValue
            // 
            this._labelStartingValue.Location = new System.Drawing.Point(0, 48);
            this._labelStartingValue.Name = "_labelStartingValue";
            this._labelStartingValue.Size = new System.Drawing.Size(104, 20);
            this._labelStartingValue.TabIndex = 7;
            this._labelStartingValue.Text = "Startbetrag:";
            this._labelStartingValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lbMonths
            // 
            this._lbMonths.Location = new System.Drawing.Point(208, 24);
            this._lbMonths.Name = "_lbMonths";
            this._lbMonths.Size = new System.Drawing.Size(96, 20);
            this._lbMonths.TabIndex = 6;
            this._lbMonths.Text = "Monate";
            this._lbMonths.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _numericUpDownPeriods
            // 
            this._numericUpDownPeriods.Location = new System.Drawing.Point(104, 24);
            this._numericUpDownPeriods.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this._numericUpDownPeriods.Name = "_numericUpDownPeriods";
            this._numericUpDownPeriods.Size = new System.Drawing.Size(96, 20);
            this._numericUpDownPeriods.TabIndex = 5;
            // 
            // _labelRatePercentage
            // 
            this._labelRatePercentage.Location = new System.Drawing.Point(208, 48);
            this._labelRatePercentage.Name = "_labelRatePercentage";
            this._labelRatePercentage.Size = new System.Drawing.Size(96, 20);
            this._labelRatePercentage.Text = "Satz (%):";
            this._labelRatePercentage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _numericUpDownRatePercentage
            // 
            this._numericUpDownRatePercentage.Location = new System.Drawing.Point(304, 48);
            this._numericUpDownRatePercentage.Name = "_numericUpDownRatePercentage";
            this._numericUpDownRatePercentage.Size = new System.Drawing.Size(96, 20);
            this._numericUpDownRatePercentage.TabIndex = 9;
            // 
            // _controlDatePickerBegin
            // 
            this._controlDatePickerBegin.Location = new System.Drawing.Point(104, 0);
            this._controlDatePickerBegin.Name = "_controlDatePickerBegin";
            this._controlDatePickerBegin.Size = new System.Drawing.Size(96, 20);
            this._controlDatePickerBegin.TabIndex = 1;
            this._controlDatePickerBegin.TextNotAssigned = "-- fehlt --";
            // 
            // _labelChangeInValueMethod
            // 
            this._labelChangeInValueMethod.Location = new System.Drawing.Point(0, 72);
            this._labelChangeInValueMethod.Name = "_labelChangeInValueMethod";
            this._labelChangeInValueMethod.Size = new System.Drawing.Size(104, 20);
            this._labelChangeInValueMethod.TabIndex = 9;
            this._labelChangeInValueMethod.Text = "Änderungsmethode:";
            this._labelChangeInValueMethod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelAssessmentPeriods
            // 
            this._labelAssessmentPeriods.Location = new System.Drawing.Point(0, 24);
            this._labelAssessmentPeriods.Name = "_labelAssessmentPeriods";
            this._labelAssessmentPeriods.Size = new System.Drawing.Size(104, 20);
            this._labelAssessmentPeriods.TabIndex = 4;
            this._labelAssessmentPeriods.Text = "Änderungsperioden:";
            this._labelAssessmentPeriods.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelDateBegin
            // 
            this._labelDateBegin.Location = new System.Drawing.Point(0, 0);
            this._labelDateBegin.Name = "_labelDateBegin";
            this._labelDateBegin.Size = new System.Drawing.Size(104, 20);
            this._labelDateBegin.TabIndex = 0;
            this._labelDateBegin.Text = "Startdatum:";
            this._labelDateBegin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ControlChangeInValueBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._panelContent);
            this.Name = "ControlChangeInValueBase";
            this.Size = new System.Drawing.Size(440, 144);
            this._panelContent.ResumeLayout(false);
            this._panelContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownPeriods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownRatePercentage)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
