/*
 * Lets a user edit a list of text templates, one per line, in a multiline text box, and stores
 * them as a multi-value setting under a fixed key for the current auth context. Prepare loads the
 * stored values into the box and subscribes to text changes, and UnPrepare unsubscribes. Edits and
 * access updates both call OnChanged, and IsModified compares the stored values with the box
 * lines. Save clears the setting when the box is empty and otherwise writes the lines.
 */
using System;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ManageAccountingTextTemplates
{
    public sealed class PluginManageAccountingTextTemplates :
        TemplatePluginControlEditable<TextBox>,
        IPluginControlExtensionPreference,
        IPluginAccountingCircleTextTemplates
    {
        /// <summary>
        /// Loading, resetting, comparing, saving and the public getter all use this key, so they
        /// act on the same stored list.
        /// </summary>
        private const string _SETTING_KEY = "BellaZo.Base.AccountingTextTemplates";

        public PluginManageAccountingTextTemplates()
        {
            Caption = Properties.Resources.CaptionPluginAccountingCircleTextTemplates;
        }

        [Requirement]
        public IPluginSettingsManagement PluginSettingsManagement { get; set; }

        public string[] AccountingCircleTextTemplates
        {
            // Gets the settings plugin from Kernel on each read instead of using the injected
            // property.
            get { return Kernel.GetPlugin<IPluginSettingsManagement>().GetValues(_SETTING_KEY, PluginAuth.Current); }
        }

        protected override void DefineAccess()
        {
            DefineAccess(
                "preferences/accounting_text_templates",
                Properties.Resources.AccessEditAccountingCircleTextsName,
                Properties.Resources.AccessEditAccountingCircleTextsDescription);
        }

        protected override bool IsModified()
        {
            // A read-only box cannot hold user edits, so it never counts as modified.
            if (BaseControl.ReadOnly)
                return false;

            var setting = PluginSettingsManagement.GetValues(_SETTING_KEY, PluginAuth.Current);
            var current = BaseControl.Lines;

            // Lines are compared in order with ordinal string equality: stored {"a","b"} and box
            // {"a"} differ by length, and {"a","b"} and {"a","B"} differ at index 1.
            if (setting.Length != current.Length)
                return true;

            for (var i = 0; i < current.Length; i++)
                if (setting[i] != current[i])
                    return true;

            return false;
        }

        protected override void Prepare()
        {
            BaseControl.AcceptsReturn = true;
            BaseControl.Dock = DockStyle.Fill;
            BaseControl.Multiline = true;
            // With wrapping off, each stored entry shows on its own row.
            BaseControl.WordWrap = false;
            BaseControl.Lines = PluginSettingsManagement.GetValues(_SETTING_KEY, PluginAuth.Current);

            BaseControl.TextChanged += OnBaseControlTextChanged;
        }

        public override void Reset()
        {
            BaseControl.Lines = PluginSettingsManagement.GetValues(_SETTING_KEY, PluginAuth.Current);
        }

        protected override void Save()
        {
            // An empty box removes the setting instead of saving an empty list.
            if (BaseControl.Lines == null || BaseControl.Lines.Length == 0)
            {
                PluginSettingsManagement.ClearSetting(_SETTING_KEY, PluginAuth.Current);
            }
            else
            {
                PluginSettingsManagement.SaveSetting(_SETTING_KEY, PluginAuth.Current, BaseControl.Lines);
            }
        }

        protected override void UnPrepare()
        {
            BaseControl.TextChanged -= OnBaseControlTextChanged;
        }

        protected override void UpdateAccess()
        {
            // Editing needs the access right declared in DefineAccess, and OnChanged is then
            // raised just as it is for a text edit.
            BaseControl.ReadOnly = !Access("preferences/accounting_text_templates");
            OnChanged();
        }

        private void OnBaseControlTextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }
    }
}
