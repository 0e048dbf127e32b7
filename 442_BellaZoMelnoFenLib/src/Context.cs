using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The objects a control currently works on (its selection), and the context functions shown
    /// for them as menu items on the context's tool strip. Changes raise <see cref="Changed"/>,
    /// once at the end of an update.
    /// </summary>
    public class Context : Component
    {
        private readonly List<IContextExtension> _extensions = new List<IContextExtension>();
        private readonly Dictionary<IContextExtension, ToolStripMenuItem> _items = new Dictionary<IContextExtension, ToolStripMenuItem>();
        private readonly List<object> _objects = new List<object>();
        private ContextFunctionCategory _category;
        private bool _changedWhileUpdating;
        private Type _main;
        private ToolStrip _toolStrip;
        private int _updateLevel;

        public Context()
        {
        }

        public Context(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>
        /// Raised by every context whose tool strip is set, with the context as sender, so that
        /// context functions can be added to it.
        /// </summary>
        public static event EventHandler ToolStripSet;

        /// <summary>
        /// Raised for each context function before it is added; a handler that cancels keeps it
        /// out of this context.
        /// </summary>
        public event EventHandler<TypedCancelEventArgs<IContextExtension>> BeforeAddContextFunction;

        public event EventHandler Changed;

        /// <summary>
        /// Raised when a context function demands an object to be shown.
        /// </summary>
        public event EventHandler<TypedEventArgs<object>> Demand;

        /// <summary>
        /// Raised after a context function was executed.
        /// </summary>
        public event EventHandler Executed;

        /// <summary>
        /// The functions shown: a context of category Report shows all; another category narrows
        /// the menu to the functions of that category and the general ones (Report) while one of
        /// its category is offered for the objects (visible). Where none is, the category only
        /// names the kind of list (the program's lists name kinds that no function has), and all
        /// the functions offered for its objects show.
        /// </summary>
        public ContextFunctionCategory Category
        {
            get { return _category; }
            set
            {
                _category = value;
                UpdateItems();
            }
        }

        public int Count => _objects.Count;

        /// <summary>
        /// The type of the main objects of the context.
        /// </summary>
        public Type Main
        {
            get { return _main; }
            set
            {
                _main = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The rank of the function <see cref="ExecuteDefaultFunction"/> runs.
        /// </summary>
        public string RankDefaultFunction { get; set; }

        /// <summary>
        /// The strip that shows the context functions; the items move from the old strip to the
        /// new one. Set again (as its menu opens), the functions are asked anew whether they are
        /// offered, since what they depend on may have changed meanwhile (a window closed).
        /// </summary>
        public ToolStrip ToolStrip
        {
            get { return _toolStrip; }
            set
            {
                if (value != _toolStrip)
                {
                    RemoveItems();
                    _toolStrip = value;
                    UpdateItems();
                    ToolStripSet?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    UpdateItems();
                }
            }
        }

        public bool Updating => _updateLevel > 0;

        public void Add(object o)
        {
            Condition.ArgumentIsNotNull(o, nameof(o));
            _objects.Add(o);
            OnChanged();
        }

        public void Add<T>(T t) => Add((object)t);

        /// <summary>
        /// Makes the object the context's only one.
        /// </summary>
        public void Set(object o)
        {
            var update = BeginUpdate();
            Clear();
            Add(o);
            EndUpdate(update);
        }

        public void AddContextFunction(IEnumerable<IContextExtension> extensions)
        {
            Condition.ArgumentIsNotNull(extensions, nameof(extensions));
            Condition.ArgumentsAreNotNull(extensions, nameof(extensions));

            var added = extensions.ToList();
            foreach (var extension in added)
            {
                var e = new TypedCancelEventArgs<IContextExtension>(extension);
                BeforeAddContextFunction?.Invoke(this, e);
                if (e.Cancel)
                {
                    continue;
                }
                extension.Context = this;
                extension.Changed += Extension_Changed;
                extension.Demand += Extension_Demand;
                extension.Discarded += Extension_Discarded;
                _extensions.Add(extension);
                UpdateItem(extension);
            }
            if (added.Any(e => e.Category == Category))
            {
                UpdateItems();
            }
            // Functions added to a context that already holds objects learn of them.
            if (Count > 0)
            {
                OnChanged();
            }
        }

        public void AddRange<T>(IEnumerable<T> ts)
        {
            Condition.ArgumentIsNotNull(ts, nameof(ts));
            Condition.ArgumentsAreNotNull(ts, nameof(ts));
            _objects.AddRange(ts.Cast<object>());
            OnChanged();
        }

        /// <summary>
        /// Starts an update: Changed is held back until the update that returned true ends.
        /// </summary>
        /// <returns>true for the outermost update</returns>
        public bool BeginUpdate()
        {
            _updateLevel++;
            return _updateLevel == 1;
        }

        public void Clear()
        {
            _objects.Clear();
            OnChanged();
        }

        public void Clear<T>()
        {
            _objects.RemoveAll(o => o is T);
            OnChanged();
        }

        public bool Contains<T>() => _objects.OfType<T>().Any();

        /// <summary>
        /// Ends an update; updates end in the reverse order they began.
        /// </summary>
        /// <param name="outermost">the value BeginUpdate returned</param>
        public void EndUpdate(bool outermost)
        {
            Condition.IsValidOperationIf(Updating && outermost == (_updateLevel == 1),
                "Die Aktualisierungen werden nicht in umgekehrter Reihenfolge beendet.");
            _updateLevel--;
            if (!Updating && _changedWhileUpdating)
            {
                _changedWhileUpdating = false;
                OnChanged();
            }
        }

        /// <summary>
        /// Executes the enabled function of rank <see cref="RankDefaultFunction"/>, if there is one.
        /// </summary>
        public void ExecuteDefaultFunction()
        {
            var extension = _extensions.FirstOrDefault(e => e.Rank == RankDefaultFunction && e.Enabled);
            if (extension != null)
            {
                Execute(extension);
            }
        }

        /// <summary>
        /// Executes the enabled function that the strip shows with the shortcut.
        /// </summary>
        /// <returns>false where none is shown</returns>
        public bool ExecuteShortcut(Keys shortcut)
        {
            var extension = _items.Keys.FirstOrDefault(e => e.Shortcut == shortcut && e.Enabled);
            if (extension == null)
            {
                return false;
            }
            Execute(extension);
            return true;
        }

        public T Get<T>() => _objects.OfType<T>().FirstOrDefault();

        public IEnumerable<T> GetAll<T>() => _objects.OfType<T>().ToList();

        public IEnumerable<IContextExtension> GetContextFunctions() => _extensions.ToList();

        /// <summary>
        /// Removes the object; an object not contained is ignored.
        /// </summary>
        public void Remove(Type type, object o)
        {
            Condition.ArgumentIsNotNull(type, nameof(type));
            Condition.ArgumentIs(o, type.IsInstanceOfType, nameof(o), "Das Objekt ist kein " + type.Name + ".");
            _objects.Remove(o);
            OnChanged();
        }

        public void Remove<T>(T t) => Remove(typeof(T), t);

        public void RemoveRange<T>(IEnumerable<T> ts)
        {
            Condition.ArgumentIsNotNull(ts, nameof(ts));
            foreach (var t in ts.ToList())
            {
                _objects.Remove(t);
            }
            OnChanged();
        }

        /// <summary>
        /// Replaces every object of the type by the given one.
        /// </summary>
        public void Set(Type type, object o)
        {
            Condition.ArgumentIsNotNull(type, nameof(type));
            Condition.ArgumentIsNotNull(o, nameof(o));
            Condition.ArgumentIs(o, type.IsInstanceOfType, nameof(o), "Das Objekt ist kein " + type.Name + ".");
            _objects.RemoveAll(type.IsInstanceOfType);
            _objects.Add(o);
            OnChanged();
        }

        public void Set<T>(T t) => Set(typeof(T), t);

        /// <summary>
        /// Replaces every object of type T by the given ones.
        /// </summary>
        public void SetRange<T>(IEnumerable<T> ts)
        {
            Condition.ArgumentIsNotNull(ts, nameof(ts));
            Condition.ArgumentsAreNotNull(ts, nameof(ts));
            var objects = ts.Cast<object>().ToList();
            _objects.RemoveAll(o => o is T);
            _objects.AddRange(objects);
            OnChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveItems();
                foreach (var extension in _extensions.ToList())
                {
                    Detach(extension);
                    extension.Discard();
                }
            }
            base.Dispose(disposing);
        }

        protected virtual void OnChanged()
        {
            if (Updating)
            {
                _changedWhileUpdating = true;
            }
            else
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Detach(IContextExtension extension)
        {
            extension.Changed -= Extension_Changed;
            extension.Demand -= Extension_Demand;
            extension.Discarded -= Extension_Discarded;
            RemoveItem(extension);
            _extensions.Remove(extension);
            extension.Context = null;
        }

        private void Execute(IContextExtension extension)
        {
            extension.Execute();
            Executed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A function of the context's category may narrow or widen the menu as it shows or hides.
        /// </summary>
        private void Extension_Changed(object sender, EventArgs e)
        {
            var extension = (IContextExtension)sender;
            if (extension.Category == Category && Category != ContextFunctionCategory.Report)
            {
                UpdateItems();
            }
            else
            {
                UpdateItem(extension);
            }
        }

        private void Extension_Demand(object sender, TypedEventArgs<object> e) => Demand?.Invoke(this, e);

        private void Extension_Discarded(object sender, EventArgs e) => Detach((IContextExtension)sender);

        private bool IsShown(IContextExtension extension) =>
            _toolStrip != null && extension.Visible
            && (Category == ContextFunctionCategory.Report || extension.Category == ContextFunctionCategory.Report
                || extension.Category == Category || !_extensions.Any(e => e.Category == Category && e.Visible));

        private void RemoveItem(IContextExtension extension)
        {
            if (_items.TryGetValue(extension, out var item))
            {
                _items.Remove(extension);
                _toolStrip?.Items.Remove(item);
                item.Dispose();
            }
        }

        private void RemoveItems()
        {
            foreach (var extension in _items.Keys.ToList())
            {
                RemoveItem(extension);
            }
        }

        /// <summary>
        /// Creates, updates or removes the menu item of the extension; the items stand in the
        /// order of the extensions' ranks after the strip's own items.
        /// </summary>
        private void UpdateItem(IContextExtension extension)
        {
            // A sender of Changed may be gone (Detach) or the extension may be one the mock raised
            // for: only known extensions get items.
            if (!_extensions.Contains(extension) || !IsShown(extension))
            {
                RemoveItem(extension);
                return;
            }

            if (!_items.TryGetValue(extension, out var item))
            {
                item = new ToolStripMenuItem();
                item.Click += (sender, e) => Execute(extension);
                var next = _items
                    .Where(i => string.CompareOrdinal(i.Key.Rank ?? string.Empty, extension.Rank ?? string.Empty) > 0)
                    .Select(i => _toolStrip.Items.IndexOf(i.Value))
                    .Where(i => i >= 0)
                    .DefaultIfEmpty(-1)
                    .Min();
                if (next >= 0)
                {
                    _toolStrip.Items.Insert(next, item);
                }
                else
                {
                    _toolStrip.Items.Add(item);
                }
                _items.Add(extension, item);
            }

            item.Text = extension.Caption;
            item.Image = extension.Image;
            item.ToolTipText = extension.ToolTip;
            item.Enabled = extension.Enabled;
            var shortcut = extension.Shortcut;
            item.ShortcutKeys = shortcut != Keys.None && ToolStripManager.IsValidShortcut(shortcut) ? shortcut : Keys.None;
            // A key that Mono takes for no shortcut (Delete, Insert alone) shows beside the entry;
            // the control of the menu runs it (ExecuteShortcut).
            item.ShortcutKeyDisplayString = item.ShortcutKeys == Keys.None && shortcut != Keys.None ? new KeysConverter().ConvertToString(shortcut) : null;
        }

        private void UpdateItems()
        {
            foreach (var extension in _extensions.ToList())
            {
                UpdateItem(extension);
            }
        }
    }
}
