/*
 * Opens a tool strip item's drop-down when the mouse moves over it. Assigning the item moves the
 * MouseEnter subscription from the previous item to the new one, and the handler shows the
 * drop-down.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Opens the drop-down of a tool strip item as soon as the mouse is over it, without a click.
    /// </summary>
    public class ComponentDropDownOpener : Component
    {
        private ToolStripDropDownItem _toolStripDropDownItem;

        public ComponentDropDownOpener()
        {
        }

        public ComponentDropDownOpener(IContainer container)
        {
            container?.Add(this);
        }

        [DefaultValue(null)]
        public ToolStripDropDownItem ToolStripDropDownItem
        {
            get { return _toolStripDropDownItem; }
            set
            {
                // Unhooking the old item stops it from opening menus after it is replaced;
                // assigning null just clears the link.
                if (_toolStripDropDownItem != null)
                {
                    _toolStripDropDownItem.MouseEnter -= ToolStripDropDownItem_MouseEnter;
                }
                _toolStripDropDownItem = value;
                if (_toolStripDropDownItem != null)
                {
                    _toolStripDropDownItem.MouseEnter += ToolStripDropDownItem_MouseEnter;
                }
            }
        }

        private void ToolStripDropDownItem_MouseEnter(object sender, EventArgs e)
        {
            // Disabled items stay closed, and a drop-down that is already open isn't shown again.
            if (_toolStripDropDownItem.Enabled && !_toolStripDropDownItem.DropDown.Visible)
            {
                _toolStripDropDownItem.ShowDropDown();
            }
        }
    }
}
