namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class TemplatePluginControlContext<TObject, TControl>
    {
        /// <summary>
        /// Whether the object is the one the page shows (or, in a page that overrides this, one
        /// shown within it).
        /// </summary>
        public virtual bool Contains(object obj) => obj != null && ReferenceEquals(obj, Current);
    }
}
