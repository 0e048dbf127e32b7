using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the plugins that are one context function on the objects of type T: the caption
    /// for one object (CaptionSingular) or several (CaptionPlural), category, rank, image and
    /// shortcut. Call runs the function on the objects of the context, Handle tells for each
    /// object whether it applies. Each context gets its own <see cref="ContextFunction{T}"/>.
    /// </summary>
    public abstract class TemplatePluginContextFunction<T> : Plugin, IPluginContextFunction where T : class
    {
        public string CaptionPlural { get; protected set; }

        public string CaptionSingular { get; protected set; }

        public ContextFunctionCategory Category { get; protected set; }

        public Image Image { get; protected set; }

        public string Rank { get; protected set; }

        public Keys Shortcut { get; protected set; }

        public bool CanExecute(T t) => Handle(t);

        public void Execute(T t) => Call(t);

        public void Execute(IEnumerable<T> ts) => Call(ts);

        /// <summary>
        /// The singular caption for one object, the plural one (or, without it, the singular) for
        /// several.
        /// </summary>
        public string GetCaption(IEnumerable<T> ts) => ts.IsSingle() ? CaptionSingular : CaptionPlural ?? CaptionSingular;

        public IEnumerable<IContextExtension> GetExtensions()
        {
            yield return new ContextFunction<T>(this, new ContextFunctionAttribute(typeof(T))
            {
                Caption = nameof(GetCaption),
                Category = Category,
                Rank = Rank,
                Shortcut = Shortcut,
            });
        }

        protected abstract void Call(T t);

        /// <summary>
        /// Runs the function on each object, one after another.
        /// </summary>
        protected virtual void Call(IEnumerable<T> ts)
        {
            foreach (var t in ts.ToList())
            {
                Call(t);
            }
        }

        protected virtual bool Handle(T t) => true;
    }
}
