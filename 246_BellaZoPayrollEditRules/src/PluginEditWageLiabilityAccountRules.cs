/*
 * Lets a user link the current wage liability account to one wage element. FillControl loads the
 * available liability elements and preselects the element of the current account's newest
 * undeleted rule, and IsModified compares that element with the selection. Save collects the rules
 * to remove, builds one replacement rule, and runs both changes in one call through the
 * transaction repeater.
 */
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Payroll.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.EditRules;

public class PluginEditWageLiabilityAccountRules : TemplatePluginControlContext<IMainAccount, ControlWageLiabilityAccountRule>, IPluginManagementControl
{
    [Requirement]
    public IPluginModelFacade PluginModelFacade { get; set; }

    [Requirement]
    public IPluginPayrollAccountSystem PluginPayrollAccountSystem { get; set; }

    [Requirement]
    public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

    public PluginEditWageLiabilityAccountRules()
    {
        Caption = Properties.Resources.CaptionConfig;
    }

    protected override void ClearControl()
    {
        BaseControl.Selected = null;
    }

    protected override void DefineAccess()
    {
        DefineAccess("Payroll", Properties.Resources.AccessCaptionBase, Properties.Resources.AccessDescriptionBase);
        DefineAccess("Payroll/Config", Properties.Resources.AccessCaptionConfig, Properties.Resources.AccesssDescriptionConfig);
    }

    protected override void FillControl()
    {
        BaseControl.Elements = PluginPayrollAccountSystem.GetAvailableWageElementsLiability();
        BaseControl.Selected = OldElement();
    }

    protected override bool Handle(IMainAccount account)
    {
        // The control is offered only when payroll is configured, the user has Payroll/Config
        // access and the account is a wage liability account.
        return PluginPayrollAccountSystem.Configured && Access("Payroll/Config") && PluginPayrollAccountSystem.IsWageLiability(account);
    }

    protected override bool IsModified()
    {
        return OldElement() != BaseControl.Selected;
    }

    protected override void Save()
    {
        // ToArray fixes the current account's rules now, before the deferred save runs.
        var toDelete = OldRules().ToArray();
        WageLiabilityAccountRule newRule = null;
        var wageElement = BaseControl.Selected;
        if (wageElement != null)
        {
            // Undeleted rules of other accounts using the chosen element are deleted too. For
            // example, if element E is linked to account A and E is saved for account B, A's rule
            // is removed.
            var other = PluginModelFacade.Select<WageLiabilityAccountRule>(r => !r.IsDeleted && r.Element == wageElement).ToArray();
            if (other.Any())
            {
                toDelete = toDelete.Concat(other).ToArray();
            }
            newRule = new WageLiabilityAccountRule(wageElement, Current);
        }
        PluginTransactionRepeater.Clone(Properties.Resources.ActionNameSave).Start(() => Save(toDelete, newRule));
    }

    protected override void UpdateAccess()
    {
        OnChanged();
    }

    #region helper

    private bool ForCurrentAccount(WageLiabilityAccountRule rule)
    {
        return !rule.IsDeleted && rule.LiabilityAccount == Current;
    }

    private WageElement OldElement()
    {
        // When several rules match, the one with the highest Id decides the shown element.
        return PluginModelFacade.Select<WageLiabilityAccountRule>(ForCurrentAccount)
            .OrderBy(r => r.Id)
            .LastOrDefault()?.Element;
    }

    private System.Collections.Generic.IEnumerable<WageLiabilityAccountRule> OldRules()
    {
        return PluginModelFacade.Select<WageLiabilityAccountRule>(ForCurrentAccount);
    }

    private void Save(WageLiabilityAccountRule[] toDelete, WageLiabilityAccountRule newRule)
    {
        // A null rule means the selection was cleared, so only the deletions run.
        if (newRule != null)
        {
            PluginModelFacade.Save(newRule);
        }
        if (toDelete.Any())
        {
            PluginModelFacade.Delete(toDelete);
        }
    }

    #endregion
}
