/*
 * Builds one tab page for each editable extension, puts the extension's control in it and keeps
 * the extension in the page's Tag. SelectedExtension is read back from that Tag. Both a change of
 * tab and the first selection made by Add are passed on as SelectedExtensionChanged, so listeners
 * can follow SelectedExtension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Preferences
{
    /// <summary>
    /// The DATEV preferences page: one tab for each preference extension (its control), in the
    /// order added; the extension of the selected tab is the selected extension.
    /// </summary>
    public class ControlPreferencesBase : ControlStandard
    {
        private readonly TabControl _tabControl;

        public ControlPreferencesBase()
        {
            _tabControl = new TabControl { Name = "_tabControl", Dock = DockStyle.Fill };
            _tabControl.SelectedIndexChanged += TabControl_SelectedIndexChanged;
            Controls.Add(_tabControl);
        }

        public event EventHandler SelectedExtensionChanged;

        public bool IsAnyExtensionSelected => SelectedExtension != null;

        /// <summary>
        /// Null when no tab is selected or when the tab's Tag is not an IExtensionEditable.
        /// </summary>
        public IExtensionEditable SelectedExtension => _tabControl.SelectedTab?.Tag as IExtensionEditable;

        public void Add(IEnumerable<IExtensionEditable> extensions)
        {
            Condition.ArgumentIsNotNull(extensions, nameof(extensions));
            // The flag is taken before adding, so only a control that had no selection gets its
            // first tab selected and announced; later calls leave the user's tab alone.
            var hadSelection = IsAnyExtensionSelected;
            foreach (var extension in extensions)
            {
                var page = new TabPage(extension.Caption) { Tag = extension };
                var control = extension.Control;
                control.Dock = DockStyle.Fill;
                page.Controls.Add(control);
                _tabControl.TabPages.Add(page);
            }
            // Needs no earlier selection and at least one page; an empty sequence leaves nothing
            // selected and raises nothing.
            if (!hadSelection && _tabControl.TabPages.Count > 0)
            {
                _tabControl.SelectedIndex = 0;
                SelectedExtensionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedExtensionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
