using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object that records who created it and when.
    /// </summary>
    public interface IUserCreatedObject
    {
        DateTime TimeCreation { get; }

        User UserCreation { get; }
    }
}
