/*
 * A two-option box that lets the user show either only the selected entries or all entries. Both
 * radio buttons share one handler, which raises OnChanged only for the button that became checked.
 * ShowAll reads and sets the choice through the buttons' checked state.
 */
namespace BellaZo.Base.Lib
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using MelnoFen.Lib;

    public class ControlVisibleSelection : ControlStandard
    {
        private IContainer components;
        protected GroupBox _groupBox;

        private RadioButton _radioButtonSelected;
        private RadioButton _radioButtonAll;

        public ControlVisibleSelection()
        {
            this.InitializeComponent();

            // Both buttons go through the same handler, so a switch in either direction is
            // reported the same way.
            this._radioButtonSelected.CheckedChanged += new EventHandler(this._radioButtonX_CheckedChanged);
            this._radioButtonAll.CheckedChanged += new EventHandler(this._radioButtonX_CheckedChanged);
        }

        public bool ShowAll
        {
            get
            {
                return this._radioButtonAll.Checked;
            }
            set
            {
                // Checking one radio button in the group box unchecks the other, so setting one
                // side is enough. Setting the current value again changes nothing and raises no
                // notification.
                if (value)
                {
                    this._radioButtonAll.Checked = true; ;
                }
                else
                {
                    this._radioButtonSelected.Checked = true;
                }
            }
        }

        public void SetCaptionShowAll(string caption)
        {
            // The caption must be neither null nor empty.
            Condition.ArgumentIs<string>(caption, c => !string.IsNullOrEmpty(c), "caption", "");

            this._radioButtonAll.Text = caption;
        }

        private void _radioButtonX_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for both the button losing the check and the one gaining it.
            // Filtering on Checked makes one switch produce exactly one change notification.
            if (((RadioButton)sender).Checked)
            {
                this.OnChanged();
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._groupBox = new GroupBox();
            this._radioButtonSelected = new System.Windows.Forms.RadioButton();
            this._radioButtonAll = new System.Windows.Forms.RadioButton();
            this._groupBox.SuspendLayout();
            this.SuspendLayout();

            this._groupBox.Controls.Add(this._radioButtonSelected);
            this._groupBox.Controls.Add(this._radioButtonAll);
            this._groupBox.Dock = DockStyle.Fill;
            this._groupBox.Location = new Point(0, 0);
            this._groupBox.Name = "_groupBox";
            this._groupBox.Size = new Size(198, 75);
            this._groupBox.TabIndex = 1;
            this._groupBox.TabStop = false;
            this._groupBox.Text = "Anzeige";

            this._radioButtonSelected.Checked = true;
            this._radioButtonSelected.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonSelected.Location = new System.Drawing.Point(6, 19);
            this._radioButtonSelected.Name = "_radioButtonSelected";
            this._radioButtonSelected.Size = new System.Drawing.Size(120, 20);
            this._radioButtonSelected.TabIndex = 101;
            this._radioButtonSelected.TabStop = true;
            this._radioButtonSelected.Text = "Nur Ausgewählte";

            this._radioButtonAll.AutoSize = true;
            this._radioButtonAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonAll.Location = new System.Drawing.Point(6, 45);
            this._radioButtonAll.Name = "_radioButtonAll";
            this._radioButtonAll.Size = new System.Drawing.Size(94, 18);
            this._radioButtonAll.TabIndex = 100;
            this._radioButtonAll.Text = "Alle anzeigen";

            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.ContextCategory = MelnoFen.Lib.ContextFunctionCategory.Restriction;
            this.Controls.Add(this._groupBox);
            this.Name = "ControlVisibleSelection";
            this.Size = new Size(198, 75);
            this._groupBox.ResumeLayout(false);
            this._groupBox.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region Delegates
        private delegate void DelegateRadioButtonCheckedChanged(object sender, EventArgs e);
        #endregion
    }
}
