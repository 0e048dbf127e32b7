using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// A plugin that supplies pages for a supplement (subordinate asset) in an assessment.
    /// </summary>
    public interface IAssessmentItemSubordinateControlExtension : IPluginControl
    {
    }
}
