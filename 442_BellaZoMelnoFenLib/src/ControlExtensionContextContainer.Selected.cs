using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlExtensionContextContainer
    {
        private bool _allowChangeModifiedExtension = true;
        private bool _selectingObserved;

        /// <summary>
        /// Whether the user may turn from a page that holds edits to another page.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowChangeModifiedExtension
        {
            get { return _allowChangeModifiedExtension; }
            set
            {
                _allowChangeModifiedExtension = value;
                if (!_selectingObserved)
                {
                    _selectingObserved = true;
                    _tabControl.Selecting += (sender, e) =>
                    {
                        if (!_allowChangeModifiedExtension && _tabControl.SelectedTab?.Tag is IExtensionContext shown && shown.Modified)
                        {
                            e.Cancel = true;
                        }
                    };
                }
            }
        }

        /// <summary>
        /// The page in front; setting it brings that page to the front if it is shown.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IExtensionContext Selected
        {
            get { return _tabControl.SelectedTab?.Tag as IExtensionContext; }
            set
            {
                var page = _tabControl.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == value);
                if (page != null)
                {
                    _tabControl.SelectedTab = page;
                }
            }
        }
    }
}
