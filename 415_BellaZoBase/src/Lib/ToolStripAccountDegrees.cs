/*
 * Tool strip with three buttons that toggle the main, internal and open-item account degrees
 * through a view model. A click flips the view model's flag. The view model's PropertyChanged sets
 * the button's Checked state, and the Control property is passed straight to the view model, which
 * keeps the flags in step with that settings object. Both constructors create the buttons before
 * wiring the view model.
 */
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class ToolStripAccountDegrees : ToolStrip
    {
        private IContainer components;
        private ToolStripButton _toolStripButtonMain;
        private ToolStripButton _toolStripButtonInternal;
        private ToolStripButton _toolStripButtonOpenItem;

        private readonly ViewModelToolStripAccountDegrees _vm = new ViewModelToolStripAccountDegrees();

        public ToolStripAccountDegrees(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            // InitializeViewModel must follow InitializeComponent, because it writes to the
            // buttons created there.
            InitializeViewModel();
        }

        public ToolStripAccountDegrees()
        {
            InitializeComponent();
            InitializeViewModel();
        }

        public ISettingAccountDegrees Control
        {
            get { return _vm.Control; }
            set { _vm.Control = value; }
        }

        /// <summary>
        /// The button does not toggle itself. Its Checked state changes only when the view model
        /// reports the new value.
        /// </summary>
        private void _toolStripButtonInternal_Click(object sender, System.EventArgs e)
        {
            _vm.SwitchShowDegreeInternal();
        }

        private void _toolStripButtonMain_Click(object sender, System.EventArgs e)
        {
            _vm.SwitchShowDegreeMain();
        }

        private void _toolStripButtonOpenItem_Click(object sender, System.EventArgs e)
        {
            _vm.SwitchShowDegreeOpenItem();
        }

        /// <summary>
        /// Only the three flag names update buttons; other notifications, such as Control, are
        /// ignored.
        /// </summary>
        private void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ShowDegreeMain":
                    _toolStripButtonMain.Checked = _vm.ShowDegreeMain;
                    break;

                case "ShowDegreeInternal":
                    _toolStripButtonInternal.Checked = _vm.ShowDegreeInternal;
                    break;

                case "ShowDegreeOpenItem":
                    _toolStripButtonOpenItem.Checked = _vm.ShowDegreeOpenItem;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The view model raises no event for values it held before this subscription, so the
        /// initial Checked states are copied by hand.
        /// </summary>
        private void InitializeViewModel()
        {
            _vm.PropertyChanged += _vm_PropertyChanged;
            _toolStripButtonMain.Checked = _vm.ShowDegreeMain;
            _toolStripButtonInternal.Checked = _vm.ShowDegreeInternal;
            _toolStripButtonOpenItem.Checked = _vm.ShowDegreeOpenItem;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The buttons load images, but DisplayStyle Text shows only their captions. The open-item
        /// button gets no explicit DisplayStyle.
        /// </summary>
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources =
                new global::System.ComponentModel.ComponentResourceManager(
                    typeof(ToolStripAccountDegrees));
            _toolStripButtonMain = new ToolStripButton();
            _toolStripButtonInternal = new ToolStripButton();
            _toolStripButtonOpenItem = new ToolStripButton();
            this.SuspendLayout();
            // _toolStripButtonMain
            _toolStripButtonMain.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonMain.Image = (System.Drawing.Image)resources.GetObject("_toolStripButtonMain.Image");
            _toolStripButtonMain.ImageTransparentColor = System.Drawing.Color.Magenta;
            _toolStripButtonMain.Name = "_toolStripButtonMain";
            _toolStripButtonMain.Size = new System.Drawing.Size(81, 19);
            _toolStripButtonMain.Text = "Hauptkonten";
            _toolStripButtonMain.Click += new System.EventHandler(this._toolStripButtonMain_Click);
            // _toolStripButtonInternal
            _toolStripButtonInternal.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonInternal.Image = (System.Drawing.Image)resources.GetObject("_toolStripButtonInternal.Image");
            _toolStripButtonInternal.ImageTransparentColor = System.Drawing.Color.Magenta;
            _toolStripButtonInternal.Name = "_toolStripButtonInternal";
            _toolStripButtonInternal.Size = new System.Drawing.Size(83, 19);
            _toolStripButtonInternal.Text = "Nebenkonten";
            _toolStripButtonInternal.Click += new System.EventHandler(this._toolStripButtonInternal_Click);
            // _toolStripButtonOpenItem
            _toolStripButtonOpenItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonOpenItem.Image = (System.Drawing.Image)resources.GetObject("_toolStripButtonOpenItem.Image");
            _toolStripButtonOpenItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            _toolStripButtonOpenItem.Name = "_toolStripButtonOpenItem";
            _toolStripButtonOpenItem.Size = new System.Drawing.Size(23, 20);
            _toolStripButtonOpenItem.Text = "Postenkonten";
            _toolStripButtonOpenItem.Click += new System.EventHandler(this._toolStripButtonOpenItem_Click);
            // ToolStripAccountDegrees
            this.Items.AddRange(new ToolStripItem[] {
            this._toolStripButtonMain,
            this._toolStripButtonInternal,
            this._toolStripButtonOpenItem});
            this.ResumeLayout(false);

        }
    }
}
