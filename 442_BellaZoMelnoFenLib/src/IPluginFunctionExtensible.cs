namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A function that other functions can hang themselves into, by path below a defined entry.
    /// </summary>
    public interface IPluginFunctionExtensible
    {
        void Define(string path, string caption);

        void Register(string path, IPluginFunction function);
    }
}
