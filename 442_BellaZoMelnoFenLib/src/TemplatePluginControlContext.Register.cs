using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class TemplatePluginControlContext<TObject, TControl>
        where TObject : class
        where TControl : Control, new()
    {
        /// <summary>
        /// Whether the page shows this object; by default every object of its type.
        /// </summary>
        protected virtual bool Handle(TObject obj) => true;

        /// <summary>
        /// Runs when an object becomes the current one, so that the page follows its events;
        /// Unregister runs when it stops being the current one.
        /// </summary>
        protected virtual void Register()
        {
        }

        protected virtual void Unregister()
        {
        }
    }
}
