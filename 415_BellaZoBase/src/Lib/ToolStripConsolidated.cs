/*
 * Tool strip with one toggle button for the consolidated view, backed by a view model. A click
 * inverts the view model's flag. The view model then forwards the flag to Control and raises
 * PropertyChanged. The handler updates the button and raises ConsolidatedChanged. Setting
 * Consolidated or Control from outside takes the same path, so the event fires for any real change
 * but not when the same value is assigned again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class ToolStripConsolidated : ToolStrip
    {
        private IContainer components;
        private ToolStripButton _toolStripButtonConsolidated;

        /// <summary>
        /// Raised after the button's Checked state has already been updated.
        /// </summary>
        public event EventHandler ConsolidatedChanged;

        private readonly ViewModelToolStripConsolidated _vm = new ViewModelToolStripConsolidated();

        public ToolStripConsolidated(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            InitializeViewModel();
        }

        public ToolStripConsolidated()
        {
            InitializeComponent();
            InitializeViewModel();
        }

        public Boolean Consolidated
        {
            get { return _vm.Consolidated; }
            set { _vm.Consolidated = value; }
        }

        public ISettingConsolidated Control
        {
            get { return _vm.Control; }
            set { _vm.Control = value; }
        }

        private void InitializeViewModel()
        {
            _vm.PropertyChanged += _vm_PropertyChanged;
            // Copied by hand, since no change event arrives for the view model's initial value.
            _toolStripButtonConsolidated.Checked = _vm.Consolidated;
        }

        private void OnConsolidatedChanged(EventArgs e)
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot leave it null.
            var handler = ConsolidatedChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _toolStripButtonConsolidated_Click(object sender, System.EventArgs e)
        {
            _vm.Consolidated = !_vm.Consolidated;
        }

        private void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Consolidated")
            {
                _toolStripButtonConsolidated.Checked = _vm.Consolidated;
                OnConsolidatedChanged(EventArgs.Empty);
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
            global::System.ComponentModel.ComponentResourceManager resources =
                new global::System.ComponentModel.ComponentResourceManager(
                    typeof(ToolStripConsolidated));
            _toolStripButtonConsolidated = new ToolStripButton();
            this.SuspendLayout();
            // _toolStripButtonConsolidated
            _toolStripButtonConsolidated.Image = (System.Drawing.Image)
                resources.GetObject("_toolStripButtonConsolidated.Image");
            _toolStripButtonConsolidated.ImageTransparentColor = System.Drawing.Color.Magenta;
            _toolStripButtonConsolidated.Name = "_toolStripButtonConsolidated";
            _toolStripButtonConsolidated.Size = new System.Drawing.Size(90, 22);
            _toolStripButtonConsolidated.Text = "Konsolidiert";
            _toolStripButtonConsolidated.Click += new System.EventHandler(this._toolStripButtonConsolidated_Click);
            // ToolStripConsolidated
            this.Items.AddRange(new ToolStripItem[] {
            _toolStripButtonConsolidated});
            this.ResumeLayout(false);

        }
    }
}
