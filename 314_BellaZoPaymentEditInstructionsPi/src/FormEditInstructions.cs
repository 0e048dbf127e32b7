/*
 * A dialog that shows ControlInstructions in its content panel and lets the user accept only while
 * a view model is set and reports CanAccept. It reads and writes the view model through the inner
 * control. It also subscribes to the model's PropertyChanged, so every property change re-checks
 * whether the dialog can be accepted.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.EditInstructionsPipe
{
    public class FormEditInstructions : FormDialog
    {
        private IContainer components = null;
        private ControlInstructions _controlInstructions;

        public FormEditInstructions() : base()
        {
            InitializeComponent();
        }

        public ViewModelInstructions ViewModel
        {
            get => _controlInstructions.ViewModel;
            set
            {
                // The getter reads from the inner control, so this handler is removed from the
                // previous model before the control is given the new one.
                if (ViewModel != null)
                {
                    ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                }

                _controlInstructions.ViewModel = value;

                if (ViewModel != null)
                {
                    ViewModel.PropertyChanged += ViewModel_PropertyChanged;
                }

                // Re-checked at once, because a new model, or null, may change acceptability
                // without raising any event.
                UpdateCanAccept();
            }
        }

        /// <summary>
        /// With no model, or when CanAccept is false, the dialog is blocked; otherwise accepting is
        /// allowed. Each case passes an empty string.
        /// </summary>
        protected override void UpdateCanAccept()
        {
            if(ViewModel == null)
            {
                CanNotAccept(string.Empty);
                return;
            }

            if(!ViewModel.CanAccept)
            {
                CanNotAccept(string.Empty);
                return;
            }

            CanAccept(string.Empty);
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCanAccept();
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
            this.components = new System.ComponentModel.Container();
            this._controlInstructions = new ControlInstructions();
            this._panelContent.SuspendLayout();
            this.SuspendLayout();

            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 299);
            this._panelButtons.Size = new System.Drawing.Size(944, 40);

            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._controlInstructions);
            this._panelContent.Size = new System.Drawing.Size(944, 299);
            // 
            // _controlInstructions
            // 
            this._controlInstructions.ContextMain = null;
            this._controlInstructions.DefaultContextMenuStrip = null;
            this._controlInstructions.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlInstructions.Location = new System.Drawing.Point(8, 16);
            this._controlInstructions.Name = "_controlInstructions";
            this._controlInstructions.Size = new System.Drawing.Size(928, 275);
            this._controlInstructions.TabIndex = 0;
            this._controlInstructions.ViewModel = null;
            // 
            // FormEditInstructions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(944, 361);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximumSize = new System.Drawing.Size(960, 800);
            this.MinimumSize = new System.Drawing.Size(914, 100);
            this.Name = "FormEditInstructions";
            this.Text = "Zahlungsanweisungen erstellen";
            this._panelContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
