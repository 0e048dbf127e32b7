using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the plugins that are one context function for the objects of type T: every
    /// context gets a function of its own (<see cref="GetExtensions"/>), captioned CaptionSingular
    /// for one object and CaptionPlural for several. Handle tells whether the function applies to
    /// an object (it is offered only if it applies to each object of the context), Call does its
    /// work; by default Call for several objects calls it for each.
    /// </summary>
    public abstract partial class TemplatePluginContextFunction<T> : Plugin, IPluginContextFunction
        where T : class
    {
        private TemplatePluginContextFunctionExtension<T> _executing;

        public string CaptionPlural { get; protected set; }

        public string CaptionSingular { get; protected set; }

        public ContextFunctionCategory Category { get; protected set; }

        public Image Image { get; protected set; }

        public string Rank { get; protected set; }

        /// <summary>
        /// The function is offered for one object only.
        /// </summary>
        public bool RestrictToSingleObject { get; protected set; }

        public Keys Shortcut { get; protected set; }

        public IEnumerable<IContextExtension> GetExtensions()
        {
            yield return new TemplatePluginContextFunctionExtension<T>(this);
        }

        internal virtual bool CanExecute(IList<T> ts)
        {
            return ts.Count > 0 && (ts.Count == 1 || !RestrictToSingleObject) && ts.All(Handle);
        }

        /// <summary>
        /// The function is listed for the objects (by default: while it can execute on them).
        /// </summary>
        internal virtual bool IsVisible(IList<T> ts) => CanExecute(ts);

        internal void Execute(TemplatePluginContextFunctionExtension<T> extension, IList<T> ts)
        {
            _executing = extension;
            try
            {
                if (ts.Count == 1)
                {
                    Call(ts[0]);
                }
                else
                {
                    Call(ts);
                }
            }
            finally
            {
                _executing = null;
            }
        }

        internal string GetCaption(IList<T> ts) => ts.Count > 1 && CaptionPlural != null ? CaptionPlural : CaptionSingular;

        protected abstract void Call(T t);

        protected virtual void Call(IEnumerable<T> ts)
        {
            foreach (var t in ts.ToList())
            {
                Call(t);
            }
        }

        protected virtual bool Handle(T t) => true;

        /// <summary>
        /// Asks the context of the running function to show the object.
        /// </summary>
        protected void OnDemand(object o)
        {
            _executing?.OnDemand(o);
        }
    }
}
