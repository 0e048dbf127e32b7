using System.Collections.Generic;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A context function behind a right: the right at AccessPath is defined at the start, and
    /// the function is offered only to users who hold it (with VisibleWhenUnauthorized it is
    /// listed for the others too, disabled). Prepare runs once the plugins are started, Unprepare
    /// when they stop.
    /// </summary>
    public abstract class TemplatePluginContextFunctionAccess<T> : TemplatePluginContextFunction<T>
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

        internal override bool CanExecute(IList<T> ts) => IsAuthorized() && base.CanExecute(ts);

        internal override bool IsVisible(IList<T> ts) => VisibleWhenUnauthorized ? base.CanExecute(ts) : CanExecute(ts);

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
