using System.Windows.Forms.Integration;

namespace BellaZo.Connectors.ManageContactConnection
{
    partial class FormSelectContact
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            _elementHost = new ElementHost();
            _wpfControlContactList = new BellaZo.Connectors.Lib.WpfControlContactList();
            _panelContent.SuspendLayout();
            SuspendLayout();
            _panelButtons.Location = new System.Drawing.Point(0, 313);
            _panelContent.Controls.Add(_elementHost);
            _panelContent.Padding = new System.Windows.Forms.Padding(4, 12, 4, 4);
            _panelContent.Size = new System.Drawing.Size(434, 313);
            _elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            _elementHost.Location = new System.Drawing.Point(4, 12);
            _elementHost.Name = "_elementHost";
            _elementHost.Size = new System.Drawing.Size(426, 297);
            _elementHost.TabIndex = 0;
            _elementHost.Text = "_elementHost";
            _elementHost.Child = _wpfControlContactList;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CanAcceptDialog = true;
            ClientSize = new System.Drawing.Size(434, 375);
            MinimumSize = new System.Drawing.Size(440, 400);
            Name = "FormSelectContact";
            Text = "Kontakt zuordnen";
            _panelContent.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private ElementHost _elementHost;
        private BellaZo.Connectors.Lib.WpfControlContactList _wpfControlContactList;
    }
}
