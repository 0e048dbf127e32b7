namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object that belongs to a parent (IParent), e.g. in a tree of master data.
    /// </summary>
    public interface IChild
    {
    }
}
