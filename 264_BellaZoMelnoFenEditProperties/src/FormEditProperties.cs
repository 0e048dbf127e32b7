/*
 * Dialog that hosts one container of extension contexts filling its content panel. AddRange hands
 * contexts to the container and SaveExtensions asks it to save. The container's Changed event
 * re-checks Savable to enable or block acceptance, and its Demand event routes the requested
 * object to Select, which shows that object in the container and its text as the status.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.EditProperties
{
    public class FormEditProperties : FormDialog
    {
        private System.ComponentModel.IContainer components;
        private ControlExtensionContextContainer _controlExtensionContextContainer;

        public FormEditProperties()
        {
            this.InitializeComponent();

            // Wired after InitializeComponent, because the container field is still null until
            // that call creates it.
            this._controlExtensionContextContainer.Demand += (sender, e) => this.Select(e.Argument);
        }

        protected override void UpdateCanAccept()
        {
            if (!this._controlExtensionContextContainer.Savable)
                base.CanNotAccept(string.Empty);
            else
                base.CanAccept(string.Empty);
        }

        private void _controlExtensionContextContainer_Changed(object sender, EventArgs e) => this.UpdateCanAccept();

        /// <summary>
        /// ToList enumerates the sequence once before handing it to the container.
        /// </summary>
        public void AddRange(IEnumerable<IExtensionContext> extensions) => this._controlExtensionContextContainer.Add(extensions.ToList());

        public void SaveExtensions() => this._controlExtensionContextContainer.Save();

        public void Select(object obj)
        {
            this._controlExtensionContextContainer.Set(obj);
            // A null obj makes this ToString call throw.
            base.Status = obj.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._controlExtensionContextContainer = new ControlExtensionContextContainer();
            this._panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 414);
            this._panelButtons.Size = new System.Drawing.Size(650, 40);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._controlExtensionContextContainer);
            this._panelContent.Size = new System.Drawing.Size(650, 414);
            // 
            // _controlExtensionContextContainer
            // 
            this._controlExtensionContextContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlExtensionContextContainer.Location = new System.Drawing.Point(8, 8);
            this._controlExtensionContextContainer.Name = "_controlExtensionContextContainer";
            this._controlExtensionContextContainer.Size = new System.Drawing.Size(634, 398);
            this._controlExtensionContextContainer.TabIndex = 0;
            this._controlExtensionContextContainer.Changed += new System.EventHandler(this._controlExtensionContextContainer_Changed);
            // 
            // FormEditProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(650, 476);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "FormEditProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Einstellungen";
            this._panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
