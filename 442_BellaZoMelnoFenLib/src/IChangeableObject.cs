using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object that reports its changes, e.g. a new data version.
    /// </summary>
    public interface IChangeableObject
    {
        event EventHandler Changed;
    }
}
