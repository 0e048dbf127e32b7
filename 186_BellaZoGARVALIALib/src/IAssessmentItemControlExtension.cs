using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// A plugin that supplies pages (tabs) of the asset management window for an asset in an
    /// assessment.
    /// </summary>
    public interface IAssessmentItemControlExtension : IPluginControl
    {
    }
}
