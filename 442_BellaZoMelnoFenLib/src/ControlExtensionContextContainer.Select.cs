using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlExtensionContextContainer
    {
        /// <summary>
        /// Sets the object on the pages anew, even if it is the one shown; the change is announced
        /// once, when all pages have it.
        /// </summary>
        public void ForceSetSilent(object context)
        {
            BeginUpdate();
            try
            {
                Set(context);
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Brings the first page shown that handles the object to the front.
        /// </summary>
        public void Select(object obj)
        {
            var page = _tabControl.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag is IExtensionContext extension && obj != null && extension.Handle(obj));
            if (page != null)
            {
                _tabControl.SelectedTab = page;
            }
        }
    }
}
