/*
 * Builds a tool strip with a single text drop-down button and hands that button to a
 * ToggleVisibleColumnsDropDownManager, which is created in the strip's component container so it
 * is disposed with it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
    public class ToolStripColumnVisibility : ToolStrip
    {
        private IContainer components;
        private ToolStripDropDownButton _dropDownButton;
        private ToggleVisibleColumnsDropDownManager _manager;

        public ToolStripColumnVisibility() => InitializeComponent();

        /// <summary>
        /// Forwards to the manager created in InitializeComponent, and starts out null.
        /// </summary>
        public ISettingColumns ControlColumnVisibility
        {
            get => _manager.ControlToggle;
            set => _manager.ControlToggle = value;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ToolStripColumnVisibility));
            _dropDownButton = new ToolStripDropDownButton();
            _manager = new ToggleVisibleColumnsDropDownManager(components);
            SuspendLayout();

            _dropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _dropDownButton.DoubleClickEnabled = true;
            _dropDownButton.Image = (Image)resources.GetObject("_dropDownButton.Image");
            _dropDownButton.ImageTransparentColor = Color.Magenta;
            _dropDownButton.Name = "_dropDownButton";
            _dropDownButton.Size = new Size(59, 22);
            _dropDownButton.Text = "Spalten";

            _manager.DropDownButton = _dropDownButton;
            _manager.ControlToggle = null;

            Items.AddRange(new ToolStripItem[] { _dropDownButton });
            ResumeLayout(false);
        }
    }
}
