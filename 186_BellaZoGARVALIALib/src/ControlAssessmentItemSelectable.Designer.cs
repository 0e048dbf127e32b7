using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	partial class ControlAssessmentItemSelectable
	{
		private IContainer components = null;

		#region Control Specific

		#region Control Event Handlers

		private void ComboBoxAssessmentItem_SelectedChanged(object sender, EventArgs e)
		{
			if (_handleControlChangedEvent)
				OnAssessmentItemChanged();
		}

		#endregion

		#region Logic

		public void Set(IAssessmentItem assessmentItem)
		{
			try
			{
				_handleControlChangedEvent = false;

				AddToComboxAssessmentItem(assessmentItem);
			}
			finally
			{
				_handleControlChangedEvent = true;
			}
		}

		private void AddToComboBoxAssessmentItemsSubordinate(IAssessmentItem assessmentItem)
		{
			if (this.AllowAssessmentItemSubordinate)
			{
				foreach (IAssessmentItemSubordinate assessmentItemSubordinate in assessmentItem.GetAssessmentItemsSubordinate())
				{
					if (this.EnforceFunctionConfiguration)
					{
						if (!assessmentItemSubordinate.Proceeding.GetAvailableAccountConfigurations().Any(ac => ac.GetAvailableFunctionConfigurations().Any()))
							continue;
					}

					_comboBoxAssessmentItem.Add(assessmentItemSubordinate);
				}
			}
		}

		private void AddToComboxAssessmentItem(IAssessmentItem assessmentItem)
		{
			if (!AllowMultipleAssessmentItems)
			{
				_comboBoxAssessmentItem.Clear();
			}

			_comboBoxAssessmentItem.Add(new List<IAssessmentItem> { assessmentItem });

			if (assessmentItem.HasAssessmentItemSubordinate)
			{
				AddToComboBoxAssessmentItemsSubordinate(assessmentItem);
			}

			_comboBoxAssessmentItem.SelectedIndex = 0;

			if (!AllowMultipleAssessmentItems && !AllowAssessmentItemSubordinate)
			{
				_comboBoxAssessmentItem.ReadOnly = true;
			}
			else
			{
				_comboBoxAssessmentItem.ReadOnly = false;
			}
		}

		#endregion

		#endregion // Control Specific

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			components = new Container();
			_panelContent = new Panel();
			_comboBoxAssessmentItem = new ComboBoxVisibleUniqueObjectExtended();
			_labelAssessmentItem = new Label();

			_panelContent.SuspendLayout();

			SuspendLayout();


			// _panelContent
			_panelContent.Controls.Add(_comboBoxAssessmentItem);
			_panelContent.Controls.Add(_labelAssessmentItem);
			_panelContent.Dock = DockStyle.Fill;
			_panelContent.Location = new Point(0, 0);
			_panelContent.Name = "_panelContent";
			_panelContent.Size = new Size(500, 24);
			_panelContent.TabIndex = 0;

			// _comboBoxAssessmentItem
			_comboBoxAssessmentItem.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_comboBoxAssessmentItem.Location = new Point(104, 0);
			_comboBoxAssessmentItem.MinDropDownWidth = 200;
			_comboBoxAssessmentItem.Name = "_comboBoxAssessmentItem";
			_comboBoxAssessmentItem.SelectedIndex = -1;
			_comboBoxAssessmentItem.Size = new Size(396, 21);
			_comboBoxAssessmentItem.TabIndex = 3;
			_comboBoxAssessmentItem.TabStop = false;
			_comboBoxAssessmentItem.SelectedChanged += ComboBoxAssessmentItem_SelectedChanged;

			// _labelAssessmentItem
			_labelAssessmentItem.ImeMode = ImeMode.NoControl;
			_labelAssessmentItem.Location = new Point(0, 0);
			_labelAssessmentItem.Name = "_labelAssessmentItem";
			_labelAssessmentItem.Size = new Size(104, 20);
			_labelAssessmentItem.TabIndex = 2;
			_labelAssessmentItem.Text = "Bewertungsposten:";
			_labelAssessmentItem.TextAlign = ContentAlignment.MiddleLeft;


			// ControlAssessmentItemSelectable
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(_panelContent);
			Name = "ControlAssessmentItemSelectable";
			Size = new Size(500, 24);

			_panelContent.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		#region Fields

		private Panel _panelContent;
		private Label _labelAssessmentItem;
		private ComboBoxVisibleUniqueObjectExtended _comboBoxAssessmentItem;

		#endregion // Fields
	}
}
