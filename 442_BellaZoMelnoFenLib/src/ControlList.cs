using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A list of the application: a ListView in details view filling the control, the one a drag
    /// and drop over the control hits.
    /// </summary>
    public class ControlList : ControlStandard
    {
        public ControlList()
        {
            ListView = new ListView { Name = "_listView", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
            Controls.Add(ListView);
        }

        protected ListView ListView { get; }
    }
}
