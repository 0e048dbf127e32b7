/*
 * Shows each utility extension as a tab page holding the extension's control, in the order given
 * to Add. Unlike the preferences page, it tracks no selection and raises no event.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Utilities
{
    /// <summary>
    /// The DATEV utilities page: one tab for each utility extension (its control), in the order
    /// added.
    /// </summary>
    public class ControlUtilities : ControlStandard
    {
        private readonly TabControl _tabControl;

        public ControlUtilities()
        {
            _tabControl = new TabControl { Name = "_tabControl", Dock = DockStyle.Fill };
            Controls.Add(_tabControl);
        }

        public void Add(List<IExtension> extensions)
        {
            Condition.ArgumentIsNotNull(extensions, nameof(extensions));
            foreach (var extension in extensions)
            {
                var page = new TabPage(extension.Caption) { Tag = extension };
                var control = extension.Control;
                // Docking to fill makes the control resize with its tab page.
                control.Dock = DockStyle.Fill;
                page.Controls.Add(control);
                _tabControl.TabPages.Add(page);
            }
        }
    }
}
