/*
 * Hosts five tool strips docked left in a top-docked container, all built by InitializeComponent;
 * the content panel's Load handler does nothing.
 */
using System;
using System.Windows.Forms;

namespace BellaZo.Base.ReportProtocol
{
    public partial class FormTmp : Form
    {
        public FormTmp()
        { InitializeComponent(); }

        private void toolStripContainer1_ContentPanel_Load(object sender, EventArgs e)
        {

        }
    }
}
