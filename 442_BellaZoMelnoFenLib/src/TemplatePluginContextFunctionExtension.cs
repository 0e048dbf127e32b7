/*
 * Adapts a TemplatePluginContextFunction to a single context. Caption, Enabled and Visible are
 * recomputed on every query from the objects of type T that the context currently holds. The
 * context's Changed and Executed events are forwarded as Changed so that the UI queries these
 * again. The plugin is shared, so each query first points the plugin's Context at this extension's
 * context.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The function of a <see cref="TemplatePluginContextFunction{T}"/> in one context: enabled
    /// and visible while the plugin handles the objects of type T that the context holds, and
    /// executed on them.
    /// </summary>
    internal sealed class TemplatePluginContextFunctionExtension<T> : IContextExtension
        where T : class
    {
        private readonly TemplatePluginContextFunction<T> _plugin;
        private Context _context;

        public TemplatePluginContextFunctionExtension(TemplatePluginContextFunction<T> plugin)
        {
            Condition.ArgumentIsNotNull(plugin, nameof(plugin));
            _plugin = plugin;
        }

        public event EventHandler Changed;

        public event EventHandler<TypedEventArgs<object>> Demand;

        public event EventHandler Discarded;

        public string Caption => _plugin.GetCaption(GetObjects());

        public ContextFunctionCategory Category => _plugin.Category;

        /// <summary>
        /// Moves the Changed and Executed handlers from the old context to the new one; setting the
        /// same context again does nothing, so handlers are never attached twice.
        /// </summary>
        public Context Context
        {
            get { return _context; }
            set
            {
                if (value == _context)
                {
                    return;
                }
                if (_context != null)
                {
                    _context.Changed -= Context_Changed;
                    _context.Executed -= Context_Changed;
                }
                _context = value;
                if (_context != null)
                {
                    _context.Changed += Context_Changed;
                    _context.Executed += Context_Changed;
                }
            }
        }

        public bool Enabled => _plugin.CanExecute(GetObjects());

        public Image Image => _plugin.Image;

        public string Rank => _plugin.Rank;

        public Keys Shortcut => _plugin.Shortcut;

        public string ToolTip => string.Empty;

        public bool Visible => _plugin.IsVisible(GetObjects());

        /// <summary>
        /// Clearing the context detaches the handlers before Discarded is raised.
        /// </summary>
        public void Discard()
        {
            Context = null;
            Discarded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Availability is checked again before running, since the context may have changed since
        /// the UI last asked.
        /// </summary>
        public void Execute()
        {
            var objects = GetObjects();
            if (_plugin.CanExecute(objects))
            {
                _plugin.Execute(this, objects);
            }
        }

        /// <summary>
        /// Raised on behalf of the plugin, which can reach its extension only through this method.
        /// </summary>
        internal void OnDemand(object o)
        {
            Demand?.Invoke(this, new TypedEventArgs<object>(o));
        }

        private void Context_Changed(object sender, EventArgs e)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the plugin's Context as a side effect; without a context, an empty array is
        /// returned so that the plugin always gets a list.
        /// </summary>
        private System.Collections.Generic.IList<T> GetObjects()
        {
            _plugin.Context = _context;
            return _context == null ? new T[0] : _context.GetAll<T>().ToList();
        }
    }
}
