using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The views of a window on a tool strip: a drop-down that lists the views the user saved for
    /// the window (IPluginSettingsFormUserViews of the running program) to change to, and saves the
    /// current view, saves it as a new view, or removes one or all views. The window keeps its
    /// settings per view through the events it raises (ISettingsFormUserViews).
    /// </summary>
    public class ToolStripManagementFormUserSettings : ToolStrip
    {
        private readonly ToolStripDropDownButton _buttonViews;

        public ToolStripManagementFormUserSettings()
        {
            _buttonViews = new ToolStripDropDownButton
            {
                Name = "_buttonViews",
                DisplayStyle = ToolStripItemDisplayStyle.Text,
                Text = "Ansichten"
            };
            // A drop-down needs an item to open; its items are built each time it opens.
            _buttonViews.DropDownItems.Add(new ToolStripSeparator());
            _buttonViews.DropDownOpening += ButtonViews_DropDownOpening;
            Items.Add(_buttonViews);
        }

        public ToolStripManagementFormUserSettings(IContainer container)
            : this()
        {
            container?.Add(this);
        }

        /// <summary>
        /// The window whose views are managed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISettingsFormUserViews Form { get; set; }

        private static IPluginSettingsFormUserViews PluginSettingsFormUserViews =>
            MicroKernel.Singleton?.GetPlugin<IPluginSettingsFormUserViews>();

        /// <summary>
        /// The views saved for the window; none without a window or a program holding views.
        /// </summary>
        public IEnumerable<UserView> GetUserViews()
        {
            var plugin = PluginSettingsFormUserViews;
            return Form == null || plugin == null ? Enumerable.Empty<UserView>() : plugin.GetUserViews(Form.Name);
        }

        private void AddView()
        {
            var name = AskViewName();
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }
            var view = new UserView(name.Trim(), string.Empty);
            PluginSettingsFormUserViews.SaveUserView(Form.Name, view);
            Form.AddUserViewSetting(view);
        }

        private string AskViewName()
        {
            using (var dialog = new FormDialog { Text = "Ansicht speichern", ClientSize = new System.Drawing.Size(320, 120) })
            {
                var label = new Label { Text = "Name der Ansicht:", Dock = DockStyle.Top, Height = 20 };
                var textBox = new TextBox { Dock = DockStyle.Top };
                dialog.Controls.Find("_panelContent", false).Single().Controls.AddRange(new Control[] { textBox, label });
                return dialog.ShowDialog(FindForm()) == DialogResult.OK ? textBox.Text : null;
            }
        }

        private void ButtonViews_DropDownOpening(object sender, EventArgs e)
        {
            _buttonViews.DropDownItems.Clear();
            if (Form == null)
            {
                return;
            }
            var current = Form.CurrentUserView;
            var hasStore = PluginSettingsFormUserViews != null;

            foreach (var view in GetUserViews())
            {
                var item = new ToolStripMenuItem(view.Name) { Checked = current != null && current.Name == view.Name, ToolTipText = view.Description };
                item.Click += (s, a) => Form.ChangeUserView(view);
                _buttonViews.DropDownItems.Add(item);
            }
            var standard = new ToolStripMenuItem("Standardansicht") { Checked = current == null };
            standard.Click += (s, a) => Form.ChangeUserView(null);
            _buttonViews.DropDownItems.Add(standard);
            _buttonViews.DropDownItems.Add(new ToolStripSeparator());

            var save = new ToolStripMenuItem("Ansicht speichern");
            save.Click += (s, a) => Form.SaveCurrentUserViewSetting();
            var add = new ToolStripMenuItem("Als neue Ansicht speichern...") { Enabled = hasStore };
            add.Click += (s, a) => AddView();
            var remove = new ToolStripMenuItem("Ansicht löschen") { Enabled = hasStore && current != null };
            remove.Click += (s, a) =>
            {
                var view = Form.CurrentUserView;
                Form.RemoveUserViewSetting();
                PluginSettingsFormUserViews.RemoveUserView(Form.Name, view.Name);
            };
            var removeAll = new ToolStripMenuItem("Alle Ansichten löschen") { Enabled = hasStore };
            removeAll.Click += (s, a) =>
            {
                var views = GetUserViews().ToList();
                Form.RemoveAllUserViewSettings();
                views.ForEach(v => PluginSettingsFormUserViews.RemoveUserView(Form.Name, v.Name));
            };
            _buttonViews.DropDownItems.AddRange(new ToolStripItem[] { save, add, remove, removeAll });
        }
    }
}
