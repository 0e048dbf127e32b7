using System;

namespace BellaZo.MelnoFen.Lib
{
    public static class TagValueExtension
    {
        /// <summary>
        /// The tag's value read as a date (e.g. "Abgang=31.12.2023"); DateTime.MinValue when it
        /// has no value or none that reads as a date.
        /// </summary>
        public static DateTime GetValueAsDateTime(this Tag tag)
        {
            Condition.ArgumentIsNotNull(tag, nameof(tag));
            return tag.HasValue && DateTime.TryParse(tag.Value, out var date) ? date : DateTime.MinValue;
        }
    }
}
