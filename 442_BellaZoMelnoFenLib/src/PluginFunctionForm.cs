using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the plugins that open a window (TForm) from the menu: the menu entry at MenuPath
    /// (below MenuPathBase), the right at AccessPath (below AccessPathBase) that enables it, and
    /// whether several windows may be open (MultipleForms). Show makes a window, hands it the
    /// pages (AddExtensions) and prepares it (Prepare) before it shows; UnPrepare runs when it
    /// closes. Functions registered at the plugin stand in the windows' menu.
    /// </summary>
    public abstract partial class PluginFunctionForm<TForm> : Plugin, IPluginFunction, IPluginFunctionExtensible
        where TForm : Form, new()
    {
        private readonly List<TForm> _forms = new List<TForm>();
        private readonly List<KeyValuePair<string, string>> _menuDefinitions = new List<KeyValuePair<string, string>>();
        private readonly List<MethodInvoker> _pendingAdds = new List<MethodInvoker>();
        private readonly List<KeyValuePair<string, IPluginFunction>> _menuFunctions = new List<KeyValuePair<string, IPluginFunction>>();
        private bool _available = true;

        public event EventHandler EnabledChanged;

        public string AccessCaption { get; protected set; }

        public string AccessCaptionBase { get; protected set; }

        public string AccessDescription { get; protected set; }

        public string AccessDescriptionBase { get; protected set; }

        public string AccessPath { get; protected set; }

        public string AccessPathBase { get; protected set; }

        /// <summary>
        /// False keeps the function disabled whatever the rights.
        /// </summary>
        public bool Available
        {
            get { return _available; }
            protected set
            {
                _available = value;
                OnEnabledChanged();
            }
        }

        public string Caption { get; protected set; }

        public string Description { get; protected set; }

        public virtual bool Enabled => _available && (AccessPath == null || PluginAuth.Access(AccessPath));

        public string HelpTopic { get; protected set; }

        public Image Image { get; protected set; }

        public string MenuCaptionBase { get; protected set; }

        public string MenuPath { get; protected set; }

        public string MenuPathBase { get; protected set; }

        public bool MultipleForms { get; protected set; } = true;

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public Keys ShortcutKeys { get; protected set; }

        /// <summary>
        /// Opens a window; the first object of the context is selected in it.
        /// </summary>
        public virtual void Call(ArrayList context)
        {
            var form = Show();
            if (context != null && context.Count > 0 && form is FormStandard standard)
            {
                // An object stored just before (a function's new one) is in the window first.
                AddPending();
                standard.Select(context[0]);
            }
        }

        public void Define(string path, string caption)
        {
            _menuDefinitions.Add(new KeyValuePair<string, string>(path, caption));
        }

        /// <summary>
        /// The open windows.
        /// </summary>
        public IEnumerable<TForm> GetForms() => _forms.Where(f => !f.IsDisposed).ToList();

        public override void Init()
        {
            if (AccessPath != null)
            {
                if (AccessPathBase != null)
                {
                    PluginAuth.Define(AccessPathBase, AccessCaptionBase, AccessDescriptionBase);
                }
                PluginAuth.Define(AccessPath, AccessCaption, AccessDescription, (sender, e) => OnEnabledChanged());
            }
            if (MenuPath != null)
            {
                if (MenuPathBase != null)
                {
                    PluginMenu.Define(MenuPathBase, MenuCaptionBase);
                }
                PluginMenu.Register(MenuPath, this);
            }
            DefineAccess();
        }

        public void Register(string path, IPluginFunction function)
        {
            Condition.ArgumentIsNotNull(function, nameof(function));
            _menuFunctions.Add(new KeyValuePair<string, IPluginFunction>(path, function));
        }

        public TForm Show() => Show(null);

        /// <summary>
        /// Opens a window, or brings the open one to the front when only one may be open, and
        /// then runs the action on it.
        /// </summary>
        public TForm Show(Action<TForm> action)
        {
            var form = MultipleForms ? null : GetForms().FirstOrDefault();
            if (form == null)
            {
                form = new TForm();
                _forms.Add(form);
                form.FormClosed += Form_FormClosed;
                AddMenu(form);
                ObserveAddData(form);
                AddExtensions(form);
                ApplyAccess(form);
                Prepare(form);
                form.Show();
            }
            else
            {
                form.Activate();
            }
            action?.Invoke(form);
            return form;
        }

        /// <summary>
        /// Hands the window the pages of the plugins that extend it.
        /// </summary>
        protected virtual void AddExtensions(TForm form)
        {
        }

        protected void OnEnabledChanged()
        {
            EnabledChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Prepare(TForm form)
        {
        }

        protected virtual void UnPrepare(TForm form)
        {
        }

        /// <summary>
        /// The functions registered at the plugin as a menu of the window, which merges into the
        /// main menu while the window is active; they are called with the window's context.
        /// </summary>
        private void AddMenu(TForm form)
        {
            if (_menuFunctions.Count == 0)
            {
                return;
            }
            // Flow, as the main menu: Mono's merge keeps the place an item has in this hidden strip,
            // and a stacked strip leaves an entry wider than the window out (shown nowhere).
            var builder = new ComponentMenuBuilder { MenuStrip = new MenuStrip { Visible = false, LayoutStyle = ToolStripLayoutStyle.Flow } };
            foreach (var definition in _menuDefinitions.OrderBy(d => d.Key))
            {
                if (!builder.Contains(definition.Key))
                {
                    builder.AddMenuItem(definition.Key, definition.Value, null, null, Keys.None);
                }
            }
            foreach (var registration in _menuFunctions.OrderBy(f => f.Key))
            {
                var function = registration.Value;
                builder.AddMenuItem(registration.Key, function.Caption, null, function.Image, Keys.None);
                var path = registration.Key;
                builder.SetEnabled(path, function.Enabled);
                function.EnabledChanged += (sender, e) => builder.SetEnabled(path, function.Enabled);
            }
            builder.ItemClicked += (sender, e) =>
            {
                var registration = _menuFunctions.FirstOrDefault(f => f.Key == e.Argument);
                // The function works on what the window works on (its selection).
                var context = (form as FormStandard)?.Context;
                registration.Value?.Call(context == null ? new ArrayList() : new ArrayList { context });
            };
            form.Controls.Add(builder.MenuStrip);
            form.MainMenuStrip = builder.MenuStrip;
        }

        /// <summary>
        /// Hands the methods of the window marked with <see cref="AddDataAttribute"/> the objects
        /// of their type as it opens (where there are any) and anew whenever a model stores or
        /// reads new ones, while the window is open.
        /// </summary>
        private void ObserveAddData(TForm form)
        {
            var observe = typeof(PluginFunctionForm<TForm>).GetMethod(nameof(ObserveAddDataOf), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            foreach (var method in typeof(TForm).GetMethods().Where(m => m.IsDefined(typeof(AddDataAttribute), true)))
            {
                var parameters = method.GetParameters();
                if (parameters.Length == 1 && parameters[0].ParameterType.IsGenericType
                    && parameters[0].ParameterType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                {
                    observe.MakeGenericMethod(parameters[0].ParameterType.GetGenericArguments()[0]).Invoke(this, new object[] { form, method });
                }
                else if (parameters.Length == 1)
                {
                    ObserveAddDataEach(form, method, parameters[0].ParameterType);
                }
            }
        }

        private void ObserveAddDataOf<T>(TForm form, System.Reflection.MethodInfo method)
        {
            var available = PluginModelFacade.GetAvailable<T>().ToList();
            if (available.Any())
            {
                method.Invoke(form, new object[] { available });
            }
            EventHandler<TypedEnumerableEventArgs<T>> handler = (sender, e) =>
            {
                if (form.IsDisposed || !form.IsHandleCreated)
                {
                    return;
                }
                AddLater(form, () =>
                {
                    if (!form.IsDisposed)
                    {
                        method.Invoke(form, new object[] { PluginModelFacade.GetAvailable<T>().ToList() });
                    }
                });
            };
            PluginModelFacade.ObserveCreated(handler);
            form.FormClosed += (sender, e) => PluginModelFacade.RemoveObserver(handler);
        }

        /// <summary>
        /// The window takes the stored objects through its message queue, once the storing is
        /// done; a call that shows one of them takes them before.
        /// </summary>
        private void AddLater(Form form, MethodInvoker add)
        {
            lock (_pendingAdds)
            {
                _pendingAdds.Add(add);
            }
            form.BeginInvoke(new MethodInvoker(AddPending));
        }

        private void AddPending()
        {
            List<MethodInvoker> adds;
            lock (_pendingAdds)
            {
                adds = _pendingAdds.ToList();
                _pendingAdds.Clear();
            }
            adds.ForEach(add => add());
        }

        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            var form = (TForm)sender;
            form.FormClosed -= Form_FormClosed;
            _forms.Remove(form);
            UnPrepare(form);
        }
    }
}
