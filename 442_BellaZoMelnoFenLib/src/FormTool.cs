using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A small tool window beside the program's windows: its content stands in the panel
    /// _panelContent; it has no buttons and no entry in the task bar.
    /// </summary>
    public class FormTool : Form
    {
        protected Panel _panelContent;

        public FormTool()
        {
            _panelContent = new Panel { Name = "_panelContent", Dock = DockStyle.Fill, Padding = new Padding(8), TabIndex = 0 };
            SuspendLayout();
            Controls.Add(_panelContent);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
