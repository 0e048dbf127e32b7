/*
 * A WinForms control for choosing manual or automatic closing of a subordinate assessment item;
 * automatic closing also takes a begin date and a function configuration chosen in a combo box.
 * SetValues records the incoming values as the originals and may force automatic mode. It then
 * fills the combo from the parent item and shows or hides the automatic-only panels. While
 * SetValues or SetAutomaticClosingEnabled set controls from code, _handleControlChangedEvent is
 * false, so only later user edits raise OnChanged. Modified compares the current control values
 * with the originals stored by SetValues.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
    public class ControlAssessmentItemSubordinateClosing : ControlStandard
    {
        private Assessment _assessmentSchema;
        private bool _isContainerTypeParallelClosing;
        private bool _originalAutomaticClosing;
        private DateTime? _originalBegin;
        private IFunctionConfiguration _originalFunctionconfiguration;
        private IAssessmentItem _parentAssessmentItem;
        private System.ComponentModel.IContainer components;
        private Panel _panelTop;
        private Panel _panelBegin;
        private ControlDatePicker _controlDatePickerBegin;
        private Label _labelBegin;
        private Panel _panelRadioButtons;
        private RadioButton _radioButtonManual;
        private RadioButton _radioButtonAutomatic;
        private Panel _panelButtom;
        private ComboBoxMelnoFen _comboBoxChangeInValueMethod;
        /// <summary>
        /// Cleared while controls are set from code, so those changes raise no OnChanged; the
        /// callers restore it in a finally block, so an exception cannot leave notifications
        /// switched off.
        /// </summary>
        bool _handleControlChangedEvent = true;
        #region C'tor

        public ControlAssessmentItemSubordinateClosing()
        {
            InitializeComponent();
            // The handlers are attached after InitializeComponent, so the designer's initial
            // Checked = true on the automatic button raises no OnChanged.
            _radioButtonAutomatic.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            _radioButtonManual.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            _controlDatePickerBegin.Changed += new EventHandler(ControlDatePickerBegin_Changed);
            _comboBoxChangeInValueMethod.SelectedChanged += new EventHandler(ComboBoxChangeInValueMethod_SelectedChanged);
        }
        #endregion // C'tor
        #region Propertys

        /// <summary>
        /// The original is stored before SetValues may force automatic mode; with parallel closing,
        /// an original of false becomes true in the radio buttons, so this reads modified right
        /// away.
        /// </summary>
        public bool IsAutomaticClosingModified => !(_originalAutomaticClosing == ValueIsAutomaticClosing);

        /// <summary>
        /// Nullable comparison: two nulls are equal, and a null against a set date counts as
        /// modified.
        /// </summary>
        public bool IsAutomaticClosingBeginModified => !(_originalBegin == _controlDatePickerBegin.Date);

        private bool IsAtutomaticClosingBeginAssigned => ValueBegin != null;

        public bool IsFunctionConfigurationAssigned => ValueFunctionConfiguration != null;

        /// <summary>
        /// Compares the two configurations by reference.
        /// </summary>
        public bool IsFunctionConfigurationModified => !(_originalFunctionconfiguration == ValueFunctionConfiguration);

        public override bool Modified  => IsAutomaticClosingModified || IsAutomaticClosingBeginModified || IsFunctionConfigurationModified;

        public override bool Savable
        {
            get
            {
                // Manual closing needs no further input; automatic closing is savable only with
                // both a begin date and a function configuration.
                if (!ValueIsAutomaticClosing)
                {
                    return true;
                }
                return IsAtutomaticClosingBeginAssigned && IsFunctionConfigurationAssigned;
            }
        }

        public DateTime? ValueBegin => _controlDatePickerBegin.Date;

        /// <summary>
        /// Null when nothing is selected or the selected object is not an IFunctionConfiguration.
        /// </summary>
        public IFunctionConfiguration ValueFunctionConfiguration =>
            _comboBoxChangeInValueMethod.Selected as IFunctionConfiguration;

        public bool ValueIsAutomaticClosing => _radioButtonAutomatic.Checked;
        #endregion // Propertys
        #region Event-Handling

        void ComboBoxChangeInValueMethod_SelectedChanged(object sender, EventArgs e)
        {
            if (_handleControlChangedEvent)
            {
                OnChanged();
            }
        }
        void ControlDatePickerBegin_Changed(object sender, EventArgs e)
        {
            if (_handleControlChangedEvent)
            {
                OnChanged();
            }
        }
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The panels follow the radio buttons even while notifications are suppressed.
            SetControlsForAutomaticClosingVisible();
            if (_handleControlChangedEvent)
            {
                OnChanged();
            }
        }
        #endregion // Event-Handling
        #region Set values

        /// <summary>
        /// Disabling the automatic option switches the control to manual without raising OnChanged.
        /// Enabling it again does not re-check automatic.
        /// </summary>
        public void SetAutomaticClosingEnabled(bool state)
        {
            try
            {
                _handleControlChangedEvent = false;
                _radioButtonAutomatic.Enabled = state;
                if (!_radioButtonAutomatic.Enabled)
                {
                    _radioButtonManual.Checked = true;
                }
                SetControlsForAutomaticClosingVisible();
            }
            finally
            {
                _handleControlChangedEvent = true;
            }
        }

        /// <summary>
        /// Sets the closing settings
        /// </summary>
        /// <param name="isAutomaticClosing"></param>
        /// <param name="begin"></param>
        /// <param name="functionConfiguration"></param>
        /// <param name="isContainerTypeParallelClosing">If 'true' closing is set to 'automatic' and 'manual' if raio button is disabled.</param>
        /// <param name="parentAssessmentItem">The parent assessment item is required in in create mode to configure the 'change in value method combobox'
        /// and in the edit mode to verify, if it is not assigned, to configure the 'change in value method combobox'. The parent is only required
        /// if automatic closing is TRUE.</param>
        /// <param name="assessmentSchema"></param>
        public void SetValues(bool isAutomaticClosing, DateTime? begin, IFunctionConfiguration functionConfiguration,
            bool isContainerTypeParallelClosing, IAssessmentItem parentAssessmentItem, Assessment assessmentSchema)
        {
            // The parent is needed only for automatic closing, while the schema is always
            // required.
            if (isAutomaticClosing && null == parentAssessmentItem)
            {
                throw new ArgumentNullException(nameof(parentAssessmentItem));
            }

            if (null == assessmentSchema)
            {
                throw new ArgumentNullException("assessmentSchema");
            }
            try
            {
                _handleControlChangedEvent = false;
                _isContainerTypeParallelClosing = isContainerTypeParallelClosing;
                _parentAssessmentItem = parentAssessmentItem;
                _assessmentSchema = assessmentSchema;
                _originalAutomaticClosing = isAutomaticClosing;
                _originalBegin = begin;
                _originalFunctionconfiguration = functionConfiguration;
                // For example, with parallel closing and a parent that has a change-in-value base,
                // automatic is checked and manual is disabled, whatever isAutomaticClosing was.
                // With no parent or no base, manual stays selectable.
                if (_isContainerTypeParallelClosing && parentAssessmentItem != null && parentAssessmentItem.HasChangeInValueBase(_assessmentSchema))
                {
                    isAutomaticClosing = true;
                    _radioButtonManual.Enabled = false;
                }
                else
                {
                    _radioButtonManual.Enabled = true;
                }
                // Automatisch
                if (isAutomaticClosing)
                {
                    _radioButtonAutomatic.Checked = true;
                }
                // Manuell
                else
                    _radioButtonManual.Checked = true;

                // Set even in manual mode, so the date is already there if the user later switches
                // to automatic.
                _controlDatePickerBegin.Date = begin;
                // Must run after the radio buttons are set, because the combo's preselection
                // depends on ValueIsAutomaticClosing.
                ConfigureComboBoxChangeInValueMethod(_originalFunctionconfiguration);
                SetControlsForAutomaticClosingVisible();
            }
            finally
            {
                _handleControlChangedEvent = true;
            }
        }

        /// <summary>
        /// Rebuilds the list from the parent's subordinate periodical-commitment configurations
        /// whose PluginId equals that of the parent's change-in-value base. Without a parent or
        /// base the combo stays empty. In automatic mode toSelect is selected, or else the first
        /// entry; in manual mode nothing is selected.
        /// </summary>
        void ConfigureComboBoxChangeInValueMethod(IFunctionConfiguration toSelect)
        {
            _comboBoxChangeInValueMethod.Clear();
            if (_parentAssessmentItem != null && _parentAssessmentItem.HasChangeInValueBase(_assessmentSchema))
            {
                var pluginIdParent = _parentAssessmentItem.GetChangeInValueBase(_assessmentSchema).PluginId;
                var functionConfigurations = _parentAssessmentItem.Proceeding.GetFunctionConfigurationsPeriodicalCommitment(ContainerClass.Subordinate)
                    .Where(fc => fc.PluginId == pluginIdParent).ToList();
                foreach (IFunctionConfiguration fc in functionConfigurations)
                {
                    _comboBoxChangeInValueMethod.Add(fc, fc.NameQualified);
                }
                if (ValueIsAutomaticClosing && toSelect != null)
                {
                    _comboBoxChangeInValueMethod.Selected = toSelect;
                }
                else
                {
                    if (ValueIsAutomaticClosing && functionConfigurations.Any())
                    {
                        _comboBoxChangeInValueMethod.SelectFirst();
                    }
                }
            }
        }

        /// <summary>
        /// Hidden panels keep their values, and Modified and ValueBegin still read them.
        /// </summary>
        void SetControlsForAutomaticClosingVisible()
        {
            _panelBegin.Visible = ValueIsAutomaticClosing;
            _panelButtom.Visible = ValueIsAutomaticClosing;
        }
        #endregion // Set values
        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the radio buttons sit on the left of the top row, the begin date fills
        /// the rest of that row, and the combo box fills the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _panelButtom = new Panel();
            _comboBoxChangeInValueMethod = new ComboBoxMelnoFen();
            _panelTop = new Panel();
            _panelBegin = new Panel();
            _controlDatePickerBegin = new ControlDatePicker();
            _labelBegin = new Label();
            _panelRadioButtons = new Panel();
            _radioButtonManual = new RadioButton();
            _radioButtonAutomatic = new RadioButton();
            _panelButtom.SuspendLayout();
            _panelTop.SuspendLayout();
            _panelBegin.SuspendLayout();
            _panelRadioButtons.SuspendLayout();
            SuspendLayout();
            // 
            // _panelButtom
            // 
            _panelButtom.Controls.Add(_comboBoxChangeInValueMethod);
            _panelButtom.Dock = DockStyle.Fill;
            _panelButtom.Location = new System.Drawing.Point(0, 24);
            _panelButtom.Name = "_panelButtom";
            _panelButtom.Size = new System.Drawing.Size(374, 25);
            _panelButtom.TabIndex = 1;
            // 
            // _comboBoxChangeInValueMethod
            // 
            _comboBoxChangeInValueMethod.Alignments = new C1.Win.C1List.AlignHorzEnum[1];
            _comboBoxChangeInValueMethod.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _comboBoxChangeInValueMethod.Captions = new string[] { "Auflösung" };
            _comboBoxChangeInValueMethod.DisplayLimit = 0;
            _comboBoxChangeInValueMethod.Location = new System.Drawing.Point(0, 0);
            _comboBoxChangeInValueMethod.Name = "_comboBoxChangeInValueMethod";
            _comboBoxChangeInValueMethod.SelectedIndex = -1;
            _comboBoxChangeInValueMethod.Size = new System.Drawing.Size(374, 21);
            _comboBoxChangeInValueMethod.TabIndex = 0;
            _comboBoxChangeInValueMethod.Widths = new int[] { 100 };
            // 
            // _panelTop
            // 
            _panelTop.Controls.Add(_panelBegin);
            _panelTop.Controls.Add(_panelRadioButtons);
            _panelTop.Dock = DockStyle.Top;
            _panelTop.Location = new System.Drawing.Point(0, 0);
            _panelTop.Name = "_panelTop";
            _panelTop.Size = new System.Drawing.Size(374, 24);
            _panelTop.TabIndex = 0;
            // 
            // _panelBegin
            // 
            _panelBegin.Controls.Add(_controlDatePickerBegin);
            _panelBegin.Controls.Add(_labelBegin);
            _panelBegin.Dock = DockStyle.Fill;
            _panelBegin.Location = new System.Drawing.Point(220, 0);
            _panelBegin.Name = "_panelBegin";
            _panelBegin.Size = new System.Drawing.Size(154, 24);
            _panelBegin.TabIndex = 3;
            // 
            // _controlDatePickerBegin
            // 
            _controlDatePickerBegin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _controlDatePickerBegin.Location = new System.Drawing.Point(54, 0);
            _controlDatePickerBegin.Name = "_controlDatePickerBegin";
            _controlDatePickerBegin.Size = new System.Drawing.Size(102, 20);
            _controlDatePickerBegin.TabIndex = 3;
            _controlDatePickerBegin.TextNotAssigned = "-- fehlt --";
            // 
            // _labelBegin
            // 
            _labelBegin.ImeMode = ImeMode.NoControl;
            _labelBegin.Location = new System.Drawing.Point(0, -1);
            _labelBegin.Name = "_labelBegin";
            _labelBegin.Size = new System.Drawing.Size(45, 20);
            _labelBegin.TabIndex = 2;
            _labelBegin.Text = "&Beginn:";
            _labelBegin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _panelRadioButtons
            // 
            _panelRadioButtons.Controls.Add(_radioButtonManual);
            _panelRadioButtons.Controls.Add(_radioButtonAutomatic);
            _panelRadioButtons.Dock = DockStyle.Left;
            _panelRadioButtons.Location = new System.Drawing.Point(0, 0);
            _panelRadioButtons.Name = "_panelRadioButtons";
            _panelRadioButtons.Size = new System.Drawing.Size(220, 24);
            _panelRadioButtons.TabIndex = 2;
            // 
            // _radioButtonManual
            // 
            _radioButtonManual.FlatStyle = FlatStyle.System;
            _radioButtonManual.Location = new System.Drawing.Point(0, 0);
            _radioButtonManual.Margin = new Padding(3, 0, 3, 0);
            _radioButtonManual.Name = "_radioButtonManual";
            _radioButtonManual.Size = new System.Drawing.Size(104, 24);
            _radioButtonManual.TabIndex = 0;
            _radioButtonManual.Text = "manuell";
            // 
            // _radioButtonAutomatic
            // 
            _radioButtonAutomatic.Checked = true;
            _radioButtonAutomatic.FlatStyle = FlatStyle.System;
            _radioButtonAutomatic.Location = new System.Drawing.Point(104, 0);
            _radioButtonAutomatic.Margin = new Padding(3, 0, 3, 0);
            _radioButtonAutomatic.Name = "_radioButtonAutomatic";
            _radioButtonAutomatic.Size = new System.Drawing.Size(104, 24);
            _radioButtonAutomatic.TabIndex = 1;
            _radioButtonAutomatic.TabStop = true;
            _radioButtonAutomatic.Text = "automatisch";
            // 
            // ControlAssessmentItemSubordinateClosing
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_panelButtom);
            Controls.Add(_panelTop);
            Name = "ControlAssessmentItemSubordinateClosing";
            Size = new System.Drawing.Size(374, 49);
            _panelButtom.ResumeLayout(false);
            _panelTop.ResumeLayout(false);
            _panelBegin.ResumeLayout(false);
            _panelRadioButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion // Component Designer generated code
    }
}
