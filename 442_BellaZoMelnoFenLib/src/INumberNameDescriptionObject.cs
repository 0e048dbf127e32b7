namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object shown by number, name and description.
    /// </summary>
    public interface INumberNameDescriptionObject
    {
        string Description { get; }

        string Name { get; }

        string Number { get; }
    }
}
