using System.ComponentModel.DataAnnotations;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Umfang der Bewertung einer Abfrage: Implicit sind die Buchungen ohne Bewertung, Exlpicit die
    /// der angegebenen Bewertung, Complete beide. AssessmentUnknown fragt ohne Bewertung an.
    /// </summary>
    public enum AssessmentRange
    {
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameUndefined")]
        None,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAssessmentRangeImplicit")]
        Implicit,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAssessmentRangeExplicit")]
        Exlpicit,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAssessmentRangeComplete")]
        Complete,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAssessmentRangeUnknown")]
        AssessmentUnknown
    }
}
