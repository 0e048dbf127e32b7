using System.Collections.Generic;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object that carries tags (of its data: see NumberNameDescriptionData).
    /// </summary>
    public interface ITagHolderObject
    {
        IEnumerable<Tag> Tags { get; }
    }
}
