using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Shows the pages (<see cref="IExtensionContext"/>) for the object set: one tab per page that
    /// handles it, in the order of their rank. Save stores the edits of every modified page,
    /// Cancel discards them by setting the object again.
    /// </summary>
    public partial class ControlExtensionContextContainer : ControlStandard
    {
        private readonly List<IExtensionContext> _extensions = new List<IExtensionContext>();
        private readonly HashSet<Control> _hosted = new HashSet<Control>();
        private readonly TabControl _tabControl;
        private object _current;
        private bool _setting;

        public ControlExtensionContextContainer()
        {
            _tabControl = new TabControl { Name = "_tabControl", Dock = DockStyle.Fill };
            Controls.Add(_tabControl);
        }

        public event EventHandler<TypedEventArgs<object>> Demand;

        /// <summary>
        /// True while a page holds edits.
        /// </summary>
        public bool Modified => GetShown().Any(e => e.Modified);

        /// <summary>
        /// True while a page holds edits and every page with edits can store them.
        /// </summary>
        public bool Savable => Modified && GetShown().Where(e => e.Modified).All(e => e.Savable);

        public void Add(IExtensionContext extension)
        {
            Condition.ArgumentIsNotNull(extension, nameof(extension));
            if (_extensions.Contains(extension))
            {
                return;
            }
            _extensions.Add(extension);
            extension.Changed += Extension_Changed;
            extension.Demand += Extension_Demand;
            if (_current != null)
            {
                Set(_current);
            }
        }

        public void Add(IEnumerable<IExtensionContext> extensions)
        {
            Condition.ArgumentIsNotNull(extensions, nameof(extensions));
            foreach (var extension in extensions)
            {
                Add(extension);
            }
        }

        public void Cancel() => Set(_current);

        public void Save()
        {
            foreach (var extension in GetShown().Where(e => e.Modified).ToList())
            {
                extension.Save();
            }
            OnChanged();
        }

        /// <summary>
        /// Shows the pages that handle the object (none for null) and sets it on them.
        /// </summary>
        public void Set(object context)
        {
            _current = context;
            _setting = true;
            var selected = _tabControl.SelectedTab?.Tag;
            _tabControl.SuspendLayout();
            // The tab control becomes the active control in place of a page's control first: Mono
            // hands the activation of a page taken off on through the selection that still counts
            // it (e.g. when the pages are made anew after a drop from a page's list).
            if (ActiveControl != null && _tabControl.Contains(ActiveControl))
            {
                ActiveControl = _tabControl;
            }
            _tabControl.TabPages.Clear();
            foreach (var extension in _extensions.Where(e => context != null && e.Handle(context)).OrderBy(e => e.Rank))
            {
                extension.Set(context);
                var page = new TabPage(extension.Caption) { Tag = extension, Padding = new Padding(4) };
                var control = extension.Control;
                _hosted.Add(control);
                control.Dock = DockStyle.Fill;
                page.Controls.Add(control);
                _tabControl.TabPages.Add(page);
                if (extension == selected)
                {
                    _tabControl.SelectedTab = page;
                }
            }
            _tabControl.ResumeLayout();
            _setting = false;
            OnChanged();
        }

        /// <summary>
        /// Sets the object; the flags of the caller's window do not change how the pages show it.
        /// </summary>
        public void Set(object context, bool keepModified, bool activate, bool refresh) => Set(context);

        /// <summary>
        /// The pages' controls go with the window, also those of pages taken off for another
        /// object, so that the pages make them anew for the next window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var control in _hosted.Where(c => !c.IsDisposed).ToList())
                {
                    control.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private IEnumerable<IExtensionContext> GetShown() =>
            _tabControl.TabPages.Cast<TabPage>().Select(p => p.Tag).OfType<IExtensionContext>().ToList();

        private void Extension_Changed(object sender, EventArgs e)
        {
            // A page not shown that now handles the object (a commitment's first position added)
            // is shown with the others, unless a shown page holds edits, which setting the object
            // again would drop.
            if (!_setting && !IsDisposed && !Modified && sender is IExtensionContext page && _current != null && !GetShown().Contains(page) && page.Handle(_current))
            {
                Set(_current);
                return;
            }
            OnChanged();
            // Only the pages shown tell their state (a page being made for the object is not
            // filled yet).
            if (sender is IExtensionContext extension && GetShown().Contains(extension))
            {
                OnStateChanged(extension);
            }
        }

        private void Extension_Demand(object sender, TypedEventArgs<object> e) => Demand?.Invoke(this, e);
    }
}
