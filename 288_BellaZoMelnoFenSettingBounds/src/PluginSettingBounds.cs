/*
 * Restores and records window positions and sizes for each form type, storing them in the
 * application settings. Init hooks the static FormCreated events of FormStandard and FormDialog
 * and handles the MDI parent directly. Each created form gets its stored bounds at creation and
 * again on Load. After that, its Move and Resize events write the current bounds back. Stop
 * unhooks the creation events and saves the settings.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.SettingBounds.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.SettingBounds
{
    public sealed class PluginSettingBounds : Plugin, IPluginSettingBounds
    {
        [Requirement] public IPluginMdi PluginMdi { get; set; }

        public PluginSettingBounds()
        {
            // Upgrade runs only while the flag is set, and clearing it makes later constructions
            // skip it.
            if (Settings.Default.UpgradeRequired)
            {
                Settings.Default.Upgrade();
                Settings.Default.UpgradeRequired = false;
            }

            // A new empty store lets LoadBounds and SaveBounds index Bounds without null checks.
            if (Settings.Default.Bounds == null) Settings.Default.Bounds = new BoundsStorage();
        }

        public override void Init()
        {
            FormStandard.FormCreated += Form_FormCreated;
            FormDialog.FormCreated += Form_FormCreated;

            HandleMainForm();
        }

        private void HandleMainForm() {
            // The MDI parent gets its bounds and its Move and Resize hooks here rather than
            // through FormCreated or Load.
            LoadBounds(PluginMdi.MdiParent);
            PluginMdi.MdiParent.Move += Form_Move;
            PluginMdi.MdiParent.Resize += Form_Resize;
        }

        private void LoadBounds(Form form) {
            // The full type name is the key, so all instances of one form class share a single
            // stored rectangle.
            var itemName = form.GetType().FullName;
            if (Settings.Default.Bounds.KnowsForm(itemName)) {
                // A type with no stored entry keeps its own start position and size. A
                // FormStandard takes the stored position only when no form of its type is in
                // _openForms. For example, a second copy opened beside the first gets only the
                // size.
                if (form is FormDialog && form.FormBorderStyle == FormBorderStyle.Sizable) {
                    // Größe bei resizable Dialoge auch bei Open Bestehender setzen
                    SetBounds(form, Settings.Default.Bounds[itemName].Width, Settings.Default.Bounds[itemName].Height);
                } else if (form is FormStandard && _openForms.None(f => f.GetType().FullName == itemName)) {
                    // handelt es sich um einen FormStandard und ist die erste Instanz zu öffnen
                    // => setze Position + Größe
                    SetBounds(form, itemName);
                } else if (form is FormStandard) {
                    // handelt es sich um einen FormStandard und es ist eine andere Instanz bereits geöffnet
                    // => setze nur Größe (Position entspricht dem Par-Eltern-Fenster)
                    SetBounds(form, Settings.Default.Bounds[itemName].Width, Settings.Default.Bounds[itemName].Height);
                } else if (form is IMainForm) {
                    SetBounds(form, itemName);
                }
            }
        }

        public override void Stop()
        {
            FormStandard.FormCreated -= Form_FormCreated;
            FormDialog.FormCreated -= Form_FormCreated;
            Settings.Default.Save();
        }

        /// <summary>
        /// Holds forms from their Load to their Closed event. A form is added after its own
        /// LoadBounds call, so it never counts itself.
        /// </summary>
        private readonly List<Form> _openForms = new List<Form>();

        private void Form_Closed(object sender, EventArgs e)
        {
            var form = (Form)sender;
            _openForms.Remove(form);
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            var form = (Form)sender;
            form.Load -= Form_Load;
        }

        private void Form_FormCreated(object sender, EventArgs e)
        {
            var form = (Form)sender;
            LoadBounds(form);
            form.Load += Form_Load;
            form.FormClosing += Form_FormClosing;
        }

        private static void Form_Move(object sender, EventArgs e)
        {
            var form = (Form)sender;
            SaveBounds(form);
        }

        private static void Form_Resize(object sender, EventArgs e)
        {
            var form = (Form)sender;
            SaveBounds(form);
        }

        private void Form_Load(object sender, EventArgs e)
        {
            var form = (Form)sender;
            LoadBounds(form);
            _openForms.Add(form);
            form.Move += Form_Move;
            form.Resize += Form_Resize;
            form.Closed += Form_Closed;
        }

        private static void SaveBounds(Form form)
        {
            // Bounds are not stored while the form is not yet created or is minimized or
            // maximized. Restoring then uses the last normal-state rectangle.
            if (form.Created && form.WindowState == FormWindowState.Normal)
            {
                var itemName = form.GetType().FullName;
                Settings.Default.Bounds[itemName] = form.Bounds;
            }
        }

        private static void SetBounds(Form form, string itemName)
        {
            // With Manual, WinForms keeps the Left and Top set below instead of placing the form
            // by its start position when it is shown.
            form.StartPosition = FormStartPosition.Manual;
            form.Left = Settings.Default.Bounds[itemName].Left;
            form.Top = Settings.Default.Bounds[itemName].Top;
            form.Width = Settings.Default.Bounds[itemName].Width;
            form.Height = Settings.Default.Bounds[itemName].Height;
        }

        /// <summary>
        /// Only the size changes, and the location stays with the form.
        /// </summary>
        private static void SetBounds(Form form, int width, int heigth)
        {
            form.Width = width;
            form.Height = heigth;
        }
    }
}
