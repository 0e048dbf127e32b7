using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the functions that open a dialog (TForm) for a window of another function
    /// (TParent), e.g. "create" in the menu of a management window: the entry at MenuPath (below
    /// MenuPathBase) stands in the parent's menu, the right at AccessPath enables it. Call opens
    /// the dialog: its methods marked with <see cref="AddDataAttribute"/> get the available
    /// objects of their type, Prepare sets it up from the context, and Process works on it once
    /// it is confirmed. OnDemand hands the created object to the parent, which shows it.
    /// </summary>
    public abstract class PluginFunctionChildForm<TParent, TForm> : Plugin, IPluginFunction
        where TParent : class, IPluginFunctionExtensible
        where TForm : Form, new()
    {
        public event EventHandler EnabledChanged;

        public string AccessCaption { get; protected set; }

        public string AccessCaptionBase { get; protected set; }

        public string AccessDescription { get; protected set; }

        public string AccessDescriptionBase { get; protected set; }

        public string AccessPath { get; protected set; }

        public string AccessPathBase { get; protected set; }

        public string Caption { get; protected set; }

        public virtual bool Enabled => AccessPath == null || PluginAuth.Access(AccessPath);

        public string HelpTopic { get; protected set; }

        public Image Image { get; protected set; }

        public string MenuCaptionBase { get; protected set; }

        public string MenuPath { get; protected set; }

        public string MenuPathBase { get; protected set; }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        /// <summary>
        /// The program's main window, whose active child tells what the dialog is opened for.
        /// </summary>
        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public Keys ShortcutKeys { get; protected set; }

        /// <summary>
        /// The window whose menu holds the function; none while no such window is loaded.
        /// </summary>
        protected TParent Parent { get; private set; }

        /// <summary>
        /// Opens the dialog for the objects of the context and processes it when it is confirmed.
        /// </summary>
        public void Call(ArrayList context)
        {
            using (var form = new TForm())
            {
                AddData(form);
                Prepare(form, context ?? new ArrayList());
                try
                {
                    if (form.ShowDialog(PluginMenu.MdiParent) == DialogResult.OK)
                    {
                        Process(form);
                    }
                }
                finally
                {
                    UnPrepare(form);
                }
            }
        }

        public override void Init()
        {
            if (AccessPath != null)
            {
                if (AccessPathBase != null)
                {
                    PluginAuth.Define(AccessPathBase, AccessCaptionBase, AccessDescriptionBase);
                }
                PluginAuth.Define(AccessPath, AccessCaption, AccessDescription, (sender, e) => EnabledChanged?.Invoke(this, EventArgs.Empty));
            }
        }

        /// <summary>
        /// The parent is looked up once every plugin is initialised; the entry goes into its menu.
        /// </summary>
        public override void Start()
        {
            Parent = Kernel.GetPlugins<global::MelnoFen.Kernel.Interfaces.IPlugin>().OfType<TParent>().FirstOrDefault();
            if (Parent != null && MenuPath != null)
            {
                if (MenuPathBase != null)
                {
                    Parent.Define(MenuPathBase, MenuCaptionBase);
                }
                Parent.Register(MenuPath, this);
            }
        }

        /// <summary>
        /// Hands the object (for example the one just created) to the parent, which shows it.
        /// </summary>
        protected void OnDemand(object o)
        {
            (Parent as IPluginFunction)?.Call(new ArrayList { o });
        }

        protected virtual void Prepare(TForm form, ArrayList context)
        {
        }

        protected abstract void Process(TForm form);

        protected virtual void UnPrepare(TForm form)
        {
        }

        /// <summary>
        /// Calls each method of the dialog marked with <see cref="AddDataAttribute"/> that takes
        /// an IEnumerable&lt;T&gt; with the available objects of type T.
        /// </summary>
        private void AddData(TForm form)
        {
            var getAvailable = typeof(IPluginModelFacadeBase).GetMethod(nameof(IPluginModelFacadeBase.GetAvailable));
            foreach (var method in typeof(TForm).GetMethods().Where(m => m.IsDefined(typeof(AddDataAttribute), true)))
            {
                var parameters = method.GetParameters();
                if (parameters.Length == 1 && parameters[0].ParameterType.IsGenericType
                    && parameters[0].ParameterType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                {
                    var available = getAvailable.MakeGenericMethod(parameters[0].ParameterType.GetGenericArguments()[0]).Invoke(PluginModelFacade, null);
                    method.Invoke(form, new[] { available });
                }
            }
        }
    }
}
