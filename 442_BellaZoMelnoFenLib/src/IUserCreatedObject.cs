using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object that records who created it and when.
    /// </summary>
    public interface IUserCreatedObject : IHistoryObject
    {
        DateTime TimeCreation { get; }

        User UserCreation { get; }
    }
}
