/*
 * Provides an editable panel for accounting units. Prepare loads the available units from the
 * model facade into the control and subscribes to three control events, and UnPrepare removes
 * those same handlers, so the two calls belong together. IsModified compares the selected unit
 * with the control's field values, and Save writes those values back through the facade. Access
 * entries registered under the accounting unit preference path enable or disable creating and
 * editing in the control.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaZo.Base.ManageAccountingUnits
{
  public sealed class PluginManageAccountingUnits :
    TemplatePluginControlEditable<ControlAccountingUnits>,
    IPluginControlExtensionPreference
  {
    public PluginManageAccountingUnits()
    {
      Caption = Properties.Resources.Caption;
    }

    [global::MelnoFen.Kernel.Attributes.Requirement()]
    public IPluginModelFacade PluginModelFacade { get; set; }

    public override void Reset()
    {
      BaseControl.Reset();
    }

    protected override void DefineAccess()
    {
      DefineAccess(
        "preferences/accounting_unit",
        Properties.Resources.Caption,
        string.Empty);

      DefineAccess(
        "preferences/accounting_unit/create",
        Properties.Resources.CaptionCreate,
        Properties.Resources.DescriptionCreate);

      DefineAccess(
        "preferences/accounting_unit/edit",
        Properties.Resources.CaptionEdit,
        Properties.Resources.DescriptionEdit);
    }

    protected override bool IsModified()
    {
      // Yields false when no unit is selected. Otherwise a difference in any one of the five
      // fields counts as a pending change.
      return
        BaseControl.Selected != null &&
        (BaseControl.Selected.Abbreviation != BaseControl.AccountingUnitAbbreviation||
        BaseControl.Selected.Description != BaseControl.AccountingUnitDescription ||
        BaseControl.Selected.Name != BaseControl.AccountingUnitName ||
        BaseControl.Selected.Number != BaseControl.AccountingUnitNumber ||
        BaseControl.Selected.Factor != BaseControl.AccountingUnitFactor);
    }

    protected override bool IsSavable()
    {
      // Number, name and abbreviation must contain non-whitespace text before saving is allowed.
      // Description and factor are not checked here.
      return
        base.IsSavable() &&
        !string.IsNullOrWhiteSpace(BaseControl.AccountingUnitNumber) &&
        !string.IsNullOrWhiteSpace(BaseControl.AccountingUnitName) &&
        !string.IsNullOrWhiteSpace(BaseControl.AccountingUnitAbbreviation);
    }

    protected override void Prepare()
    {
      BaseControl.Add(PluginModelFacade.GetAvailable<IAccountingUnit>());

      BaseControl.Changed += BaseControl_Changed;
      BaseControl.DemandNew += BaseControl_DemandNew;
      BaseControl.AccountingUnitUnSelected += BaseControl_AccountingUnitUnSelected;
    }

    protected override void Save()
    {
      // Pairs the currently selected unit with the values now shown in the control's fields.
      AccountingUnitData accountingUnitData = new AccountingUnitData(
        BaseControl.Selected,
        BaseControl.AccountingUnitNumber,
        BaseControl.AccountingUnitName,
        BaseControl.AccountingUnitDescription,
        BaseControl.AccountingUnitFactor,
        BaseControl.AccountingUnitAbbreviation);

      PluginModelFacade.Save(accountingUnitData);
    }

    protected override void UnPrepare()
    {
      BaseControl.AccountingUnitUnSelected -= BaseControl_AccountingUnitUnSelected;
      BaseControl.Changed -= BaseControl_Changed;
      BaseControl.DemandNew -= BaseControl_DemandNew;
    }

    protected override void UpdateAccess()
    {
      // Access is re-read each time this runs, so the control's create and edit switches follow
      // the current rights.
      BaseControl.AllowCreate = Access("preferences/accounting_unit/create");
      BaseControl.AllowEdit = Access("preferences/accounting_unit/edit");
    }

    private void BaseControl_Changed(object sender, EventArgs e)
    {
      OnChanged();
    }

    private void BaseControl_AccountingUnitUnSelected(object sender, EventArgs e)
    {
      // Asks to save or discard only when the fields differ from the selected unit. The unit
      // itself is formatted into the resource message.
      if (IsModified())
        AskSaveOrDiscard(string.Format(Properties.Resources.MessagePartProcessChanges, BaseControl.Selected));
    }

    private void BaseControl_DemandNew(object sender, EventArgs e)
    {
      FormCreateAccountingUnit form = new FormCreateAccountingUnit();
      List<IAccountingUnit> accountingUnits = PluginModelFacade.GetAvailable<IAccountingUnit>();
      form.AddRange(accountingUnits);
      // Pre-fills the number with a value derived from all existing units.
      form.TextNumber = Util.NextNumber(accountingUnits);

      if (form.ShowDialog() == DialogResult.OK)
      {
        // A missing exponent falls back to its type's default value. The unit is saved first, and
        // then the data that references it is saved.
        AccountingUnit accountingUnit = new AccountingUnit(form.ValueExponent.GetValueOrDefault());
        PluginModelFacade.Save<IAccountingUnit>(accountingUnit);
        AccountingUnitData accountingUnitData = new AccountingUnitData(
          accountingUnit,
          form.TextNumber,
          form.TextName,
          form.TextDescription,
          form.Factor,
          form.TextAbbreviation);
        PluginModelFacade.Save(accountingUnitData);
        // The new unit is added to the control that raised the event and then selected, so it
        // appears without reloading the whole list.
        ControlAccountingUnits control = (ControlAccountingUnits)sender;
        control.Add(new List<IAccountingUnit>() { accountingUnit });
        control.Selected = accountingUnit;
      }
    }
  }
}
