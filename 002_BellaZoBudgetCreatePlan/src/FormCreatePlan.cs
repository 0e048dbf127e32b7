using System;
using System.Collections.Generic;
using System.Linq;
using global::BellaZo.MelnoFen.Lib;
using bl = global::BellaZo.Base.Lib;
using bs = global::BellaZo.Budget.Lib;
using common = global::BellaZo.MelnoFen.Lib;
using Res = global::BellaZo.Budget.CreatePlan.Properties.Resources;

namespace BellaZo.Budget.CreatePlan;

/// <summary>
/// Ein <c>FormCreatePlan</c>-Formular dient der Erfassung von Budget-Plänen.
/// </summary>
public sealed partial class FormCreatePlan : common::FormDialog
{
    /// <summary>
    /// Zeile, in der die Steuerung für die Wirtschaftseinheit erscheint.
    /// </summary>
    const int _ROW_ACCOUNTING_UNIT = 3;

    /// <summary>
    /// Zeile, in der die Steuerung für die Bewertung erscheint.
    /// </summary>
    const int _ROW_ASSESSMENT = 4;

    /// <summary>
    /// Zeile, in der die Steuerung für den Verpflichtenden Kunden erscheint.
    /// </summary>
    const int _ROW_MANDATORY_CLIENT = 5;

    /// <summary>
    /// Initialisiert eine neue Instanz der <c>FormCreatePlan</c>-Klasse.
    /// </summary>
    public FormCreatePlan()
    {
        InitializeComponent();
        // This has to run after InitializeComponent, because Collapse reads the width of the
        // template box.
        Collapse();
    }

    /// <summary>
    /// Führt im erweiterte Zustand einen Wechsel in den komprimierten Zustand aus. 
    /// </summary>
    protected override void Collapse()
    {
        // The collapsed width removes the template column and the 8-pixel spacer column from the
        // full width: 1024 - (492 + 8) = 524 with the designer sizes.
        Width = 1024 - (_textBoxTemplate.Width + 8);
    }

    /// <summary>
    /// Führt im komprimierten Zustand einen Wechsel in den erweiterten Zustand aus. 
    /// </summary>
    protected override void Expand()
    {
        // This full width is the value that Collapse subtracts from.
        Width = 1024;
    }

    /// <summary>
    /// Holt oder setzt die Wirtschaftseinheit des Plans.
    /// </summary>
    public bl::IAccountingUnit PlanAccountingUnit
    {
        get { return _controlPlan.PlanAccountingUnit; }
        set { _controlPlan.PlanAccountingUnit = value; }
    }

    /// <summary>
    /// Holt oder setzt die Bewertung des Plans.
    /// </summary>
    public bl::Assessment PlanAssessment
    {
        get { return _controlPlan.PlanAssessment; }
        set { _controlPlan.PlanAssessment = value; }
    }

    /// <summary>
    /// Holt oder setzt die Beschreibung des Plans.
    /// </summary>
    public string PlanDescription
    {
        get { return _controlPlan.PlanDescription; }
        set { _controlPlan.PlanDescription = value; }
    }

    /// <summary>
    /// Holt oder setzt den Namen des Plans.
    /// </summary>
    public string PlanName
    {
        get { return _controlPlan.PlanName; }
        set { _controlPlan.PlanName = value; }
    }

    /// <summary>
    /// Holt die Vorlage des Plans.
    /// </summary>
    public string PlanTemplate => _textBoxTemplate.Text;

    /// <summary>
    /// Holt oder setzt die Nummer des Plans.
    /// </summary>
    public string PlanNumber
    {
        get { return _controlPlan.PlanNumber; }
        set { _controlPlan.PlanNumber = value; }
    }

    /// <summary>
    /// Fügt die angegebenen Pläne der Pläneliste hinzu.
    /// </summary>
    /// <param name="plans">
    /// Eine Aufzählung mit hinzuzufügenden Plänen.
    /// </param>
    [common::AddData(common::AddDataEnum.Available)]
    public void AddRange(IEnumerable<bs::IPlan> plans)
    {
        // These plans only feed the number suggestion and the duplicate check.
        _plans.AddRange(plans);
    }

    /// <summary>
    /// Fügt die angegebenen Wirtschaftseinheiten der Liste hinzu.
    /// </summary>
    /// <param name="accountingUnits">
    /// Eine Aufzählung mit Wirtschaftseinheiten.
    /// </param>
    [common::AddData(common::AddDataEnum.Available)]
    public void AddRange(IEnumerable<bl::IAccountingUnit> accountingUnits)
    {
        // The list is materialized once because it is enumerated several times below.
        var units_available = accountingUnits.Available().ToList();

        _controlPlan.AddRange(units_available);

        if (units_available.Any())
        {
            // The lowest-numbered unit is preselected. With no units the selection stays null and
            // confirmation stays blocked.
            _controlPlan.PlanAccountingUnit = units_available.OrderByNumber().First();
        }

        // With exactly one unit there is nothing to choose, so its row is hidden.
        if (units_available.IsSingle())
        {
            _tableLayoutPanel.SetRowVisible(_ROW_ACCOUNTING_UNIT, false, 0);

            _controlPlan.VisibleAccountingUnit = false;
        }
    }

    /// <summary>
    /// Fügt die angegebenen verpflichtenden Kunden der Liste hinzu.
    /// </summary>
    /// <param name="mandatoryClients">
    /// Eine Aufzählung mit verpflichtenden Kunden.
    /// </param>
    [common::AddData(common::AddDataEnum.Available)]
    public void AddRange(IEnumerable<bl::IMandatoryClient> mandatoryClients)
    {
        var mc_available = mandatoryClients.Available().ToList();

        _controlPlan.AddRange(mc_available);
        _mandatoryClients.AddRange(mc_available);

        if (mc_available.Any())
        {
            _controlPlan.PlanMandatoryClient = mc_available.OrderByNumber().First();
        }

        // A single client leaves no choice, so the row is hidden after it is preselected.
        if (mc_available.IsSingle())
        {
            _tableLayoutPanel.SetRowVisible(_ROW_MANDATORY_CLIENT, false, 0);

            _controlPlan.VisibleMandatoryClient = false;
        }
    }

    /// <summary>
    /// Fügt die angegebenen Bewertung der Liste hinzu.
    /// </summary>
    /// <param name="assessment">
    /// Eine Aufzählung mit Bewertung.
    /// </param>
    [common::AddData(common::AddDataEnum.Available)]
    public void AddRange(IEnumerable<bl::Assessment> assessment)
    {
        var assessments_available = assessment.Available().ToList();

        _controlPlan.AddRange(assessments_available);

        if (assessments_available.Any())
        {
            _controlPlan.PlanAssessment = assessments_available.OrderByNumber().First();
        }

        // Unlike units and clients, this row is only hidden when there are no assessments. A
        // single one stays visible.
        if (assessments_available.None())
        {
            _tableLayoutPanel.SetRowVisible(_ROW_ASSESSMENT, false, 0);

            _controlPlan.VisibleAssessment = false;
        }
    }

    /// <summary>
    /// Ermittelt die Eigenschaftsfilter-Variablen.
    /// </summary>
    /// <returns>
    /// Eine Aufzählung mit Eigenschaftsfilter-Variablen.
    /// </returns>
    public IEnumerable<bl::IAccount> GetFilterAccounts()
    {
        return _controlPlan.GetFilterAccounts();
    }

    /// <summary>
    /// Ermittelt die Gruppierung.
    /// </summary>
    /// <returns>
    /// Eine Aufzählung mit Konten-Variablen.
    /// </returns>
    public IEnumerable<bl::IAccount> GetGroupAccounts()
    {
        return _controlPlan.GetGroupAccounts();
    }

    /// <summary>
    /// Ermittelt die im Formular ausgewählten Zeiträume.
    /// </summary>
    /// <returns>
    /// Eine Aufzählung aller ausgewählten Zeiträume.
    /// </returns>
    public IEnumerable<common::DatePeriod> GetPlanPeriods()
    {
        return _controlPeriods.GetPeriods();
    }

    /// <summary>
    /// Ermittelt die Annehmbarkeit.
    /// </summary>
    protected override void UpdateCanAccept()
    {
        // Only the first failing check sets the status, so an empty or duplicate number is
        // reported before a missing name or accounting unit.
        if (string.IsNullOrWhiteSpace(PlanNumber))
        {
            CanNotAccept(Res.StatusEnterNumber);
        }
        else if (_plans.Available().IsOccupied(PlanNumber))
        {
            CanNotAccept(string.Format(Res.StatusNumberCollision, PlanNumber, _plans.Available().ByNumber(PlanNumber)));
        }
        else if (string.IsNullOrWhiteSpace(PlanName))
        {
            CanNotAccept(Res.StatusEnterName);
        }
        else if (PlanAccountingUnit is null)
        {
            CanNotAccept(Res.StatusSelectAccountingUnit);
        }
        else if (IsExpanded && !bs::PlanTemplateParser.IsValid(_textBoxTemplate.Text))
        {
            CanNotAccept(string.Empty);
        }
        else
        {
            CanAccept(Res.StatusReady);
        }
    }

    void FormCreatePlan_Load(object sender, EventArgs e)
    {
        // The number is suggested on Load rather than in the constructor, so plans passed to
        // AddRange before the dialog is shown are taken into account.
        SuggestNumber();
    }

    void SuggestNumber()
    {
        PlanNumber = Util.NextNumber(_plans.Available());
    }

    void _controlPlan_Changed(object sender, EventArgs e)
    {
        UpdateCanAccept();
    }

    void _textBoxTemplate_TextChanged(object sender, EventArgs e)
    {
        UpdateCanAccept();
    }

    readonly List<bl::IMandatoryClient> _mandatoryClients = new();
    readonly List<bs::IPlan> _plans = new();
}
