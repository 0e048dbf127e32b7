namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class TemplatePluginContextFunction<T>
    {
        /// <summary>
        /// The context (of a window) whose objects the function is asked about or runs on at the
        /// moment; it also holds the other objects the window set, e.g. the settings it shows.
        /// </summary>
        protected internal Context Context { get; internal set; }
    }
}
