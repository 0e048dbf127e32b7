/*
 * A tool strip with one text button that toggles whether amounts are shown with their quantities.
 * The view model holds the state: clicks, the ShowQuantified property and the Control property all
 * write into it. Its PropertyChanged handler is the one place that updates the button's Checked
 * and Enabled state and raises ShowQuantifiedChanged. Both constructors build the button before
 * wiring the view model, because the wiring reads and writes the button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.Base.Lib;

namespace BellaZo.Base.ReportsLib.Components
{
    /// <summary>
    /// Single toggle button showing amounts with their quantities. ShowQuantifiedChanged fires
    /// whenever the model value changes, whether by click, property or control; the button is
    /// enabled while the control can show quantities.
    /// </summary>
    public class ToolStripQuantified : ToolStrip
    {
        private IContainer components;
        private ToolStripButton _toolStripButtonQuantified;

        public event EventHandler ShowQuantifiedChanged;

        /// <summary>
        /// CanShowQuantified starts as true, so the button starts enabled until the view model
        /// reports a change.
        /// </summary>
        private readonly ViewModelToolStripQuantified _vm = new ViewModelToolStripQuantified { CanShowQuantified = true };

        public ToolStripQuantified(IContainer container)
        {
            // Adding the strip to the container lets the container dispose it together with its
            // other components.
            container.Add(this);
            InitializeComponent();
            InitializeViewModel();
        }

        public ToolStripQuantified()
        {
            InitializeComponent();
            InitializeViewModel();
        }

        public bool ShowQuantified
        {
            get { return _vm.ShowQuantified; }
            set { _vm.ShowQuantified = value; }
        }

        public ISettingQuantified Control
        {
            get { return _vm.Control; }
            set { _vm.Control = value; }
        }

        private void InitializeViewModel()
        {
            _vm.PropertyChanged += _vm_PropertyChanged;
            // Copies the view model's current values onto the button once, because the
            // PropertyChanged handler only reacts to later changes.
            _toolStripButtonQuantified.Checked = _vm.ShowQuantified;
            _toolStripButtonQuantified.Enabled = _vm.CanShowQuantified;
        }

        private void OnShowQuantifiedChanged(EventArgs e)
        {
            ShowQuantifiedChanged?.Invoke(this, e);
        }

        private void _toolStripButtonQuantified_Click(object sender, EventArgs e)
        {
            // Only the model is flipped; the button's Checked state and the ShowQuantifiedChanged
            // event follow through _vm_PropertyChanged.
            _vm.ShowQuantified = !_vm.ShowQuantified;
        }

        private void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // These strings must match the view model's property names exactly; any other
                // property name falls through and changes nothing.
                case "ShowQuantified":
                    _toolStripButtonQuantified.Checked = _vm.ShowQuantified;
                    OnShowQuantifiedChanged(EventArgs.Empty);
                    break;
                case "CanShowQuantified":
                    _toolStripButtonQuantified.Enabled = _vm.CanShowQuantified;
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _toolStripButtonQuantified = new ToolStripButton();
            this.SuspendLayout();
            // _toolStripButtonQuantified
            _toolStripButtonQuantified.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonQuantified.Name = "_toolStripButtonQuantified";
            _toolStripButtonQuantified.Size = new System.Drawing.Size(76, 22);
            _toolStripButtonQuantified.Text = "Mengen";
            _toolStripButtonQuantified.Click += new EventHandler(this._toolStripButtonQuantified_Click);
            // ToolStripQuantified
            this.Items.AddRange(new ToolStripItem[] {
            _toolStripButtonQuantified});
            this.ResumeLayout(false);
        }
    }
}
