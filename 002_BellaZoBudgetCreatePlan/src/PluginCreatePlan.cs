/*
 * Builds a new budget plan from the values entered in a child form and stores it. The constructor
 * sets the menu, access and help settings. Process attaches the form's data, periods, groups and
 * filters to one plan object, and parses the template into rows and positions when the form is
 * expanded. It then runs Save through the transaction repeater and calls OnDemand only when Start
 * returns true.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Budget.CreatePlan {
  public sealed class PluginCreatePlan : PluginFunctionChildForm<IPluginManagement, FormCreatePlan> {
    public PluginCreatePlan() {
      Caption = Properties.Resources.MenuCaption;
      AccessPathBase = "accounting/budget";
      AccessPath = "accounting/budget/create_plan";
      AccessCaption = Properties.Resources.AccessCaption;
      AccessDescription = Properties.Resources.AccessDescription;

      MenuPathBase = "/create";
      MenuCaptionBase = Properties.Resources.MenuCaptionBase;
      MenuPath = "/create/1plan";
      ShortcutKeys = Properties.Resources.ShortcutKeys.Parse<Keys>();
      HelpTopic = "330.html#c1266";
    }


    [Requirement]
    public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }


    protected override void Process(FormCreatePlan form) {
      var plan = new BellaZo.Budget.Lib.Plan();

      var data = new PlanData(
        plan,
        form.PlanNumber,
        form.PlanName,
        form.PlanDescription,
        form.PlanAccountingUnit,
        form.PlanAssessment);

      // Each period is built against the same plan instance. ToArray<IPeriod> yields the IPeriod[]
      // type that Save expects.
      var periods = form.GetPlanPeriods().Select(p => new Period(plan, p.Begin, p.End)).ToArray<IPeriod>();

      var groups = form.GetGroupAccounts().Select(a => new Group(plan, a)).ToArray();

      var filters = form.GetFilterAccounts().Select(a => new Filter(plan, a)).ToArray();

      plan.Add(data);
      foreach (var r in periods)
        plan.Add(r);

      foreach (var r in groups)
        plan.Add(r);

      foreach (var r in filters)
        plan.Add(r);

      var rows = new List<IRow>();
      var positions = new List<IPosition>();

      // Rows and positions stay empty unless the form is expanded, so Save then skips them.
      if (form.IsExpanded) {
        var parser = new PlanTemplateParser(plan, form.PlanTemplate);
        rows = parser.GetRows();
        positions = parser.GetPositions();
      }

      if (PluginTransactionRepeater.Clone(Properties.Resources.ActionName).Start(() => Save(plan, data, periods, groups, filters, rows, positions)))
        OnDemand(plan);
    }

    private void Save(IPlan plan, IPlanData data, IPeriod[] periods, Group[] groups, Filter[] filters, List<IRow> rows, List<IPosition> positions) {
      // The plan is saved before the objects built against it.
      PluginModelFacade.Save(plan);

      PluginModelFacade.Save(data);

      // The Any checks skip the Save call for empty collections.
      if (periods.Any())
        PluginModelFacade.Save(periods);

      if (groups.Any())
        PluginModelFacade.Save(groups);

      if (filters.Any())
        PluginModelFacade.Save(filters);

      if (rows.Any()) {
        // Rows are saved as a batch first. A second batch then saves the GetLast result of every
        // row, and positions follow the same pattern.
        PluginModelFacade.Save(rows.ToArray());
        PluginModelFacade.Save(rows.Select(r => r.GetLast()).ToArray());
      }

      if (positions.Any()) {
        PluginModelFacade.Save(positions.ToArray());
        PluginModelFacade.Save(positions.Select(r => r.GetLast()).ToArray());
      }
    }
  }
}
