namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object that may be the default among its kind.
    /// </summary>
    public interface IDefaultObject
    {
        bool IsDefault { get; }
    }
}
