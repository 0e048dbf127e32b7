using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Marks a parameter or property that takes the number or name of a number/name/description
    /// object, kept within the length of those columns; AllowNull tells whether it may be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class MaxLengthNumberNameAttribute : Attribute
    {
        public bool AllowNull { get; set; }
    }
}
