namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object that can be worked on in packages (<see cref="IPluginPackageExecution"/>).
    /// </summary>
    public interface IPackageExecutionObject
    {
    }
}
