/*
 * Defines an assessment entity backed by AssessmentData that supplies an empty set of fixed tags.
 */
using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class Assessment : NumberNameDescriptionObject<AssessmentData>
    {
        public static IEnumerable<Tag> GetFixedTags()
        {
            return new Tag[0];
        }
    }
}
