/*
 * Tracks forms announced by FormStandard.FormCreated and closes them on demand, either from a menu
 * command or when the current user becomes null. Init registers the menu entry and subscribes to
 * creation and user-change events; creation hooks Load, Load records the form and enables the
 * entry, and closing closes live forms and disables it. PluginMenu and PluginAuth must be set
 * before Init.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.FormCloser
{
    public sealed class PluginFormCloser : PluginFunction
    {
        public PluginFormCloser()
        {
            Caption = Properties.Resources.Caption;
        }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; } = null;

        [Requirement]
        public IPluginMenu PluginMenu { get; set; } = null;

        public override void Call(ArrayList context)
        {
            CloseForms();
        }

        public override void Init()
        {
            ((IPluginFunctionExtensible)PluginMenu).Register("/zz_windows/200_close_all", this);

            FormStandard.FormCreated += Form_FormCreated;

            PluginAuth.CurrentChanged += PluginAuth_CurrentChanged;
        }

        private void CloseForms()
        {
            // The list is cleared only when the user becomes null, so a menu-triggered close
            // leaves entries that later runs skip once disposed.
            foreach (var form in _forms.Where(form => !form.IsDisposed))
            {
                form.Load -= Form_Load;
                form.Close();
            }

            PluginMenu.SetEnabled("/zz_windows/200_close_all", false);
        }

        /// <summary>
        /// Forms are recorded on Load rather than here, so a form that never loads is neither
        /// tracked nor enables the entry.
        /// </summary>
        private void Form_FormCreated(object sender, EventArgs e)
        {
            ((Form)sender).Load += Form_Load;
        }

        private void Form_Load(object sender, EventArgs e)
        {
            _forms.Add((Form)sender);
            PluginMenu.SetEnabled("/zz_windows/200_close_all", true);
        }

        private void PluginAuth_CurrentChanged(object sender, TypedEventArgs<User> e)
        {
            // A null user means nobody is current, so every tracked form is closed and the list
            // emptied.
            if (e.Argument is null)
            {
                CloseForms();
                _forms.Clear();
            }
        }

        private readonly List<Form> _forms = new List<Form>();
    }
}
