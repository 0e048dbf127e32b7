using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.Payment.Management
{
    partial class FormDialogAgeStructure
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _controlAgeStructure = new ControlAgeStructure();

            _panelContent.SuspendLayout();
            SuspendLayout();
            
            _panelButtons.Location = new Point(0, 300);
            _panelButtons.Size = new Size(784, 40);

            _panelContent.Controls.Add(_controlAgeStructure);
            _panelContent.Size = new Size(784, 300);

            _controlAgeStructure.AutoScroll = true;
            _controlAgeStructure.ContextMain = null;
            _controlAgeStructure.DefaultContextMenuStrip = null;
            _controlAgeStructure.Dock = DockStyle.Fill;
            _controlAgeStructure.GroupingDates = null;
            _controlAgeStructure.Location = new Point(8, 16);
            _controlAgeStructure.Name = "_controlAgeStructure";
            _controlAgeStructure.Size = new Size(768, 276);
            _controlAgeStructure.TabIndex = 0;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(784, 422 - 60);
            FormBorderStyle = FormBorderStyle.Sizable;
            Name = "FormDialogAgeStructure";
            Text = "Altersstrukturanalyse";

            _panelContent.ResumeLayout(false);
            ResumeLayout(false);
        }

        private ControlAgeStructure _controlAgeStructure;
    }
}
