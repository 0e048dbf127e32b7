using System;
using System.Collections.Generic;
using BellaZo.MelnoFen.Lib.Attributes;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A context function behind a right: the right at AccessPath is defined at the start, and
    /// the function is enabled only for users who hold it. Prepare runs once the plugins are
    /// started, Unprepare when they stop.
    /// </summary>
    public abstract class TemplatePluginContextFunctionAccess<T> : TemplatePluginContextFunction<T>, IPluginContextFunction
        where T : class
    {
        public string AccessCaption { get; protected set; }

        public string AccessDescription { get; protected set; }

        public string AccessPath { get; protected set; }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        /// <summary>
        /// The function is listed also for users without the right (it is then disabled).
        /// </summary>
        public bool VisibleWhenUnauthorized { get; protected set; }

        public bool CanExecuteAuthorized(T t) => IsAuthorized() && CanExecute(t);

        /// <summary>
        /// Like the base's one function per context, enabled only with the right.
        /// </summary>
        public new IEnumerable<IContextExtension> GetExtensions()
        {
            yield return new ContextFunction<T>(this, new ContextFunctionAttribute(typeof(T))
            {
                Caption = nameof(GetCaption),
                CanExecute = nameof(CanExecuteAuthorized),
                Category = Category,
                Rank = Rank,
                Shortcut = Shortcut,
            });
        }

        public override void Init()
        {
            if (AccessPath != null)
            {
                PluginAuth.Define(AccessPath, AccessCaption, AccessDescription);
            }
        }

        public override void Start()
        {
            Prepare();
        }

        public override void Stop()
        {
            Unprepare();
        }

        protected virtual void Prepare()
        {
        }

        protected virtual void Unprepare()
        {
        }

        /// <summary>
        /// The state of a function is asked anew whenever a menu shows it, so a change of what
        /// Handle depends on needs no further step.
        /// </summary>
        protected void Update()
        {
        }

        private bool IsAuthorized() => AccessPath == null || PluginAuth.Access(AccessPath);
    }
}
