/*
 * Shows a list of date periods held by a PeriodsBuilder in a WinForms user control, and lets the
 * user change the builder's begin, end and bounds, add or remove periods, and request adjust,
 * compress or expand actions. Edits go to _builder first. UpdateControls then rebuilds the list
 * and sets the pickers and radio buttons from the builder, and OnChanged is called. Adjust,
 * compress and expand change nothing here; they raise events carrying the current selection for
 * the host to act on. Rights given through SetRights are combined with builder checks and the
 * selection to enable each button.
 */
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Budget.Lib
{
    public class ControlPeriods : ControlStandard
    {
        #region Constructors

        /// <summary>
        /// InitializeComponent must run before UpdateControls because UpdateControls writes to the
        /// controls; _builder is already set by its field initializer at that point.
        /// </summary>
        public ControlPeriods()
        {
            this.InitializeComponent();

            this.UpdateControls();
        }

        #endregion

        /// <summary>
        /// Raised by the compress button with the selected periods, and only when more than one is
        /// selected.
        /// </summary>
        public event EventHandler<TypedEventArgs<DatePeriod[]>> DeamndCompressPeriods;
        /// <summary>
        /// Raised by the expand button with the one selected period.
        /// </summary>
        public event EventHandler<TypedEventArgs<DatePeriod>> DeamndExpandPeriod;
        public event EventHandler DemandAdjustPeriods;

        /// <summary>
        /// Reads the picker without its time part. The private setter lets UpdateControls push the
        /// builder's Begin into the picker, and the comparison in DateTimePickerBegin_ValueChanged
        /// keeps that push from being written back.
        /// </summary>
        public DateTime Begin
        {
            get
            {
                return this._dateTimePickerBegin.Value.Date;
            }
            private set
            {
                this._dateTimePickerBegin.Value = value;
            }
        }

        public DateTime End
        {
            get
            {
                return this._dateTimePickerEnd.Value.Date;
            }
            private set
            {
                this._dateTimePickerEnd.Value = value;
            }
        }

        /// <summary>
        /// Recomputes every action button from rights, builder state and selection. A false
        /// notModified disables adjust, compress and expand whatever is selected.
        /// </summary>
        public void SetEnabledActionButtons(bool notModified)
        {
            this.SetEnabledAddButton();
            this.SetEnabledRemoveButton();

            var selectedPeriods = this.GetSelected().ToArray();

            this._buttonAdjust.Enabled = this._isAdjustPeriodsGranted &
                notModified;
            this._buttonCompress.Enabled = this._isAdjustPeriodsGranted &
                notModified &
                selectedPeriods.AreMultiple();
            // Compress also needs the selection to stay inside the DateTime range. For example, a
            // first selected period beginning at DateTime.MinValue keeps the button off.
            if (this._buttonCompress.Enabled)
            {
                this._buttonCompress.Enabled = selectedPeriods.First().Begin > DateTime.MinValue &
                    selectedPeriods.Last().End < DateTime.MaxValue.Date;
            }
            this._buttonExpand.Enabled = this._isAdjustPeriodsGranted &
                notModified &
                selectedPeriods.IsSingle();
            // Expand needs one period with neither end at the DateTime extremes and a
            // NumberOfMonth above 1. The && operators skip NumberOfMonth once an end check fails.
            if (this._buttonExpand.Enabled)
            {
                var selectedPeriod = selectedPeriods.Single();

                this._buttonExpand.Enabled = selectedPeriod.Begin > DateTime.MinValue &&
                    selectedPeriod.End < DateTime.MaxValue.Date &&
                    selectedPeriod.Begin.NumberOfMonth(selectedPeriod.End) > 1;
            }
        }

        private void ButtonAdjust_Click(object sender, EventArgs e)
        {
            this.OnDemandAdjustPeriods();
        }

        private void ButtonCompress_Click(object sender, EventArgs e)
        {
            this.OnDeamndCompressPeriods();
        }

        private void ButtonExpand_Click(object sender, EventArgs e)
        {
            this.OnDemandExpandPeriod();
        }

        /// <summary>
        /// Maps selected rows back to the DatePeriod that AddPeriod stored in Tag, in list order.
        /// Callers use First and Last as the earliest and latest selected periods.
        /// </summary>
        private IEnumerable<DatePeriod> GetSelected()
        {
            return this._listView.SelectedItems.
                Cast<ListViewItem>().
                Select(item => (DatePeriod)item.Tag);
        }

        /// <summary>
        /// A selection change leaves the builder alone and only calls OnChanged.
        /// </summary>
        private void ListView_ItemSelectionChanged(object sender,
            ListViewItemSelectionChangedEventArgs e)
        {
            this.OnChanged();
        }

        /// <summary>
        /// The selection is read again at click time; with fewer than two selected periods no event
        /// is raised.
        /// </summary>
        private void OnDeamndCompressPeriods()
        {
            var periods = this.GetSelected().ToArray();
            if (periods.AreMultiple())
            {
                this.DeamndCompressPeriods?.Invoke(this,
                    new TypedEventArgs<DatePeriod[]>(periods));
            }
        }

        private void OnDemandAdjustPeriods()
        {
            this.DemandAdjustPeriods?.Invoke(this, EventArgs.Empty);
        }

        private void OnDemandExpandPeriod()
        {
            var periods = this.GetSelected().ToArray();
            if (periods.IsSingle())
            {
                this.DeamndExpandPeriod?.Invoke(this,
                    new TypedEventArgs<DatePeriod>(periods.Single()));
            }
        }

        /// <summary>
        /// Add depends only on the edit right and the builder's CanAdd, not on the selection.
        /// </summary>
        private void SetEnabledAddButton()
        {
            this._buttonAdd.Enabled = this._isEditPeriodsGranted &
                this._builder.CanAdd;
        }

        /// <summary>
        /// Remove needs the edit right, CanRemove and a non-empty selection. The selection must
        /// then start at the builder's first closed period, or end at its last closed period and
        /// pass CheckForSuccessive, so only runs at either end can be removed.
        /// </summary>
        private void SetEnabledRemoveButton()
        {
            var periods = this.GetSelected().ToArray();

            this._buttonRemove.Enabled = this._isEditPeriodsGranted &
                this._builder.CanRemove &
                periods.Any();
            if (this._buttonRemove.Enabled)
            {
                // The object casts make these reference comparisons, so a selected Tag matches
                // only if it is the very instance the builder returns here.
                this._buttonRemove.Enabled = (object)periods.First() == (object)this._builder.GetFirstClosedPeriod() ||
                    ((object)periods.Last() == (object)this._builder.GetLastClosedPeriod() &&
                        this._builder.CheckForSuccessive(periods));
            }
        }

        /// <summary>
        /// The builder appends the next period, the list is rebuilt, and the view scrolls to the
        /// newest row.
        /// </summary>
        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            this.SubmitNextPeriod();

            this.UpdateControls();
            this.EnsureLatestPeriodIsVisible();

            this.OnChanged();
        }

        /// <summary>
        /// Asks for confirmation showing the first selected begin and the last selected end;
        /// answering No leaves the builder untouched.
        /// </summary>
        private void ButtonRemove_Click(object sender, EventArgs e)
        {
            var periods = this.GetSelected().ToArray();
            if (!periods.Any())
            {
                return;
            }

            var message = Properties.Resources.QuestionTextRemovePeriods;
            var begin = periods.First().Begin.ToShortDateString();
            var end = periods.Last().End.Date.ToShortDateString();
            message = string.Format(message, begin, end);
            var title = Properties.Resources.QuestionCaptionRemovePeriodes;
            if (MessageBox.Show(message, title, MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation) == DialogResult.No)
            {
                return;
            }

            // Captured before Remove because removal changes the builder's first closed period.
            // The flag decides whether the rebuilt list scrolls to its top or its bottom.
            var isFirstSelected = (object)periods.First() ==
                (object)this._builder.GetFirstClosedPeriod();
            this._builder.Remove(periods);

            this.UpdateControls();
            if (isFirstSelected)
            {
                this.EnsureFirstPeriodIsVisible();
            }
            else
            {
                this.EnsureLatestPeriodIsVisible();
            }

            this.OnChanged();
        }

        /// <summary>
        /// Writes to the builder only on a real difference. This also stops the handler from
        /// looping when UpdateControls writes the builder's value back into the picker.
        /// </summary>
        private void DateTimePickerBegin_ValueChanged(object sender,
            EventArgs e)
        {
            if (this._builder.Begin != this.Begin)
            {
                this._builder.Begin = this.Begin;
                this.UpdateControls();
                this.OnChanged();
            }
        }

        private void DateTimePickerEnd_ValueChanged(object sender,
            EventArgs e)
        {
            if (this._builder.End != this.End)
            {
                this._builder.End = this.End;
                this.UpdateControls();
                this.OnChanged();
            }
        }

        /// <summary>
        /// CheckedChanged fires on both the button losing and the button gaining the check; acting
        /// only when checked updates the builder once per switch.
        /// </summary>
        private void RadioButtonBoundsClosed_CheckedChanged(object sender,
            EventArgs e)
        {
            if (this._radioButtonBoundsClosed.Checked)
            {
                this._builder.Bounds = PeriodsBounds.Closed;
                this.UpdateControls();
                this.OnChanged();
            }
        }

        private void RadioButtonBoundsOpen_CheckedChanged(object sender,
            EventArgs e)
        {
            if (this._radioButtonBoundsOpen.Checked)
            {
                this._builder.Bounds = PeriodsBounds.Open;
                this.UpdateControls();
                this.OnChanged();
            }
        }

        /// <summary>
        /// Empty input is ignored and the current builder is kept. Otherwise the builder is
        /// replaced by one built from the given periods in whatever order they arrive.
        /// </summary>
        public void AddPeriods(IEnumerable<DatePeriod> unsortedPeriods)
        {
            if (!unsortedPeriods.Any())
            {
                return;
            }

            this._builder = new PeriodsBuilder(unsortedPeriods);

            this.UpdateControls();
            this.OnChanged();
        }

        /// <summary>
        /// Resets to an empty builder; unlike AddPeriods, it does not call OnChanged.
        /// </summary>
        public void Clear()
        {
            this._builder = new PeriodsBuilder();
            this.UpdateControls();
        }

        public IEnumerable<DatePeriod> GetPeriods()
        {
            return this._builder.GetPeriods();
        }

        /// <summary>
        /// Stores the rights and enables each button from them alone. Selection and builder checks
        /// apply again at the next SetEnabledActionButtons or UpdateControls call.
        /// </summary>
        public void SetRights(bool allowEditPeriods, bool allowAdustPeriods)
        {
            this._isEditPeriodsGranted = allowEditPeriods;
            this._isAdjustPeriodsGranted = allowAdustPeriods;
            this.UpdateGrantedActions();
        }

        private void UpdateGrantedActions()
        {
            this._buttonAdd.Enabled = this._isEditPeriodsGranted;
            this._buttonRemove.Enabled = this._isEditPeriodsGranted;
            this._buttonAdjust.Enabled = this._isAdjustPeriodsGranted;
            this._buttonCompress.Enabled = this._isAdjustPeriodsGranted;
            this._buttonExpand.Enabled = this._isAdjustPeriodsGranted;
        }

        /// <summary>
        /// Tag holds the period itself so GetSelected can return the same instances the builder
        /// produced.
        /// </summary>
        private void AddPeriod(DatePeriod period)
        {
            var item = new ListViewItem(new String[]
                {
                    period.Begin.ToMelnoFenDateString(),
                    period.End.ToMelnoFenDateString()
                })
            {
                Tag = period
            };

            this._listView.Items.Add(item);
        }

        private void EnsureFirstPeriodIsVisible()
        {
            if (this._listView.Items.Count > 0)
            {
                this._listView.EnsureVisible(0);
            }
        }

        private void EnsureLatestPeriodIsVisible()
        {
            if (this._listView.Items.Count > 0)
            {
                this._listView.EnsureVisible(this._listView.Items.Count - 1);
            }
        }

        private void SubmitNextPeriod()
        {
            this._builder.SubmitNextPeriod();
        }

        /// <summary>
        /// Clearing and refilling the list drops any selection, so the remove button is
        /// re-evaluated against an empty selection. The pickers and radio buttons are set
        /// afterwards from the builder's current values.
        /// </summary>
        private void UpdateControls()
        {
            this._dateTimePickerBegin.Enabled = this._builder.CanEditBegin;

            this._listView.Items.Clear();

            foreach (var period in this._builder.GetPeriods())
            {
                this.AddPeriod(period);
            }

            this.SetEnabledAddButton();
            this.SetEnabledRemoveButton();

            this.Begin = this._builder.Begin;
            this.End = this._builder.End;
            this._radioButtonBoundsOpen.Checked = this._builder.Bounds == PeriodsBounds.Open;
            this._radioButtonBoundsClosed.Checked = this._builder.Bounds == PeriodsBounds.Closed;
        }
        /// <summary>
        /// Disposes the designer components container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a three-row table. The top row holds the period label, both pickers and the
        /// toolbar. The middle row holds a two-column list view spanning nine columns. The bottom
        /// row holds the bounds label and radio buttons, with Closed checked at start.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            var resources = new ComponentResourceManager(typeof(ControlPeriods));
            this._tableLayoutPanel = new TableLayoutPanel();
            this._labelBounds = new Label();
            this._listView = new ListView();
            this.columnHeaderBegin = new ColumnHeader();
            this.columnHeaderEnd = new ColumnHeader();
            this._labelPeriods = new Label();
            this._dateTimePickerBegin = new DateTimePicker();
            this._dateTimePickerEnd = new DateTimePicker();
            this._radioButtonBoundsClosed = new RadioButton();
            this._radioButtonBoundsOpen = new RadioButton();
            this._toolStripActions = new ToolStrip();
            this._buttonAdd = new ToolStripButton();
            this._buttonRemove = new ToolStripButton();
            this._buttonAdjust = new ToolStripButton();
            this._buttonCompress = new ToolStripButton();
            this._buttonExpand = new ToolStripButton();
            this._tableLayoutPanel.SuspendLayout();
            this._toolStripActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 10;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 36F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 36F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 36F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 36F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 36F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 36F));
            this._tableLayoutPanel.Controls.Add(this._labelBounds, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._listView, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._labelPeriods, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._dateTimePickerBegin, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._dateTimePickerEnd, 2, 0);
            this._tableLayoutPanel.Controls.Add(this._radioButtonBoundsClosed, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._radioButtonBoundsOpen, 2, 2);
            this._tableLayoutPanel.Controls.Add(this._toolStripActions, 3, 0);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(551, 300);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _labelBounds
            // 
            this._labelBounds.AutoSize = true;
            this._labelBounds.Dock = DockStyle.Fill;
            this._labelBounds.Location = new System.Drawing.Point(0, 276);
            this._labelBounds.Margin = new Padding(0, 0, 0, 4);
            this._labelBounds.Name = "_labelBounds";
            this._labelBounds.Size = new System.Drawing.Size(104, 20);
            this._labelBounds.TabIndex = 5;
            this._labelBounds.Text = "Grenzen:";
            this._labelBounds.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _listView
            // 
            this._listView.Columns.AddRange(new ColumnHeader[]
                {
                    this.columnHeaderBegin,
                    this.columnHeaderEnd
                });
            this._tableLayoutPanel.SetColumnSpan(this._listView, 9);
            this._listView.Dock = DockStyle.Fill;
            this._listView.FullRowSelect = true;
            this._listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this._listView.HideSelection = false;
            this._listView.Location = new System.Drawing.Point(0, 24);
            this._listView.Margin = new Padding(0, 0, 0, 3);
            this._listView.Name = "_listView";
            this._listView.Size = new System.Drawing.Size(515, 249);
            this._listView.TabIndex = 0;
            this._listView.UseCompatibleStateImageBehavior = false;
            this._listView.View = View.Details;
            this._listView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.ListView_ItemSelectionChanged);
            // 
            // columnHeaderBegin
            // 
            this.columnHeaderBegin.Text = "Anfang";
            this.columnHeaderBegin.Width = 104;
            // 
            // columnHeaderEnd
            // 
            this.columnHeaderEnd.Text = "Ende";
            this.columnHeaderEnd.Width = 104;
            // 
            // _labelPeriods
            // 
            this._labelPeriods.AutoSize = true;
            this._labelPeriods.Dock = DockStyle.Fill;
            this._labelPeriods.Location = new System.Drawing.Point(0, 0);
            this._labelPeriods.Margin = new Padding(0, 0, 0, 4);
            this._labelPeriods.Name = "_labelPeriods";
            this._labelPeriods.Size = new System.Drawing.Size(104, 20);
            this._labelPeriods.TabIndex = 4;
            this._labelPeriods.Text = "Zeitraum:";
            this._labelPeriods.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _dateTimePickerBegin
            // 
            this._dateTimePickerBegin.Dock = DockStyle.Fill;
            this._dateTimePickerBegin.Format = DateTimePickerFormat.Short;
            this._dateTimePickerBegin.Location = new System.Drawing.Point(104, 0);
            this._dateTimePickerBegin.Margin = new Padding(0, 0, 8, 0);
            this._dateTimePickerBegin.Name = "_dateTimePickerBegin";
            this._dateTimePickerBegin.Size = new System.Drawing.Size(96, 20);
            this._dateTimePickerBegin.TabIndex = 2;
            this._dateTimePickerBegin.ValueChanged += new System.EventHandler(this.DateTimePickerBegin_ValueChanged);
            // 
            // _dateTimePickerEnd
            // 
            this._dateTimePickerEnd.Dock = DockStyle.Fill;
            this._dateTimePickerEnd.Format = DateTimePickerFormat.Short;
            this._dateTimePickerEnd.Location = new System.Drawing.Point(208, 0);
            this._dateTimePickerEnd.Margin = new Padding(0, 0, 8, 0);
            this._dateTimePickerEnd.Name = "_dateTimePickerEnd";
            this._dateTimePickerEnd.Size = new System.Drawing.Size(96, 20);
            this._dateTimePickerEnd.TabIndex = 1;
            this._dateTimePickerEnd.ValueChanged += new System.EventHandler(this.DateTimePickerEnd_ValueChanged);
            // 
            // _radioButtonBoundsClosed
            // 
            this._radioButtonBoundsClosed.AutoSize = true;
            this._radioButtonBoundsClosed.Checked = true;
            this._radioButtonBoundsClosed.Dock = DockStyle.Fill;
            this._radioButtonBoundsClosed.Location = new System.Drawing.Point(104, 276);
            this._radioButtonBoundsClosed.Margin = new Padding(0, 0, 0, 4);
            this._radioButtonBoundsClosed.Name = "_radioButtonBoundsClosed";
            this._radioButtonBoundsClosed.Size = new System.Drawing.Size(104, 20);
            this._radioButtonBoundsClosed.TabIndex = 6;
            this._radioButtonBoundsClosed.TabStop = true;
            this._radioButtonBoundsClosed.Text = "Geschlossen";
            this._radioButtonBoundsClosed.UseVisualStyleBackColor = true;
            this._radioButtonBoundsClosed.CheckedChanged += new System.EventHandler(this.RadioButtonBoundsClosed_CheckedChanged);
            // 
            // _radioButtonBoundsOpen
            // 
            this._radioButtonBoundsOpen.AutoSize = true;
            this._radioButtonBoundsOpen.Dock = DockStyle.Fill;
            this._radioButtonBoundsOpen.Location = new System.Drawing.Point(208, 276);
            this._radioButtonBoundsOpen.Margin = new Padding(0, 0, 0, 4);
            this._radioButtonBoundsOpen.Name = "_radioButtonBoundsOpen";
            this._radioButtonBoundsOpen.Size = new System.Drawing.Size(104, 20);
            this._radioButtonBoundsOpen.TabIndex = 7;
            this._radioButtonBoundsOpen.Text = "Offen";
            this._radioButtonBoundsOpen.UseVisualStyleBackColor = true;
            this._radioButtonBoundsOpen.CheckedChanged += new System.EventHandler(this.RadioButtonBoundsOpen_CheckedChanged);
            // 
            // _toolStripActions
            // 
            this._tableLayoutPanel.SetColumnSpan(this._toolStripActions, 4);
            this._toolStripActions.Dock = DockStyle.Fill;
            this._toolStripActions.Items.AddRange(new ToolStripItem[]
                {
                    this._buttonAdd,
                    this._buttonRemove,
                    this._buttonAdjust,
                    this._buttonCompress,
                    this._buttonExpand
                });
            this._toolStripActions.Location = new System.Drawing.Point(312, 0);
            this._toolStripActions.Name = "_toolStripActions";
            this._toolStripActions.Size = new System.Drawing.Size(144, 24);
            this._toolStripActions.TabIndex = 11;
            // 
            // _buttonAdd
            // 
            this._buttonAdd.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this._buttonAdd.Image = (System.Drawing.Image)resources.GetObject("_buttonAdd.Image");
            this._buttonAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._buttonAdd.Margin = new Padding(2, 0, 0, 2);
            this._buttonAdd.Name = "_buttonAdd";
            this._buttonAdd.Size = new System.Drawing.Size(23, 22);
            this._buttonAdd.Text = "+";
            this._buttonAdd.ToolTipText = "Zeitraum hinzufügen";
            this._buttonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
            // 
            // _buttonRemove
            // 
            this._buttonRemove.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this._buttonRemove.Image = (System.Drawing.Image)resources.GetObject("_buttonRemove.Image");
            this._buttonRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._buttonRemove.Margin = new Padding(2, 0, 0, 2);
            this._buttonRemove.Name = "_buttonRemove";
            this._buttonRemove.Size = new System.Drawing.Size(23, 22);
            this._buttonRemove.Text = "-";
            this._buttonRemove.ToolTipText = "Zeitraum entfernen";
            this._buttonRemove.Click += new System.EventHandler(this.ButtonRemove_Click);
            // 
            // _buttonAdjust
            // 
            this._buttonAdjust.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this._buttonAdjust.Image = (System.Drawing.Image)resources.GetObject("_buttonAdjust.Image");
            this._buttonAdjust.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._buttonAdjust.Margin = new Padding(2, 0, 0, 2);
            this._buttonAdjust.Name = "_buttonAdjust";
            this._buttonAdjust.Size = new System.Drawing.Size(24, 22);
            this._buttonAdjust.Text = "->";
            this._buttonAdjust.ToolTipText = "Zeiträume verschieben";
            this._buttonAdjust.Click += new System.EventHandler(this.ButtonAdjust_Click);
            // 
            // _buttonCompress
            // 
            this._buttonCompress.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this._buttonCompress.Image = (System.Drawing.Image)resources.GetObject("_buttonCompress.Image");
            this._buttonCompress.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._buttonCompress.Margin = new Padding(2, 0, 0, 2);
            this._buttonCompress.Name = "_buttonCompress";
            this._buttonCompress.Size = new System.Drawing.Size(27, 22);
            this._buttonCompress.Text = "><";
            this._buttonCompress.ToolTipText = "Zeiträume zusammenfassen";
            this._buttonCompress.Click += new System.EventHandler(this.ButtonCompress_Click);
            // 
            // _buttonExpand
            // 
            this._buttonExpand.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this._buttonExpand.Image = (System.Drawing.Image)resources.GetObject("_buttonExpand.Image");
            this._buttonExpand.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._buttonExpand.Margin = new Padding(2, 0, 0, 2);
            this._buttonExpand.Name = "_buttonExpand";
            this._buttonExpand.Size = new System.Drawing.Size(27, 22);
            this._buttonExpand.Text = "<>";
            this._buttonExpand.ToolTipText = "Zeitraum aufteilen";
            this._buttonExpand.Click += new System.EventHandler(this.ButtonExpand_Click);
            // 
            // ControlPeriods
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ControlPeriods";
            this.Size = new System.Drawing.Size(551, 300);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._toolStripActions.ResumeLayout(false);
            this._toolStripActions.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Both rights start false, so actions stay off until SetRights grants them.
        /// </summary>
        private bool _isEditPeriodsGranted;
        private bool _isAdjustPeriodsGranted;
        private IContainer components;
        private TableLayoutPanel _tableLayoutPanel;
        private ListView _listView;
        private ColumnHeader columnHeaderBegin;
        private ColumnHeader columnHeaderEnd;
        private DateTimePicker _dateTimePickerEnd;
        private DateTimePicker _dateTimePickerBegin;
        private Label _labelPeriods;
        private Label _labelBounds;
        private RadioButton _radioButtonBoundsClosed;
        private RadioButton _radioButtonBoundsOpen;
        private ToolStrip _toolStripActions;
        /// <summary>
        /// Starts empty and is replaced outright by AddPeriods and Clear; every displayed value is
        /// rebuilt from it in UpdateControls.
        /// </summary>
        private PeriodsBuilder _builder = new PeriodsBuilder();
        private ToolStripButton _buttonAdd;
        private ToolStripButton _buttonRemove;
        private ToolStripButton _buttonAdjust;
        private ToolStripButton _buttonCompress;
        private ToolStripButton _buttonExpand;
    }
}
