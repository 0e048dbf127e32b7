/*
 * Wraps a tag string that must contain at least one non-whitespace character, and recognises the
 * special "$" tag that stands for all tags.
 */
using System;

namespace BellaZo.ContinuousObligations.Lib
{
    public class TagWrapper
    {
        #region Constants

        public const string SPECIAL_TAG_ALL = "$";

        #endregion

        #region Constructor
        public TagWrapper(string tag) 
        {
            // Null, empty and whitespace-only input such as "  " all throw, so Tag is never blank.
            if(string.IsNullOrWhiteSpace (tag)) {
                throw new ArgumentException("tag");
            }
            Tag = tag;
        }
        #endregion

        #region Properties 
        public string Tag { get; private set; }
        #endregion

        #region Methods

        public bool IsSpecialTagAll() 
        {
            // This is an exact comparison with no trimming, so " $" is not the special tag.
            return Tag == SPECIAL_TAG_ALL;
        }

        #endregion
    }
}
