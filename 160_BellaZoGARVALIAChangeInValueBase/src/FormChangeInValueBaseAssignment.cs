/*
 * Dialog that collects the base values for a change in value (begin date, starting amount,
 * periods, rate, method and notice) for one assessment item and schema, and returns them through
 * read-only properties that forward to the two child controls. A caller fills it through the two
 * Set overloads. Events from the child controls re-run the accept check, and item changes or
 * demands from the value control raise DemandChangeInValueStartingAmount, but only while the begin
 * date is valid.
 */
using System;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;

using BellaZo.GARVALIA.ChangeInValueBaseAssignment.Properties;
using BellaZo.GARVALIA.Lib;

namespace BellaZo.GARVALIA.ChangeInValueBaseAssignment {
public partial class FormChangeInValueBaseAssignment : FormDialog {
public FormChangeInValueBaseAssignment() : base() {
	this.InitializeComponent();

	// The schema cannot be picked in the dialog, so it only ever comes from Set.
	_controlAssessmentItemClassification.IsAssessmentSchemaSelectable = false;

	_controlChangeInValueBase.DemandChangeInValueStartingAmount += this.ControlChangeInValueBase_DemandChangeInValueStartingAmount;
	_controlChangeInValueBase.Changed += this.ControlChangeInValueBase_Changed;
	_controlAssessmentItemClassification.AssessmentItemChanged += this.ControlAssessmentItemClassification_AssessmentItemChanged;
}

public event EventHandler DemandChangeInValueStartingAmount;

/// <summary>
/// Returns the same value as ValueBegin.
/// </summary>
public DateTime ChangeInValueStartingDate {
	get {
		return _controlChangeInValueBase.ValueStartingDate;
	}
}

private bool IsAssessmentSchemaSelected {
	get {
		return _controlAssessmentItemClassification.IsAssessmentSchemaSelected;
	}
}

/// <summary>
/// True only when the box is checked. The box starts disabled and is enabled only by Set with
/// allowProcessingAllAssessmentSchemes true.
/// </summary>
public bool ProcessForAllAssessmentSchemes {
	get {
		return _checkBoxExtendedFunction.Checked;
	}
}

public IAssessmentItemBase SelectedAssessmentItem {
	get {
		return _controlAssessmentItemClassification.SelectedAssessmentItem;
	}
}

public BellaZo.Base.Lib.Assessment SelectedAssessmentSchema {
	get {
		return _controlAssessmentItemClassification.SelectedAssessmentSchema;
	}
}

public DateTime ValueBegin {
	get {
		return _controlChangeInValueBase.ValueStartingDate;
	}
}

public IFunctionConfiguration ValueFunctionConfiguration {
	get {
		return _controlChangeInValueBase.ValueFunctionConfiguration;
	}
}

public string ValueNotice {
	get {
		return _controlChangeInValueBase.ValueNotice;
	}
}

public Int16 ValuePeriods {
	get {
		return _controlChangeInValueBase.ValuePeriods;
	}
}

public Int16 ValueRatePercentage {
	get {
		return _controlChangeInValueBase.ValueRatePercentage;
	}
}

public decimal ValueStartingAmount {
	get {
		return _controlChangeInValueBase.ValueStartingAmount;
	}
}

/// <summary>
/// The checks run in a fixed order and only the first failing one is reported. For an invalid begin
/// date the message comes from the value control itself, not from the resources. The dialog can be
/// accepted only when all six checks pass.
/// </summary>
protected override void UpdateCanAccept() {
	if (!this.IsAssessmentSchemaSelected) {
		this.CanNotAccept(Resources.StatusMissingAssessmentSchema);
		return;
		}
	if (!_controlChangeInValueBase.IsBeginAssigned) {
		this.CanNotAccept(Resources.StatusMissingBegin);
		return;
		}
	if (!_controlChangeInValueBase.IsBeginValid) {
		this.CanNotAccept(_controlChangeInValueBase.StatusNotSavable);
		return;
		}
	if (!_controlChangeInValueBase.IsAmountValid) {
		this.CanNotAccept(Resources.StatusMissingAmount);
		return;
		}
	if (!_controlChangeInValueBase.IsPeriodsAssigned) {
		this.CanNotAccept(Resources.StatusMissingPeriods);
		return;
		}
	if (!_controlChangeInValueBase.IsChangeInValueMethodSelected) {
		this.CanNotAccept(Resources.StatusMissingChangeInValueMethod);
		return;
		}
	this.CanAccept(Resources.StatusReady);
}

private void OnDemandChangeInValueStartingAmount() {
	// The event is skipped when nobody subscribes or the begin date is invalid.
	if (this.DemandChangeInValueStartingAmount != null && _controlChangeInValueBase.IsBeginValid) {
		this.DemandChangeInValueStartingAmount(this, EventArgs.Empty);
		}
}

private void ControlAssessmentItemClassification_AssessmentItemChanged(System.Object sender, System.EventArgs e) {
	// The amount is requested before the accept check runs.
	this.OnDemandChangeInValueStartingAmount();
	this.UpdateCanAccept();
}

private void ControlChangeInValueBase_Changed(Object sender, EventArgs e) {
	this.UpdateCanAccept();
}

private void ControlChangeInValueBase_DemandChangeInValueStartingAmount(object sender, EventArgs e) {
	this.OnDemandChangeInValueStartingAmount();
}

public void Set(AssessmentItemAssessmentSchemaLink assessmentItemAssessmentSchemaLink) {
	// If the item does not implement IAssessmentItem, the as cast passes null. The proceeding is
	// still read from the uncast item.
	_controlAssessmentItemClassification.Set(assessmentItemAssessmentSchemaLink.AssessmentItem as IAssessmentItem);
	_controlAssessmentItemClassification.Set(assessmentItemAssessmentSchemaLink.AssessmentSchema);
	_controlChangeInValueBase.Set(assessmentItemAssessmentSchemaLink.AssessmentItem.Proceeding);
}

public void Set(decimal activationAmount, DateTime nextPeriod, bool allowProcessingAllAssessmentSchemes) {
	_controlChangeInValueBase.Set(activationAmount);

	_controlChangeInValueBase.SetChangeInValueNextPeriod(nextPeriod);

	_checkBoxExtendedFunction.Enabled = allowProcessingAllAssessmentSchemes;
	_labelExtentedFunction.Enabled = allowProcessingAllAssessmentSchemes;

	// Clearing the box when processing is no longer allowed keeps ProcessForAllAssessmentSchemes
	// from staying true.
	if (_checkBoxExtendedFunction.Checked && !allowProcessingAllAssessmentSchemes) {
		_checkBoxExtendedFunction.Checked = false;
		_labelExtentedFunction.Enabled = false;
		}
}
}
}
