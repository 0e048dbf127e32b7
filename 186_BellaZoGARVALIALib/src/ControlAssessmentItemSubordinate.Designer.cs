using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using Condition = BellaZo.MelnoFen.Lib.Condition;

namespace BellaZo.GARVALIA.Lib
{
	partial class ControlAssessmentItemSubordinate
	{
		#region Construction and Destruction

		public ControlAssessmentItemSubordinate()
		{
			InitializeComponent();

			_controlContainerType.ContainerMainVisible = false;
			_controlNumberNameDescription.EnforceUniqueNumber = true;

			_controlNumberNameDescription.Changed += ControlNumberNameDescription_Changed;
			_controlContainerType.Changed += ControlContainerType_Changed;
			_controlAssessmentItemSubordinateClosing.Changed += ControlAssessmentItemSubordinateClosing_Changed;
		}

		#endregion // Construction and Destruction

		#region Events

		private bool _enableChangedEvent = true;

		private void ControlAssessmentItemSubordinateClosing_Changed(object sender, EventArgs e)
		{
			if (_enableChangedEvent) 
				OnChanged();
		}

		private void ControlContainerType_Changed(object sender, EventArgs e)
		{
			if (IsParentAssessmentItemAssigned)
				ConfigureControlAutomaticClosing();

			if (_enableChangedEvent)
				OnChanged();
		}

		private void ControlNumberNameDescription_Changed(object sender, EventArgs e)
        {
			if (_enableChangedEvent)
				OnChanged();
        }

		#endregion // Events

		#region Logic

		public void SetControlNumberNameDescriptionVisible(bool visible)
        {
            _tableLayoutPanel.SetRowsVisible(_controlNumberNameDescription, visible, 24);
        }

        public void SetParentAssessmentItem(IAssessmentItem parentAssessmentItem, Assessment assessmentSchema)
		{
			_assessmentSchema = assessmentSchema;
			_parentAssessmentItem = parentAssessmentItem;

            _controlContainerType.SetContainerPreliminaryEnabled(_parentAssessmentItem.Proceeding.HasContainerPreliminary);
            _controlContainerType.SetContainerBreakConditionEnabled(_parentAssessmentItem.Proceeding.HasContainerBreakCondition);
			_controlContainerType.SetContainerParallelClosingEnabled(IsParallelClosingAvailable());

            _controlNumberNameDescription.KnownObjects = _parentAssessmentItem.GetAssessmentItemsSubordinate();

			if (IsCreateMode)
			{
                if (!_parentAssessmentItem.HasChangeInValueBase(_assessmentSchema) 
                    && _parentAssessmentItem.Proceeding.HasContainerParallelClosing
					|| IsParallelClosingAvailable())
				{
                    _controlContainerType.Selected = ContainerType.ParallelClosing;
				}
                else if (_parentAssessmentItem.Proceeding.HasContainerPreliminary)
				{
					_controlContainerType.Selected = ContainerType.Preliminary;
				}
                else if(_parentAssessmentItem.Proceeding.HasContainerBreakCondition)
				{
					_controlContainerType.Selected = ContainerType.BreakCondition;
				}

				string parentNumber = _parentAssessmentItem.Number;

				if (parentNumber.Length <= 20)
				{
					if (_parentAssessmentItem.GetAssessmentItemsSubordinate().Any())
					{
						_controlNumberNameDescription.ValueNumber
                            = Util.AssignNextNumber(_parentAssessmentItem.GetAssessmentItemsSubordinate(), false, false);
					}
					else
					{
						_controlNumberNameDescription.ValueNumber
                            = parentAssessmentItem.Number + "-" + Util.AssignNextNumber(_parentAssessmentItem.GetAssessmentItemsSubordinate(), false, false);
					}
				}

				ConfigureControlAutomaticClosing();
			}
		}

        private void ConfigureControlAutomaticClosing()
        {
            if (_parentAssessmentItem.HasChangeInValueBase(_assessmentSchema))
			{
                bool isParallelClosingAvailable = this.IsParallelClosingAvailable();

				_controlAssessmentItemSubordinateClosing
                    .SetAutomaticClosingEnabled(isParallelClosingAvailable);

				_controlAssessmentItemSubordinateClosing
                    .SetValues(false, _parentAssessmentItem.GetChangeInValueBegin(_assessmentSchema), null,
                        _controlContainerType.Selected == ContainerType.ParallelClosing,
                        _parentAssessmentItem, _assessmentSchema);
			}
			else
			{
				_controlAssessmentItemSubordinateClosing
                    .SetAutomaticClosingEnabled(false);
			}
        }

        private bool IsParallelClosingAvailable()
        {
            if (!_parentAssessmentItem.HasChangeInValueBase(_assessmentSchema))
                return false;

            string pluginId = _parentAssessmentItem.GetChangeInValueBase(_assessmentSchema).FunctionConfiguration.PluginId;

            Predicate<IFunctionConfiguration> pred = fc => fc.PluginId == pluginId;

            return _parentAssessmentItem.Proceeding.HasContainerParallelClosing
                && _parentAssessmentItem.Proceeding.GetFunctionConfigurations(pred).Any(fc => fc.AccountConfiguration.ContainerClass.IsAssessmentItemSubordinateProvided());
        }

        public void Set(IAssessmentItemSubordinate assessmentItemSubordinate, Assessment assessmentSchema)
		{

			Condition.ArgumentIsNotNull(assessmentItemSubordinate, "assessmentItemSubordinate",
				Properties.Resources.MessageAssessmentItemSubordinateIsNull);

			_assessmentItemSubordinate = assessmentItemSubordinate;

			try
			{
				_enableChangedEvent = false;

				SetParentAssessmentItem(assessmentItemSubordinate.ParentAssessmentItem, assessmentSchema);

				_controlNumberNameDescription.Set(_assessmentItemSubordinate);
				_controlNumberNameDescription.KnownObjects = _assessmentItemSubordinate.ParentAssessmentItem.GetAssessmentItemsSubordinate();
                _controlNumberNameDescription.SetContext(_assessmentItemSubordinate);

				_controlContainerType.Selected = _assessmentItemSubordinate.ContainerType;
                _controlContainerType.SetContainerBreakConditionEnabled(false);
                _controlContainerType.SetContainerPreliminaryEnabled(false);
                _controlContainerType.SetContainerParallelClosingEnabled(false);
				
				DateTime? begin = null;
				IFunctionConfiguration functionConfiguration = null;

                if (_assessmentItemSubordinate.ParentAssessmentItem.HasChangeInValueBase(_assessmentSchema))
                {
                    begin = _assessmentItemSubordinate.IsAutomaticClosing(assessmentSchema)
                        ? _assessmentItemSubordinate.GetChangeInValueBegin(assessmentSchema)
                        : _assessmentItemSubordinate.ParentAssessmentItem.GetChangeInValueBegin(assessmentSchema);

					functionConfiguration = _assessmentItemSubordinate.IsAutomaticClosing(assessmentSchema)
						? _assessmentItemSubordinate.GetChangeInValueBase(assessmentSchema).FunctionConfiguration
						: null;
				}

				_controlAssessmentItemSubordinateClosing
                    .SetValues(_assessmentItemSubordinate.IsAutomaticClosing(assessmentSchema), begin,
                        functionConfiguration, _assessmentItemSubordinate.IsParallelClosing,
                        _assessmentItemSubordinate.ParentAssessmentItem, assessmentSchema);

                _controlAssessmentItemSubordinateClosing
                    .SetAutomaticClosingEnabled(_parentAssessmentItem.HasChangeInValueBase(assessmentSchema));
			}
			finally
			{
				_enableChangedEvent = true;
			}
		}

        public void SetValuesAutomaticClosing(bool isAutomaticClosing, DateTime? begin, IFunctionConfiguration functionConfiguration,
            bool isContainerParallelClosing, IAssessmentItem parentAssessmentItem, Assessment assessmentSchema)
		{
            _controlAssessmentItemSubordinateClosing
                .SetValues(isAutomaticClosing, begin, functionConfiguration, isContainerParallelClosing,
                    parentAssessmentItem, assessmentSchema);
		}

        public void SetAutomaticClosingEnabled(bool state)
        {
			_controlAssessmentItemSubordinateClosing.SetAutomaticClosingEnabled(state);
        }

		#endregion // Logic

		#region Properties

		public bool EnforceUniqueNumber
		{
			get { return _controlNumberNameDescription.EnforceUniqueNumber; }
			set { _controlNumberNameDescription.EnforceUniqueNumber = value; }
		}

		public bool IsAutomaticClosingModified
		{
			get
			{
				if (IsCreateMode)
					return false;
				else
					return _controlAssessmentItemSubordinateClosing.IsAutomaticClosingModified;
			}
		}

        public bool IsBeginAutomaticClosingAssigned
		{
			get { return ValueBegin.HasValue; }
		}

        public bool IsBeginAutomaticClosingModified
		{
			get { return _controlAssessmentItemSubordinateClosing.IsAutomaticClosingBeginModified; }
		}

        public bool IsBeginAutomaticClosingValid
		{
			get
			{
				if (!ValueIsAutomaticClosing && !ValueBegin.HasValue)
					return true;

				if (!ValueIsAutomaticClosing)
					return false;

				DateTime lowerBound = _parentAssessmentItem.GetChangeInValueBegin(_assessmentSchema);
                DateTime higherBound = _parentAssessmentItem.GetChangeInValueLastPeriodEnd(_assessmentSchema);

                return ValueBegin >= lowerBound && ValueBegin <= higherBound;
			}
		}

		public bool IsControlNumberNameDescriptionModified
		{
			get { return _controlNumberNameDescription.Modified; }
		}

		private bool IsCreateMode
		{
			get
			{
				return _assessmentItemSubordinate == null;
			}
		}

		public bool IsFunctionConfigurationAssigned
		{
			get { return _controlAssessmentItemSubordinateClosing.IsFunctionConfigurationAssigned; }
		}

		public bool IsNameAssigned
		{
			get { return _controlNumberNameDescription.IsNameAssigned; }
		}

		public bool IsNumberAssigned
		{
			get
			{
				return _controlNumberNameDescription.IsNumberAssigned;
			}
		}

		public bool IsNumberValid
		{
			get { return _controlNumberNameDescription.IsNumberValid; }
		}

		private bool IsParentAssessmentItemAssigned
		{
			get { return _parentAssessmentItem != null; }
		}

		public override bool Modified
		{
			get
			{
				if (IsCreateMode)
				{
					return !string.IsNullOrEmpty(ValueNumber)
						|| !string.IsNullOrEmpty(ValueName)
						|| !string.IsNullOrEmpty(ValueDescription);
				}
				else
				{
					return _assessmentItemSubordinate.Number != ValueNumber
						|| _assessmentItemSubordinate.Name != ValueName
						|| _assessmentItemSubordinate.Description != ValueDescription
						|| _controlAssessmentItemSubordinateClosing.Modified;
				}
			}
		}

		public override bool Savable
		{
			get
			{
				if(IsControlNumberNameDescriptionModified && _controlAssessmentItemSubordinateClosing.Modified)
				{
					return _controlNumberNameDescription.Savable
						&& _controlAssessmentItemSubordinateClosing.Savable;
				}

				if(IsControlNumberNameDescriptionModified)
				{
					return _controlNumberNameDescription.Savable;
				}

				return _controlAssessmentItemSubordinateClosing.Savable;
			}
		}

		public DateTime? ValueBegin
		{
			get
			{
				if(!_parentAssessmentItem.HasChangeInValueBase(_assessmentSchema) || !ValueIsAutomaticClosing)
					return null;

				return _controlAssessmentItemSubordinateClosing.ValueBegin
					?? _parentAssessmentItem.GetChangeInValueBegin(_assessmentSchema);
			}
		}

		public ContainerType ValueContainerType
		{
			get { return _controlContainerType.Selected; }
		}

		public string ValueDescription
		{
			get { return _controlNumberNameDescription.ValueDescription; }
		}

		public IFunctionConfiguration ValueFunctionConfiguration
		{
			get { return _controlAssessmentItemSubordinateClosing.ValueFunctionConfiguration; }
		}

        public bool ValueIsAutomaticClosing
		{
			get { return _controlAssessmentItemSubordinateClosing.ValueIsAutomaticClosing; }
		}

		public string ValueName
		{
			get { return _controlNumberNameDescription.ValueName; }
			set { _controlNumberNameDescription.ValueName = value; }
		}

		public string ValueNumber
		{
			get { return _controlNumberNameDescription.ValueNumber; }
		}

		#endregion // Properties

		#region Overrides

		public override void Clear()
		{
			_controlNumberNameDescription.Clear();

			if (IsCreateMode)
			{
				SetParentAssessmentItem(_parentAssessmentItem, _assessmentSchema);
			}
			else
			{
				Set(_assessmentItemSubordinate, _assessmentSchema);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion // Overrides

		#region Component Designer generated code

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			_controlNumberNameDescription = new ControlNumberNameDescription();
			_controlAssessmentItemSubordinateClosing = new ControlAssessmentItemSubordinateClosing();
			_labelClosing = new System.Windows.Forms.Label();
			_controlContainerType = new ControlContainerType();
			_labelContainer = new System.Windows.Forms.Label();
			_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();

			_tableLayoutPanel.SuspendLayout();

			SuspendLayout();

			// controlNumberNameDescription
			_controlNumberNameDescription.CaptionNumber = "&Nummer:";
			_tableLayoutPanel.SetColumnSpan(_controlNumberNameDescription, 2);
			_controlNumberNameDescription.ContextMain = null;
			_controlNumberNameDescription.DefaultContextMenuStrip = null;
			_controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			_controlNumberNameDescription.EnforceUniqueNumber = true;
			_controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
			_controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
			_controlNumberNameDescription.Name = "_controlNumberNameDescription";
			_tableLayoutPanel.SetRowSpan(_controlNumberNameDescription, 3);
			_controlNumberNameDescription.Size = new System.Drawing.Size(600, 72);
			_controlNumberNameDescription.TabIndex = 2;

			// _controlAssessmentItemSubordinateClosing
			_controlAssessmentItemSubordinateClosing.ContextMain = null;
			_controlAssessmentItemSubordinateClosing.DefaultContextMenuStrip = null;
			_controlAssessmentItemSubordinateClosing.Dock = System.Windows.Forms.DockStyle.Fill;
			_controlAssessmentItemSubordinateClosing.Location = new System.Drawing.Point(104, 96);
			_controlAssessmentItemSubordinateClosing.Margin = new System.Windows.Forms.Padding(0);
			_controlAssessmentItemSubordinateClosing.Name = "_controlAssessmentItemSubordinateClosing";
			_tableLayoutPanel.SetRowSpan(_controlAssessmentItemSubordinateClosing, 2);
			_controlAssessmentItemSubordinateClosing.Size = new System.Drawing.Size(496, 48);
			_controlAssessmentItemSubordinateClosing.TabIndex = 7;

			// _labelClosing
			_labelClosing.Dock = System.Windows.Forms.DockStyle.Fill;
			_labelClosing.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			_labelClosing.Location = new System.Drawing.Point(0, 96);
			_labelClosing.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			_labelClosing.Name = "_labelClosing";
			_labelClosing.Size = new System.Drawing.Size(104, 20);
			_labelClosing.TabIndex = 5;
			_labelClosing.Text = "&Auflösung:";
			_labelClosing.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// _controlContainerType
			_controlContainerType.ContainerMainVisible = false;
			_controlContainerType.ContextMain = null;
			_controlContainerType.DefaultContextMenuStrip = null;
			_controlContainerType.Dock = System.Windows.Forms.DockStyle.Fill;
			_controlContainerType.Location = new System.Drawing.Point(104, 72);
			_controlContainerType.Margin = new System.Windows.Forms.Padding(0);
			_controlContainerType.Name = "_controlContainerType";
			_controlContainerType.Selected = ContainerType.ParallelClosing;
			_controlContainerType.Size = new System.Drawing.Size(496, 24);
			_controlContainerType.TabIndex = 3;

			// _labelContainer
			_labelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			_labelContainer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			_labelContainer.Location = new System.Drawing.Point(0, 72);
			_labelContainer.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			_labelContainer.Name = "_labelContainer";
			_labelContainer.Size = new System.Drawing.Size(104, 20);
			_labelContainer.TabIndex = 2;
			_labelContainer.Text = "&Typ:";
			_labelContainer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// _tableLayoutPanel
			_tableLayoutPanel.ColumnCount = 2;
			_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			_tableLayoutPanel.Controls.Add(_labelClosing, 0, 4);
			_tableLayoutPanel.Controls.Add(_controlContainerType, 1, 3);
			_tableLayoutPanel.Controls.Add(_controlNumberNameDescription, 0, 0);
			_tableLayoutPanel.Controls.Add(_labelContainer, 0, 3);
			_tableLayoutPanel.Controls.Add(_controlAssessmentItemSubordinateClosing, 1, 4);
			_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			_tableLayoutPanel.Name = "_tableLayoutPanel";
			_tableLayoutPanel.RowCount = 7;
			_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			_tableLayoutPanel.Size = new System.Drawing.Size(600, 144);
			_tableLayoutPanel.TabIndex = 1;

			// ControlAssessmentItemSubordinate
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(_tableLayoutPanel);
			Name = "ControlAssessmentItemSubordinate";
			Size = new System.Drawing.Size(600, 144);

			_tableLayoutPanel.ResumeLayout(false);

			ResumeLayout(false);

		}

		#endregion

		#region Fields

		private IAssessmentItemSubordinate _assessmentItemSubordinate;
		private Assessment _assessmentSchema;
		private IAssessmentItem _parentAssessmentItem;

		#region _tableLayoutPanel

		private System.ComponentModel.IContainer components = null;
		private BellaZo.GARVALIA.Lib.ControlContainerType _controlContainerType;
		private System.Windows.Forms.Label _labelContainer;
		private BellaZo.GARVALIA.Lib.ControlNumberNameDescription _controlNumberNameDescription;
		private BellaZo.GARVALIA.Lib.ControlAssessmentItemSubordinateClosing _controlAssessmentItemSubordinateClosing;
		private System.Windows.Forms.Label _labelClosing;
		private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;

		#endregion // _tableLayoutPanel

		#endregion // Fields

	}
}
