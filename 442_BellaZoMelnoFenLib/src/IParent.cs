using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object with children; AddedChild is raised after a child is added.
    /// </summary>
    public interface IParent
    {
        event EventHandler<TypedEventArgs<IChild>> AddedChild;
    }
}
