using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Marks the public plugin method that receives a menu form before it is shown.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class MenuItemFormBeforeShowAttribute : Attribute
    {
    }
}
