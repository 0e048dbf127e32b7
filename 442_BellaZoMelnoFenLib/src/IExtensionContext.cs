using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A page that shows and edits the object set in its window (Set), if it handles it; Modified
    /// and Savable tell about the edits, Save stores them, Demand asks the window to show an
    /// object.
    /// </summary>
    public interface IExtensionContext : IExtension
    {
        event EventHandler Changed;

        event EventHandler<TypedEventArgs<object>> Demand;

        bool Modified { get; }

        bool Savable { get; }

        bool Handle(object context);

        void Save();

        void Set(object context);
    }
}
