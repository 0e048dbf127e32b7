/*
 * Shows one text button that toggles a compact display mode through a
 * ViewModelToolStripCompressed, which forwards the flag to the assigned Control. A click only
 * inverts the view model's Compressed value. The button's Checked state is set only from the view
 * model's PropertyChanged, so changes made on the Control side show up on the button too.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Toolstrip zur Anzeige des kompakten Modus.
    /// </summary>
    public class ToolStripCompressed : ToolStrip
    {
        private System.ComponentModel.IContainer components;
        private ToolStripButton _toolStripButtonCompressed;

        private readonly ViewModelToolStripCompressed _vm = new ViewModelToolStripCompressed();

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ToolStripCompressed(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            InitializeViewModel();
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ToolStripCompressed()
        {
            InitializeComponent();
            // Needs the button created by InitializeComponent. It subscribes first and then copies
            // the current flag, so the initial Checked state is correct.
            InitializeViewModel();
        }

        /// <summary>
        /// Das steuernde Control!!
        /// </summary>
        public ISettingCompressed Control
        {
            get { return _vm.Control; }
            set { _vm.Control = value; }
        }

        private void _toolStripButtonCompressed_Click(object sender, EventArgs e)
        {
            _vm.Compressed = !_vm.Compressed;
        }

        private void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Compressed is mirrored; the Control notification the view model also raises is
            // ignored here.
            if (e.PropertyName == "Compressed")
            {
                _toolStripButtonCompressed.Checked = _vm.Compressed;
            }
        }

        #region *** Initialisierung

        private void InitializeViewModel()
        {
            _vm.PropertyChanged += new PropertyChangedEventHandler(_vm_PropertyChanged);
            _toolStripButtonCompressed.Checked = _vm.Compressed;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolStripCompressed));
            this._toolStripButtonCompressed = new System.Windows.Forms.ToolStripButton();
            this.SuspendLayout();
            
            this._toolStripButtonCompressed.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._toolStripButtonCompressed.Image = ((System.Drawing.Image)(resources.GetObject("_toolStripButtonCompressed.Image")));
            this._toolStripButtonCompressed.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._toolStripButtonCompressed.Name = "_toolStripButtonCompressed";
            this._toolStripButtonCompressed.Size = new System.Drawing.Size(59, 22);
            this._toolStripButtonCompressed.Text = "Kompakt";
            this._toolStripButtonCompressed.Click += new System.EventHandler(this._toolStripButtonCompressed_Click);
            //
            // ToolStripCompressed
            //
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this._toolStripButtonCompressed });
            this.ResumeLayout(false);
        }
        #endregion
    }
}
