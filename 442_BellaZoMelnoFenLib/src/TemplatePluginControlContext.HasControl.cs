namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class TemplatePluginControlContext<TObject, TControl>
    {
        /// <summary>
        /// Whether the page's control is made (and not disposed), so that setting it up would not
        /// make it.
        /// </summary>
        protected bool HasControl() => _control != null && !_control.IsDisposed;
    }
}
