/*
 * Hosts two text buttons that toggle showing cancellations and striking them out, and mirrors
 * their checked state from a ViewModelToolStripCancelation. A click only asks the view model to
 * flip its flag. The view model then raises PropertyChanged and forwards the value to the assigned
 * Control, and the handler here sets Checked. Changes made on the Control come back through the
 * view model by the same route, so each button's Checked state follows the view model rather than
 * the click itself.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Toolstrip zur Anzeige der Stornierungen in Bewegung
    /// </summary>
    public class ToolStripCancelation : ToolStrip
    {
        private System.ComponentModel.IContainer components;
        private ToolStripButton _toolStripButtonShowCanceled;
        private ToolStripButton _toolStripButtonStrikeoutCancelation;

        /// <summary>
        /// Created with the control, so both constructors can wire it up before any Control is
        /// assigned; both flags start out false.
        /// </summary>
        private readonly ViewModelToolStripCancelation _vm = new ViewModelToolStripCancelation();

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ToolStripCancelation(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            // Must follow InitializeComponent, because this method subscribes to the view model
            // and writes to the buttons created there.
            InitializeViewModel();
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ToolStripCancelation()
        {
            InitializeComponent();
            // Same order as the other constructor: the buttons must exist before the view model's
            // state is copied onto them.
            InitializeViewModel();
        }

        /// <summary>
        /// Das steuernde Control!!
        /// </summary>
        public ISettingCancelation Control
        {
            // Reads and writes go straight to the view model, which detaches from the old control
            // and attaches to the new one.
            get { return _vm.Control; }
            set { _vm.Control = value; }
        }

        private void _toolStripButtonShowCanceled_Click(object sender, EventArgs e)
        {
            _vm.SwitchShowCancelation();
        }

        private void _toolStripButtonStrikeoutCancelation_Click(object sender, EventArgs e)
        {
            _vm.SwitchStrikeoutCancelation();
        }

        private void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The case labels must match the names the view model raises. Any other name, such as
            // Control, is ignored.
            switch (e.PropertyName)
            {
                case "ShowCancelation":
                    {
                        _toolStripButtonShowCanceled.Checked = _vm.ShowCancelation;
                        break;
                    }
                case "StrikeoutCancelation":
                    {
                        _toolStripButtonStrikeoutCancelation.Checked = _vm.StrikeoutCancelation;
                        break;
                    }
            }
        }
        #region *** Initialisierung

        private void InitializeViewModel()
        {
            _vm.PropertyChanged += new PropertyChangedEventHandler(_vm_PropertyChanged);
            _toolStripButtonShowCanceled.Checked = _vm.ShowCancelation;
            _toolStripButtonStrikeoutCancelation.Checked = _vm.StrikeoutCancelation;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolStripCancelation));
            this._toolStripButtonShowCanceled = new System.Windows.Forms.ToolStripButton();
            this._toolStripButtonStrikeoutCancelation = new System.Windows.Forms.ToolStripButton();
            this.SuspendLayout();

            this._toolStripButtonShowCanceled.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._toolStripButtonShowCanceled.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this._toolStripButtonShowCanceled.Image = ((System.Drawing.Image)(resources.GetObject("_toolStripButtonShowCanceled.Image")));
            this._toolStripButtonShowCanceled.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._toolStripButtonShowCanceled.Name = "_toolStripButtonShowCanceled";
            this._toolStripButtonShowCanceled.Size = new System.Drawing.Size(89, 22);
            this._toolStripButtonShowCanceled.Text = "Storno anzeigen";
            this._toolStripButtonShowCanceled.Click += new System.EventHandler(this._toolStripButtonShowCanceled_Click);

            this._toolStripButtonStrikeoutCancelation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._toolStripButtonStrikeoutCancelation.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Strikeout);
            this._toolStripButtonStrikeoutCancelation.Image = ((System.Drawing.Image)(resources.GetObject("_toolStripButtonStrikeoutCancelation.Image")));
            this._toolStripButtonStrikeoutCancelation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._toolStripButtonStrikeoutCancelation.Name = "_toolStripButtonStrikeoutCancelation";
            this._toolStripButtonStrikeoutCancelation.Size = new System.Drawing.Size(43, 22);
            this._toolStripButtonStrikeoutCancelation.Text = "Storno";
            this._toolStripButtonStrikeoutCancelation.Click += new System.EventHandler(this._toolStripButtonStrikeoutCancelation_Click);
            //
            // ToolStripCancelation
            //
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this._toolStripButtonShowCanceled, this._toolStripButtonStrikeoutCancelation });
            this.ResumeLayout(false);
        }

        #endregion
    }
}
