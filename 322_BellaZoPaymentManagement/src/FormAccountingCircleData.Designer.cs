using System;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Base.Controls;

namespace BellaZo.Payment.Management {
    partial class FormAccountingCircleData {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Verwendete Ressourcen bereinigen
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// </summary>
        private void InitializeComponent() {
            _controlAccountingCircle = new ControlAccountingCircle();
            _checkBoxMinimizeCircles = new CheckBox();
            _panelContent.SuspendLayout();
            SuspendLayout();
            // 
            // _panelButtons
            // 
            _panelButtons.Location = new System.Drawing.Point(0, 250);
            _panelButtons.Size = new System.Drawing.Size(438, 40);
            // 
            // _panelContent
            // 
            _panelContent.Controls.Add(_checkBoxMinimizeCircles);
            _panelContent.Controls.Add(_controlAccountingCircle);
            _panelContent.Size = new System.Drawing.Size(438, 250);
            // 
            // _controlAccountingCircle
            // 
            _controlAccountingCircle.Dock = DockStyle.Fill;
            _controlAccountingCircle.DocumentNumber = "";
            _controlAccountingCircle.DocumentType = null;
            _controlAccountingCircle.Location = new System.Drawing.Point(8, 16);
            _controlAccountingCircle.Memo = "";
            _controlAccountingCircle.MinimumSize = new System.Drawing.Size(400, 179);
            _controlAccountingCircle.Name = "_controlAccountingCircle";
            _controlAccountingCircle.ReadOnlyAccountingUnit = true;
            _controlAccountingCircle.ShowMemo = false;
            _controlAccountingCircle.Size = new System.Drawing.Size(422, 226);
            _controlAccountingCircle.TabIndex = 0;
            _controlAccountingCircle.TextTemplates = new string[0];
            _controlAccountingCircle.Changed += new EventHandler(controlAccountingCircle_Changed);
            // 
            // _checkBoxMinimizeCircles
            // 
            _checkBoxMinimizeCircles.AutoSize = true;
            _checkBoxMinimizeCircles.Location = new System.Drawing.Point(126, 213);
            _checkBoxMinimizeCircles.Name = "_checkBoxMinimizeCircles";
            _checkBoxMinimizeCircles.Size = new System.Drawing.Size(165, 17);
            _checkBoxMinimizeCircles.TabIndex = 1;
            _checkBoxMinimizeCircles.Text = "Buchungen zusammenfassen";
            _checkBoxMinimizeCircles.UseVisualStyleBackColor = true;
            // 
            // FormAccountingCircleData
            // 
            CanAcceptDialog = true;
            ClientSize = new System.Drawing.Size(438, 312);
            MinimumSize = new System.Drawing.Size(444, 340);
            Name = "FormAccountingCircleData";
            Text = "Zahlungsverkehr";
            _panelContent.ResumeLayout(false);
            _panelContent.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
