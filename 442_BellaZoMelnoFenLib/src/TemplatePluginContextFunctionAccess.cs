using System.Collections.Generic;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A context function behind a right: the right at AccessPath is defined at the start, and
    /// the function is offered only to users who hold it.
    /// </summary>
    public abstract class TemplatePluginContextFunctionAccess<T> : TemplatePluginContextFunction<T>
        where T : class
    {
        public string AccessCaption { get; protected set; }

        public string AccessDescription { get; protected set; }

        public string AccessPath { get; protected set; }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        public override void Init()
        {
            if (AccessPath != null)
            {
                PluginAuth.Define(AccessPath, AccessCaption, AccessDescription);
            }
        }

        internal override bool CanExecute(IList<T> ts) => (AccessPath == null || PluginAuth.Access(AccessPath)) && base.CanExecute(ts);
    }
}
