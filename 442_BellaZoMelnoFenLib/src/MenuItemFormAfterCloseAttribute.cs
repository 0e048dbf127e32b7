using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Marks the public plugin method that receives a menu form after it was closed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class MenuItemFormAfterCloseAttribute : Attribute
    {
    }
}
