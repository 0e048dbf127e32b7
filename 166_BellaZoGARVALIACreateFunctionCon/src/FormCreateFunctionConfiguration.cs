/*
 * Dialog for creating a function configuration, built around one embedded editing control. Account
 * settings and working functions are passed into that control, and the edited configuration and
 * its data are read back from it. Each time the control raises Changed, the dialog reruns its
 * acceptance check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using BellaZo.GARVALIA.CreateFunctionConfiguration.Properties;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.CreateFunctionConfiguration
{
    public class FormCreateFunctionConfiguration : FormDialog
    {
        private System.ComponentModel.IContainer components;
        private ControlFunctionConfiguration _controlFunctionConfiguration;

        public FormCreateFunctionConfiguration()
        {
            InitializeComponent();
        }

        public IAccountConfiguration AccountConfiguration
        {
            // Write-only; the value is forwarded to the embedded control without being stored
            // here.
            set { _controlFunctionConfiguration.AccountConfiguration = value; }
        }

        public IFunctionConfiguration ValueFunctionConfiguration
        {
            get { return _controlFunctionConfiguration.FunctionConfiguration; }
        }

        public FunctionConfigurationData ValueFunctionConfigurationData
        {
            get { return _controlFunctionConfiguration.ValueFunctionConfigurationData; }
        }

        protected override void UpdateCanAccept()
        {
            // The checks run in order, so a missing name is reported ahead of a missing working
            // function, and the dialog accepts only when both are assigned.
            if (!_controlFunctionConfiguration.IsWorkingNameAssigned)
            {
                CanNotAccept(Resources.StatusMissingName);
                return;
            }
            if (!_controlFunctionConfiguration.IsWorkingFunctionAssigned)
            {
                CanNotAccept(Resources.StatusMissingWorkingFunction);
                return;
            }
            CanAccept(Resources.StatusREady);
        }

        /// <summary>
        /// This handler is hooked to the control's Changed event, so every edit updates the
        /// acceptance status.
        /// </summary>
        private void controlFunctionConfiguration_Changed(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        public void Add(IEnumerable<IPluginWorkingFunction> workingFunctions)
        {
            _controlFunctionConfiguration.Add(workingFunctions);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._controlFunctionConfiguration = new ControlFunctionConfiguration();
            _panelContent.SuspendLayout();
            SuspendLayout();
            // 
            // _panelButtons
            // 
            _panelButtons.Location = new System.Drawing.Point(0, 213);
            _panelButtons.Size = new System.Drawing.Size(507, 40);
            // 
            // _panelContent
            // 
            _panelContent.Controls.Add(_controlFunctionConfiguration);
            _panelContent.Size = new System.Drawing.Size(507, 213);
            // 
            // _controlFunctionConfiguration
            // 
            ((ControlStandard)_controlFunctionConfiguration).ContextMain = null;
            ((ControlStandard)_controlFunctionConfiguration).DefaultContextMenuStrip = null;
            _controlFunctionConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlFunctionConfiguration.FunctionConfiguration = null;
            _controlFunctionConfiguration.Location = new Point(8, 8);
            _controlFunctionConfiguration.Name = "_controlFunctionConfiguration";
            _controlFunctionConfiguration.Size = new Size(491, 197);
            _controlFunctionConfiguration.TabIndex = 0;
            ((ControlStandard)_controlFunctionConfiguration).Changed += new EventHandler(controlFunctionConfiguration_Changed);
            // 
            // FormCreateFunctionConfiguration
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(507, 275);
            Name = "FormCreateFunctionConfiguration";
            Text = "Funktionskonfiguration anlegen";
            _panelContent.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
