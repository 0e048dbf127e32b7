/*
 * Saves and restores the column widths, column order and visible columns of every form that
 * implements ISettingsColumnsBase, keeping them in two application-settings dictionaries keyed by
 * keys the form supplies. Init subscribes to the creation events of standard and dialog forms, and
 * each matching form then gets Load and Closed handlers plus its user-view events. Loading a form
 * or switching to a view applies the stored values. Closing a form or leaving a view saves them
 * only when no view is bound or the view's description carries the autosave marker. Add and save
 * requests always save, and remove requests delete entries and write the settings at once.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.SettingsColumns.Properties;

namespace BellaZo.MelnoFen.SettingsColumns
{
    public sealed class PluginSettingsColumns : Plugin
    {
        /// <summary>
        /// A view whose Description contains this substring anywhere, such as "Default [autosave]",
        /// has its layout saved automatically on close and before a view switch.
        /// </summary>
        public const string AUTO_SAVE_CURRENT_VIEW = "[autosave]";

        public PluginSettingsColumns()
        {
            UpgradeSettingsIfRequested(Properties.Settings.Default);

            // Both dictionaries are created when missing because every handler below dereferences
            // them without a null check.
            if (Properties.Settings.Default.ColumnsWidth == null) Properties.Settings.Default.ColumnsWidth = new SettingsDictionaryStringDictionaryStringString();
            if (Properties.Settings.Default.ColumnsOrder == null) Properties.Settings.Default.ColumnsOrder = new SettingsDictionaryStringDictionaryStringString();
        }

        [Requirement] public IPluginSettingsFormUserViews PluginSettingsFormUserViews { get; set; }

        public override void Init()
        {
            FormStandard.FormCreated += Form_FormCreated;
            FormDialog.FormCreated += Form_FormCreated;
        }

        public override void Stop()
        {
            // This only detaches the creation handlers; forms created earlier keep their Load,
            // Closed and view subscriptions.
            FormStandard.FormCreated -= Form_FormCreated;
            FormDialog.FormCreated -= Form_FormCreated;
        }

        /// <summary>
        /// The cast holds because this handler is attached only to forms that passed the interface
        /// check in Form_FormCreated.
        /// </summary>
        private static void Form_Closed(object sender, EventArgs e)
        {
            var form = (ISettingsColumnsBase)sender;

            // set the setting columns if the form is not bound to a view or the view is an auto save view
            if (form.CurrentUserView == null || form.CurrentUserView.Description.Contains(AUTO_SAVE_CURRENT_VIEW))
            {
                SaveSettings(form);
            }
        }

        /// <summary>
        /// Widths and order use different keys, so the two dictionaries hold separate entries for
        /// one form or view; each helper calls Save, so the settings are written twice.
        /// </summary>
        private static void SaveSettings(ISettingsColumnsBase form)
        {
            SaveSettingsColumnsWidth(form, form.GetQualifiedSettingKey());
            SaveSettingsColumnsOrder(form, form.GetQualifiedSettingKeyOrdering());
        }

        private static void ApplySettings(ISettingsColumnsBase form)
        {
            SetColumnsWidth(form);
            SetColumnsOrder(form);
        }

        private void Form_FormCreated(object sender, EventArgs e)
        {
            var form = (Form)sender;
            // Forms that do not implement the interface are ignored, and each created form gets
            // its own set of handlers.
            if (form is ISettingsColumnsBase settingColumnsForm)
            {
                form.Load += Form_Load;
                form.Closed += Form_Closed;

                settingColumnsForm.DemandSaveCurrentUserViewSetting += FormSettingColumnBase_DemandSaveCurrentUserViewSetting;
                settingColumnsForm.DemandAddUserViewSetting += FormSettingColumnBase_DemandAddUserViewSetting;
                settingColumnsForm.BeforeUserViewChanged += FormSettingColumnBase_BeforeUserViewChanged;
                settingColumnsForm.UserViewChanged += FormSettingColumnBase_UserViewChanged;
                settingColumnsForm.DemandRemoveUserViewSetting += FormSettingColumnBase_DemandRemoveUserViewSetting;
                settingColumnsForm.DemandRemoveAllUserViewSettings += FormSettingColumnBase_DemandRemoveAllUserViewSettings;
            }
        }

        private void Form_Load(object sender, EventArgs e)
        {
            // Stored values are applied on Load, so the form first appears with its saved layout.
            ApplySettings((ISettingsColumnsBase)sender);
        }

        /// <summary>
        /// This runs before the switch, so the outgoing layout is saved under the old view's keys;
        /// UserViewChanged then applies the incoming view's stored layout.
        /// </summary>
        private static void FormSettingColumnBase_BeforeUserViewChanged(object sender, EventArgs e)
        {
            var form = (ISettingsColumnsBase)sender;

            // set the setting columns if the form is not bound to a view or the view is an auto save view
            if (form.CurrentUserView == null || form.CurrentUserView.Description.Contains(AUTO_SAVE_CURRENT_VIEW))
            {
                SaveSettings(form);
            }
        }

        private static void FormSettingColumnBase_DemandAddUserViewSetting(object sender, EventArgs e)
        {
            var form = (ISettingsColumnsBase)sender;
            form.GetQualifiedSettingKey();
            SaveSettings(form);
        }

        private static void FormSettingColumnBase_DemandRemoveAllUserViewSettings(object sender, EventArgs e)
        {
            var form = (ISettingsColumnsBase)sender;
            // Removal uses the form's plain Name instead of a qualified key, and it is passed to
            // RemoveAllSettings on both dictionaries.
            var settingName = form.Name;
            Properties.Settings.Default.ColumnsWidth.RemoveAllSettings(settingName);
            Properties.Settings.Default.ColumnsOrder.RemoveAllSettings(settingName);
            Properties.Settings.Default.Save();
        }

        private void FormSettingColumnBase_DemandRemoveUserViewSetting(object sender, EventArgs e)
        {
            var form = (ISettingsFormUserViewsBase)sender;
            var setting = form.GetQualifiedSettingKey();
            // Each entry is removed only if present, but Save still runs when nothing was removed.
            if (Properties.Settings.Default.ColumnsWidth.ExistsSetting(setting))
            {
                Properties.Settings.Default.ColumnsWidth.RemoveSetting(setting);
            }

            setting = form.GetQualifiedSettingKeyOrdering();
            if (Properties.Settings.Default.ColumnsOrder.ExistsSetting(setting))
            {
                Properties.Settings.Default.ColumnsOrder.RemoveSetting(setting);
            }

            Properties.Settings.Default.Save();
        }

        private static void FormSettingColumnBase_DemandSaveCurrentUserViewSetting(object sender, EventArgs e)
        {
            SaveSettings((ISettingsColumnsBase)sender);
        }

        private static void FormSettingColumnBase_UserViewChanged(object sender, EventArgs e)
        {
            ApplySettings((ISettingsColumnsBase)sender);
        }

        private static void SaveSettingsColumnsOrder(ISettingsColumnsBase formSettingsColumnsBase, string settingName)
        {
            // The form's current order replaces whatever is stored under this key, and Save
            // persists it immediately.
            Properties.Settings.Default.ColumnsOrder.Set(settingName, formSettingsColumnsBase.ColumnsOrder);
            Properties.Settings.Default.Save();
        }

        private static void SaveSettingsColumnsWidth(ISettingsColumnsBase formSettingsColumnsBase, string settingName)
        {
            Properties.Settings.Default.ColumnsWidth.Set(settingName, formSettingsColumnsBase.ColumnsWidth);
            Properties.Settings.Default.Save();
        }

        private static void SetColumnsOrder(ISettingsColumnsBase form)
        {
            var setting = form.GetQualifiedSettingKeyOrdering();
            // When no entry exists, the form's current order is left as it is.
            if (Properties.Settings.Default.ColumnsOrder.ExistsSetting(setting))
            {
                form.ColumnsOrder = Properties.Settings.Default.ColumnsOrder.GetSettingsAsIntValues(setting);
            }
        }

        private static void SetColumnsWidth(ISettingsColumnsBase form)
        {
            var setting = form.GetQualifiedSettingKey();
            if (Properties.Settings.Default.ColumnsWidth.ExistsSetting(setting))
            {
                form.ColumnsWidth = Properties.Settings.Default.ColumnsWidth.GetSettingsAsIntValues(setting);
                // Visibility comes from the width entries: a width of zero or less hides a column,
                // so widths {Name:120, Id:0, Date:80} give VisibleColumns [Name, Date].
                form.VisibleColumns = Properties.Settings.Default.ColumnsWidth.GetSettingsAsIntValues(setting)
                    .Where(pair => pair.Value > 0).Select(pair => pair.Key).ToArray();
            }
        }
    }
}
