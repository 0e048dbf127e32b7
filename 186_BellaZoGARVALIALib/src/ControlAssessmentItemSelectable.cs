/*
 * Shows a label and a combo box of assessment items and reports selection changes through
 * AssessmentItemChanged. Set fills the box with one item and, when AllowAssessmentItemSubordinate
 * is true, its subordinates, muting the change event while it fills. The three flags are read only
 * during filling, so set them before calling Set or Add. Add replaces the list with many items and
 * works only when AllowMultipleAssessmentItems is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using BellaZo.MelnoFen.Lib;
using BellaZo.GARVALIA.Lib.Properties;
using System.Collections;
using System.Collections.Generic;

namespace BellaZo.GARVALIA.Lib
{
	public partial class ControlAssessmentItemSelectable : ControlStandard
	{
		#region Construction and Destruction

		public ControlAssessmentItemSelectable()
		{
			InitializeComponent();

			// With these defaults Set clears the box each time, lists subordinates, and skips any
			// subordinate whose proceeding has no account configuration that offers a function
			// configuration.
			AllowAssessmentItemSubordinate = true;
			AllowMultipleAssessmentItems = false;
			EnforceFunctionConfiguration = true;
		}

		#endregion // Construction and Destruction

		#region Events

		public event EventHandler AssessmentItemChanged;

		private void OnAssessmentItemChanged()
		{
			if (AssessmentItemChanged != null)
				AssessmentItemChanged(this, EventArgs.Empty);
		}

		#endregion // Events

		#region Logic

		public void ResizeControls(int widthFirstLabelLeftSide)
		{
			// Example: label Left 0, width 104, margin 3 gives combo Left 107 and a minimum width
			// of 107 plus the combo width.
			_comboBoxAssessmentItem.Left = _labelAssessmentItem.Left + widthFirstLabelLeftSide + _comboBoxAssessmentItem.Margin.Left;

			MinimumSize = new Size(_labelAssessmentItem.Left + widthFirstLabelLeftSide + _comboBoxAssessmentItem.Margin.Left + _comboBoxAssessmentItem.Width, Height);
		}

		#endregion // Logic

		#region Properties

		[DefaultValue(true)]
		public bool AllowAssessmentItemSubordinate
		{
			get;
			set;
		}

		[DefaultValue(false)]
		public bool AllowMultipleAssessmentItems
		{
			get;
			set;
		}

		public IEnumerable<AssessmentItem> AssessmentItems
		{
			get
			{
				List<AssessmentItem> assessmentItems = new List<AssessmentItem>();

				return _comboBoxAssessmentItem.CopyValues(assessmentItems);
			}
		}

		[DefaultValue(true)]
		public bool EnforceFunctionConfiguration
		{
			get;
			set;
		}

		/// <summary>
		/// Set clears this while it fills the box and restores it in finally, so filling never
		/// raises AssessmentItemChanged.
		/// </summary>
		private bool _handleControlChangedEvent = true;

		public bool IsAnyAssessmentItemSelected
		{
			get { return _comboBoxAssessmentItem.Selected != null; }
		}

		public bool IsAssessmentItemSubordinateSelected
		{
			// Checks Selected for null first so IsSubordinate is not read when nothing usable is
			// chosen.
			get { return Selected != null && Selected.IsSubordinate; }
		}

		public IAssessmentItemBase Selected
		{
			// Null when the chosen object is not an AssessmentItemBase.
			get { return _comboBoxAssessmentItem.Selected as AssessmentItemBase; }
		}

		#endregion // Properties

        public void Add(IEnumerable<IAssessmentItemBase> assessmentItems)
        {
            if (!AllowMultipleAssessmentItems)
                throw new NotSupportedException(Resources.MessageMultipleAssessmentItemsNotSupported);

			// Clears first, so Add replaces the list rather than appending, and unlike Set it does
			// not mute the change event.
			_comboBoxAssessmentItem.Clear();
			_comboBoxAssessmentItem.Add(assessmentItems);
        }
	}
}
