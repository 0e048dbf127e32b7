/*
 * A WinForms control that uses three radio buttons to choose a ContainerClass value: All, Main or
 * Subordinate. A user switch raises Changed once, because only the newly checked button passes the
 * handler's test. Set selects a value in code without raising Changed and also enables or disables
 * the buttons, disabling them by default.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// Control für die Zuordnung einer Änderung zu einer Container-Klasse.
    /// </summary>
    public class ControlContainerClass : ControlStandard
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.RadioButton _radioButtonSubordinate;
        private System.Windows.Forms.RadioButton _radioButtonMain;
        private System.Windows.Forms.RadioButton _radioButtonAll;
        private System.Windows.Forms.Label _labelContainerClass;
        /// <summary>
        /// Closed by Set so that checking a button in code does not report a change.
        /// </summary>
        private bool _triggerChangedEvent = true;

        /// <summary>
        /// Initialisiert eine neue Instant der ControlContainerClass-Klasse.
        /// </summary>
        public ControlContainerClass()
        {
            this.InitializeComponent();

            // One switch fires CheckedChanged on both the old and the new button, so all three
            // share one filtering handler.
            this._radioButtonAll.CheckedChanged += this.RadioButton_CheckedChanged;
            this._radioButtonMain.CheckedChanged += this.RadioButton_CheckedChanged;
            this._radioButtonSubordinate.CheckedChanged += this.RadioButton_CheckedChanged;
        }

        /// <summary>
        /// Liefert den ContainerClass-Wert des selektierten RadioButton-Controls.
        /// </summary>
        public ContainerClass Selected
        {
            get
            {
                // All is the fallback when no button is checked; the designer checks All from the
                // start.
                if (this._radioButtonAll.Checked)
                    return ContainerClass.All;
                else if (this._radioButtonMain.Checked)
                    return ContainerClass.Main;
                else if (this._radioButtonSubordinate.Checked)
                    return ContainerClass.Subordinate;

                return ContainerClass.All;
            }
        }

        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The button that was unchecked is ignored, so one switch gives exactly one OnChanged
            // call.
            if (this._triggerChangedEvent && sender is RadioButton && ((RadioButton)sender).Checked)
                this.OnChanged();
        }

        /// <summary>
        /// Setzt den Zustand der RadioButtons.
        /// </summary>
        /// <param name="containerClass">Der neue Zustand.</param>
        /// <param name="areRadioButtonsEnabled">Regelt den Aktivierungszustand der RadioButtons.</param>
        public void Set(ContainerClass containerClass, bool areRadioButtonsEnabled = false)
        {
            try
            {
                // The try/finally reopens the gate even if setting a button throws.
                this._triggerChangedEvent = false;
                // A value other than these three leaves the current check unchanged.
                if (containerClass == ContainerClass.All)
                    this._radioButtonAll.Checked = true;
                if (containerClass == ContainerClass.Main)
                    this._radioButtonMain.Checked = true;
                if (containerClass == ContainerClass.Subordinate)
                    this._radioButtonSubordinate.Checked = true;

                // With the default false, a plain Set(x) leaves the choice locked against user
                // edits.
                this.SetRadioButtonsEnabled(areRadioButtonsEnabled);
            }
            finally
            {
                this._triggerChangedEvent = true;
            }
        }
        private void SetRadioButtonsEnabled(bool state)
        {
            this._radioButtonAll.Enabled = state;
            this._radioButtonMain.Enabled = state;
            this._radioButtonSubordinate.Enabled = state;
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // This releases the designer container's components before the base class disposes the
            // control.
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
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._radioButtonSubordinate = new System.Windows.Forms.RadioButton();
            this._radioButtonMain = new System.Windows.Forms.RadioButton();
            this._radioButtonAll = new System.Windows.Forms.RadioButton();
            this._labelContainerClass = new System.Windows.Forms.Label();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 4;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this._radioButtonSubordinate, 3, 0);
            this._tableLayoutPanel.Controls.Add(this._radioButtonMain, 2, 0);
            this._tableLayoutPanel.Controls.Add(this._radioButtonAll, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelContainerClass, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 1;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(463, 24);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _radioButtonSubordinate
            // 
            this._radioButtonSubordinate.AutoSize = true;
            this._radioButtonSubordinate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._radioButtonSubordinate.Location = new System.Drawing.Point(312, 0);
            this._radioButtonSubordinate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._radioButtonSubordinate.Name = "_radioButtonSubordinate";
            this._radioButtonSubordinate.Size = new System.Drawing.Size(151, 20);
            this._radioButtonSubordinate.TabIndex = 3;
            this._radioButtonSubordinate.Text = "untergeordnete Container";
            this._radioButtonSubordinate.UseVisualStyleBackColor = true;
            // 
            // _radioButtonMain
            // 
            this._radioButtonMain.AutoSize = true;
            this._radioButtonMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._radioButtonMain.Location = new System.Drawing.Point(208, 0);
            this._radioButtonMain.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._radioButtonMain.Name = "_radioButtonMain";
            this._radioButtonMain.Size = new System.Drawing.Size(104, 20);
            this._radioButtonMain.TabIndex = 2;
            this._radioButtonMain.Text = "Hauptcontainer";
            this._radioButtonMain.UseVisualStyleBackColor = true;
            // 
            // _radioButtonAll
            // 
            this._radioButtonAll.AutoSize = true;
            this._radioButtonAll.Checked = true;
            this._radioButtonAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this._radioButtonAll.Location = new System.Drawing.Point(104, 0);
            this._radioButtonAll.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._radioButtonAll.Name = "_radioButtonAll";
            this._radioButtonAll.Size = new System.Drawing.Size(104, 20);
            this._radioButtonAll.TabIndex = 1;
            this._radioButtonAll.TabStop = true;
            this._radioButtonAll.Text = "alle Container";
            this._radioButtonAll.UseVisualStyleBackColor = true;
            // 
            // _labelContainerClass
            // 
            this._labelContainerClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelContainerClass.Location = new System.Drawing.Point(0, 0);
            this._labelContainerClass.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelContainerClass.Name = "_labelContainerClass";
            this._labelContainerClass.Size = new System.Drawing.Size(104, 20);
            this._labelContainerClass.TabIndex = 0;
            this._labelContainerClass.Text = "Zuordnung:";
            this._labelContainerClass.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ControlContainerClass
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ControlContainerClass";
            this.Size = new System.Drawing.Size(463, 24);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion


    }
}
