namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The management window of an area: other functions hang themselves into its menu
    /// (<see cref="IPluginFunctionExtensible"/>), and calling it with an object opens the window
    /// at that object.
    /// </summary>
    public interface IPluginManagement : IPluginFunction, IPluginFunctionExtensible
    {
    }
}
