/*
 * Holds the number, name and description of one assessment's data, passes them and the tag flags
 * to the base data class, and keeps a read-only reference to the owning assessment.
 */
using System.ComponentModel.DataAnnotations;
using BellaZo.Base.Lib.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class AssessmentData : NumberNameDescriptionData
    {
        public AssessmentData(Assessment assessment, string number, string name, string description,
            bool allowTags = true, bool createTags = true) : base(number, name, description, allowTags,
            createTags)
        {
            Assessment = assessment;
        }

        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.DisplayNameAssessment))]
        public Assessment Assessment { get; }
    }
}
