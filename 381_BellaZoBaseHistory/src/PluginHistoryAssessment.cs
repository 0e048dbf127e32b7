using BellaZo.Base.History.Properties;
using BellaZo.Base.Lib;
using MelnoFen.History.Classes;

namespace BellaZo.Base.History;

/// <summary>
/// Plugin zur History für Änderungen an Beurteilungen
/// </summary>
public sealed class PluginHistoryAssessment : PluginHistoryDataDeletable<Assessment, AssessmentData>
{
    /// <summary>
    /// Konstruktor
    /// </summary>
    public PluginHistoryAssessment()
    {
        // There is no GetHandles override, so finding assessments for a related record is left
        // entirely to the base class.
        Caption = Resources.CaptionAssessment;
        Description = Resources.DescriptionAssessment;
        AccessPath = "history/assessment";
        AccessName = Resources.AccessCaptionAssessment;
    }
}
