/*
 * Builds a tool strip of three text buttons that act as one choice of how empty and zero values
 * are shown, backed by a ViewModelToolStripNullValues. Button clicks and the public Set method all
 * write the view model's NullValueVisibility. The view model's PropertyChanged then sets the
 * checked state so that at most one matching button is checked, and it raises
 * NullValueVisiblityChanged. The ISettingNullValues target is handed straight to the view model.
 * InitializeComponent has to run before InitializeViewModel, because InitializeViewModel reads the
 * buttons.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.ReportsLib.Properties;

namespace BellaZo.Base.Lib
{
    public class ToolStripNullValueVisibility : ToolStrip
    {
        public event EventHandler NullValueVisiblityChanged;

        private IContainer components;
        private ToolStripButton _toolStripButtonVisibilityAll;
        private ToolStripButton _toolStripButtonVisibilityHideEmpty;
        private ToolStripButton _toolStripButtonVisibilityHideZero;

        private readonly ViewModelToolStripNullValues _vm = new ViewModelToolStripNullValues();

        public ToolStripNullValueVisibility()
        {
            InitializeComponent();

            InitializeViewModel();
        }

        public ISettingNullValues Control
        {
            get => _vm.Control;
            set => _vm.Control = value;
        }

        /// <summary>
        /// Goes through the view model just as a click does, so the buttons and the event follow
        /// whatever change the view model reports.
        /// </summary>
        public void Set(NullValueVisibility value) => _vm.NullValueVisibility = value;

        private void OnNullValueVisibilityChanged()
        {
            if (NullValueVisiblityChanged.IsNotNull())
                NullValueVisiblityChanged(this, EventArgs.Empty);
        }

        private void _toolStripButtonVisibilityAll_Click(object sender, EventArgs e) => _vm.NullValueVisibility = NullValueVisibility.All;

        private void _toolStripButtonVisibilityHideEmpty_Click(object sender, EventArgs e) => _vm.NullValueVisibility = NullValueVisibility.HideEmpty;

        private void _toolStripButtonVisibilityHideZero_Click(object sender, EventArgs e) => _vm.NullValueVisibility = NullValueVisibility.HideZero;

        private void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property notifications from the view model are ignored here.
            if (e.PropertyName == "NullValueVisibility")
            {
                _toolStripButtonVisibilityAll.Checked = _vm.NullValueVisibility == NullValueVisibility.All;
                _toolStripButtonVisibilityHideEmpty.Checked = _vm.NullValueVisibility == NullValueVisibility.HideEmpty;
                _toolStripButtonVisibilityHideZero.Checked = _vm.NullValueVisibility == NullValueVisibility.HideZero;

                OnNullValueVisibilityChanged();
            }
        }

        private void InitializeViewModel()
        {
            // Subscribes first and then syncs the buttons once from the view model's starting
            // value, because no change notification comes for that initial state; the event is not
            // raised for it.
            _vm.PropertyChanged += _vm_PropertyChanged;

            _toolStripButtonVisibilityAll.Checked = _vm.NullValueVisibility == NullValueVisibility.All;
            _toolStripButtonVisibilityHideEmpty.Checked = _vm.NullValueVisibility == NullValueVisibility.HideEmpty;
            _toolStripButtonVisibilityHideZero.Checked = _vm.NullValueVisibility == NullValueVisibility.HideZero;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ToolStripNullValueVisibility));
            _toolStripButtonVisibilityAll = new ToolStripButton();
            _toolStripButtonVisibilityHideEmpty = new ToolStripButton();
            _toolStripButtonVisibilityHideZero = new ToolStripButton();
            SuspendLayout();

            _toolStripButtonVisibilityAll.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonVisibilityAll.Image = (Image)resources.GetObject("_toolStripButtonVisibilityAll.Image");
            _toolStripButtonVisibilityAll.ImageTransparentColor = Color.Magenta;
            _toolStripButtonVisibilityAll.Name = "_toolStripButtonVisibilityAll";
            _toolStripButtonVisibilityAll.Size = new Size(61, 17);
            _toolStripButtonVisibilityAll.Text = "Alle Werte";
            _toolStripButtonVisibilityAll.Click += _toolStripButtonVisibilityAll_Click;

            _toolStripButtonVisibilityHideEmpty.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonVisibilityHideEmpty.Image = (Image)resources.GetObject("_toolStripButtonVisibilityHideEmpty.Image");
            _toolStripButtonVisibilityHideEmpty.ImageTransparentColor = Color.Magenta;
            _toolStripButtonVisibilityHideEmpty.Name = "_toolStripButtonVisibilityHideEmpty";
            _toolStripButtonVisibilityHideEmpty.Size = new Size(23, 20);
            _toolStripButtonVisibilityHideEmpty.Text = "Leere ausblenden";
            _toolStripButtonVisibilityHideEmpty.Click += _toolStripButtonVisibilityHideEmpty_Click;

            _toolStripButtonVisibilityHideZero.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonVisibilityHideZero.Image = (Image)resources.GetObject("_toolStripButtonVisibilityHideZero.Image");
            _toolStripButtonVisibilityHideZero.ImageTransparentColor = Color.Magenta;
            _toolStripButtonVisibilityHideZero.Name = "_toolStripButtonVisibilityHideZero";
            _toolStripButtonVisibilityHideZero.Size = new Size(23, 23);
            _toolStripButtonVisibilityHideZero.Text = "0-Werte ausblenden";
            _toolStripButtonVisibilityHideZero.Click += _toolStripButtonVisibilityHideZero_Click;

            Items.AddRange(new ToolStripItem[] { _toolStripButtonVisibilityAll, _toolStripButtonVisibilityHideEmpty, _toolStripButtonVisibilityHideZero });
            ResumeLayout(false);
        }
    }
}
