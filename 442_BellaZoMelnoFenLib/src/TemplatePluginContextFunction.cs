using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the plugins that offer one context function on the objects of type T in a context:
    /// captioned by CaptionSingular for one object and CaptionPlural for several, shown and enabled
    /// while the context holds a T, placed by Rank; executing it calls Call with the one object or
    /// with all of them.
    /// </summary>
    public abstract class TemplatePluginContextFunction<T> : Plugin, IPluginContextFunction where T : class
    {
        public string CaptionPlural { get; protected set; }

        public string CaptionSingular { get; protected set; }

        public string Rank { get; protected set; }

        public IEnumerable<IContextExtension> GetExtensions()
        {
            return new IContextExtension[] { new Extension(this) };
        }

        protected abstract void Call(T t);

        protected abstract void Call(IEnumerable<T> ts);

        private sealed class Extension : IContextExtension
        {
            private readonly TemplatePluginContextFunction<T> _plugin;
            private Context _context;

            public Extension(TemplatePluginContextFunction<T> plugin)
            {
                _plugin = plugin;
            }

            public event EventHandler Changed;

            public event EventHandler<TypedEventArgs<object>> Demand
            {
                add { }
                remove { }
            }

            public event EventHandler Discarded
            {
                add { }
                remove { }
            }

            public string Caption => GetObjects().IsSingle() ? _plugin.CaptionSingular : _plugin.CaptionPlural;

            public ContextFunctionCategory Category => ContextFunctionCategory.Report;

            public Context Context
            {
                get { return _context; }
                set
                {
                    if (value != _context)
                    {
                        if (_context != null)
                        {
                            _context.Changed -= Context_Changed;
                        }
                        _context = value;
                        if (_context != null)
                        {
                            _context.Changed += Context_Changed;
                        }
                        Changed?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            public bool Enabled => GetObjects().Any();

            public Image Image => null;

            public string Rank => _plugin.Rank;

            public Keys Shortcut => Keys.None;

            public string ToolTip => string.Empty;

            public bool Visible => Enabled;

            public void Discard()
            {
                Context = null;
            }

            public void Execute()
            {
                var objects = GetObjects();
                if (objects.IsSingle())
                {
                    _plugin.Call(objects.Single());
                }
                else if (objects.Any())
                {
                    _plugin.Call(objects);
                }
            }

            private List<T> GetObjects() => _context == null ? new List<T>() : _context.GetAll<T>().ToList();

            private void Context_Changed(object sender, EventArgs e) => Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
