/*
 * Adapts an attribute-described plugin operation into an IContextExtension that acts on the
 * objects of type T held by the current Context. Caption, image, enablement and execution are
 * delegated to a ContextFunctionConnector built from the plugin and attribute. Category, rank and
 * shortcut are copied once, at construction. Assigning Context moves the Changed and Executed
 * subscriptions to the new context. Each of those events recomputes Visible from Enabled and
 * raises Changed. Execute raises Demand with any non-null result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.MelnoFen.Lib
{
    public sealed class ContextFunction<T> : IContextExtension where T : class
    {
        private readonly ContextFunctionConnector<T> _connector;
        private Context _context;

        public ContextFunction(IPlugin plugin, ContextFunctionAttribute attribute)
        {
            Condition.ArgumentIsNotNull(plugin, "plugin");
            Condition.ArgumentIsNotNull(attribute, "attribute");
            _connector = new ContextFunctionConnector<T>(plugin, attribute);
            Category = attribute.Category;
            Rank = attribute.Rank;
            Shortcut = attribute.Shortcut;
        }

        public event EventHandler Changed;

        public event EventHandler<TypedEventArgs<object>> Demand;

        public string Caption { get { return GetCaption(GetContextObjects()); } }

        public ContextFunctionCategory Category { get; }

        public Context Context
        {
            get { return _context; }
            set
            {
                // Reassigning the same context is skipped, so its handlers are never attached
                // twice.
                if (value != _context)
                {
                    // Detaching from the old context stops it from driving updates after
                    // replacement.
                    if (_context != null)
                    {
                        _context.Changed -= Context_Changed;
                        _context.Executed -= Context_Executed;
                    }
                    _context = value;
                    if (_context != null)
                    {
                        _context.Changed += Context_Changed;
                        _context.Executed += Context_Executed;
                    }
                }
            }
        }

        /// <summary>
        /// False when no context is set or the context holds no T; otherwise the connector decides.
        /// </summary>
        public bool Enabled { get { return HaveContext() ? CanExecute(GetContextObjects()) : false; } }

        public Image Image { get { return _connector.GetImage(GetContextObject()); } }

        public string Rank { get; }

        public Keys Shortcut { get; }

        public string ToolTip { get { return string.Empty; } }

        public bool Visible { get; private set; }

        private void OnChanged(EventArgs e) { Changed?.Invoke(this, e); }

        private void OnDemand(object o) { Demand?.Invoke(this, new TypedEventArgs<object>(o)); }

        private void Context_Changed(object sender, EventArgs e) { Update(); }

        private void Context_Executed(object sender, EventArgs e) { Update(); }

        /// <summary>
        /// The accessors keep no handlers, so subscribers to Discarded are never called.
        /// </summary>
        event EventHandler IContextExtension.Discarded
        {
            add { }
            remove { }
        }

        public void Discard() { }

        public void Execute()
        {
            object o = Execute(GetContextObjects());
            if (o != null)
            {
                OnDemand(o);
            }
        }

        private bool CanExecute(IEnumerable<T> t)
        {
            // An empty sequence is an error here. The message includes the connector caption for
            // default(T).
            if (t.None()) { throw new ArgumentException("t.None" + " " + _connector.GetCaption(t.FirstOrDefault())); }

            // A single object goes to the per-item check unless IsDefaultTrueCanExecute is set.
            // For example, one item with that flag set is judged by the sequence overload.
            if (t.IsSingle() && !_connector.IsDefaultTrueCanExecute)
            {
                return (_connector.CanExecute(t.Single()));
            }
            else
            {
                return (_connector.CanExecute(t));
            }
        }

        private object Execute(IEnumerable<T> t)
        {
            if (t.None()) { throw new ArgumentException("t.None"); }

            // Dispatch order is: the single-item method for one object, then the sequence method,
            // then the per-item fallback. With three objects and no sequence method, the fallback
            // runs Execute three times.
            if (t.IsSingle() && _connector.HasExecuteMethod)
            {
                return _connector.Execute(t.Single());
            }
            else if (_connector.HasExecuteMethodOnIEnumerable)
            {
                return _connector.Execute(t);
            }
            else
            {
                return ExecuteOverFallback(t);
            }
        }

        private object ExecuteOverFallback(IEnumerable<T> t)
        {
            // Results are collected into a List<object> that skips nulls. The list itself is never
            // null, so Demand is raised even when every item returned null.
            return (from result in (from i in t select (object)_connector.Execute(i)) where result != null select result).ToList();
        }

        private string GetCaption(IEnumerable<T> t)
        {
            if (t.None()) { return string.Empty; }

            return _connector.GetCaption(t);
        }

        private T GetContextObject()
        {
            // Only the first T in the context determines the image.
            return HaveContext() ? Context.GetAll<T>().FirstOrDefault() : default(T);
        }

        private IEnumerable<T> GetContextObjects()
        {
            return HaveContext() ? Context.GetAll<T>() : default(IEnumerable<T>);
        }

        private bool HaveContext()
        {
            return Context != null && Context.Contains<T>();
        }

        private void Update()
        {
            // Visible changes only here, so it stays false until the context first raises Changed
            // or Executed.
            Visible = Enabled;
            OnChanged(EventArgs.Empty);
        }
    }
}
