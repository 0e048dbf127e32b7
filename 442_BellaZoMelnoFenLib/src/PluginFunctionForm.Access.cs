using System;
using System.Collections.Generic;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The rights of a function's window beside the right to open it: each is defined with the
    /// authorization and handed to every window as it opens and whenever the rights change.
    /// </summary>
    public abstract partial class PluginFunctionForm<TForm>
    {
        private readonly List<KeyValuePair<string, Action<TForm, bool>>> _accessDefinitions = new List<KeyValuePair<string, Action<TForm, bool>>>();

        /// <summary>
        /// Defines the function's further rights (called in Init); none by default.
        /// </summary>
        protected virtual void DefineAccess()
        {
        }

        /// <summary>
        /// Defines a right; apply hands each window whether the current user has it.
        /// </summary>
        protected void DefineAccess(string path, string caption, string description, Action<TForm, bool> apply)
        {
            Condition.ArgumentIsNotNull(path, nameof(path));
            Condition.ArgumentIsNotNull(apply, nameof(apply));
            _accessDefinitions.Add(new KeyValuePair<string, Action<TForm, bool>>(path, apply));
            PluginAuth.Define(path, caption, description, (sender, e) =>
            {
                foreach (var form in GetForms())
                {
                    ApplyAccess(form);
                }
            });
        }

        private void ApplyAccess(TForm form)
        {
            foreach (var definition in _accessDefinitions)
            {
                definition.Value(form, PluginAuth.Access(definition.Key));
            }
        }
    }
}
