namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class PluginModel<T>
    {
        /// <summary>
        /// The statement that reads the objects ("select" by default); a model may switch to
        /// another statement of its set before it loads.
        /// </summary>
        protected string SelectStatement { get; set; } = "select";

        /// <summary>
        /// The statement that stores new objects ("insert" by default).
        /// </summary>
        protected string InsertStatement { get; set; } = "insert";
    }
}
