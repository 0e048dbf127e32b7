/*
 * Builds a tool strip whose three text buttons show sample positive, zero and negative amounts in
 * the colours held by a ViewModelToolStripValueColors, and lets the user pick a new colour for
 * each. A click opens the shared ColorDialog preset to that button's current fore colour and
 * writes the result to the matching view-model property. The view model's PropertyChanged then
 * recolours only the affected button. The ISettingValueColors target is passed straight to the
 * view model. InitializeViewModel overwrites the colours set in InitializeComponent, so it has to
 * run after the buttons exist.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public sealed class ToolStripValueColors : ToolStrip
    {
        private IContainer components;
        private ToolStripButton _toolStripButtonColorPositive;
        private ToolStripButton _toolStripButtonColorZero;
        private ToolStripButton _toolStripButtonColorNegative;
        private ColorDialog _colorDialog;

        private readonly ViewModelToolStripValueColors _vm = new ViewModelToolStripValueColors();

        public ToolStripValueColors()
        {
            InitializeComponent();

            Items.AddRange(new ToolStripItem[] { _toolStripButtonColorPositive, _toolStripButtonColorZero, _toolStripButtonColorNegative });

            InitializeViewModel();
        }

        public ISettingValueColors Control
        {
            get => _vm.Control;
            set => _vm.Control = value;
        }

        /// <summary>
        /// Returns the input colour unchanged when the dialog is cancelled or the same colour is
        /// picked; for example, starting from Silver and pressing OK on Silver yields Silver, and
        /// the caller still assigns that to the view model.
        /// </summary>
        private Color AskForNewColor(Color color)
        {
            _colorDialog.Color = color;

            // Passes the form that holds this strip as the dialog's owner.
            if (_colorDialog.ShowDialog(FindForm()) == DialogResult.OK && _colorDialog.Color != color)
                return _colorDialog.Color;

            return color;
        }

        private void InitializeViewModel()
        {
            _vm.PropertyChanged += _vm_PropertyChanged;

            _toolStripButtonColorPositive.ForeColor = _vm.Positive;
            _toolStripButtonColorZero.ForeColor = _vm.Zero;
            _toolStripButtonColorNegative.ForeColor = _vm.Negative;
        }

        private void _toolStripButtonColorNegative_Click(object sender, EventArgs e) => _vm.Negative = AskForNewColor(_toolStripButtonColorNegative.ForeColor);

        private void _toolStripButtonColorPositive_Click(object sender, EventArgs e) => _vm.Positive = AskForNewColor(_toolStripButtonColorPositive.ForeColor);

        private void _toolStripButtonColorZero_Click(object sender, EventArgs e) => _vm.Zero = AskForNewColor(_toolStripButtonColorZero.ForeColor);

        private void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched as literal strings, so renaming a view-model property
            // would silently stop updates to its button.
            switch (e.PropertyName)
            {
                case "Positive":
                    _toolStripButtonColorPositive.ForeColor = _vm.Positive;
                    break;

                case "Zero":
                    _toolStripButtonColorZero.ForeColor = _vm.Zero;
                    break;

                case "Negative":
                    _toolStripButtonColorNegative.ForeColor = _vm.Negative;
                    break;

                default:
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ToolStripValueColors));
            _toolStripButtonColorPositive = new ToolStripButton();
            _toolStripButtonColorZero = new ToolStripButton();
            _toolStripButtonColorNegative = new ToolStripButton();
            _colorDialog = new ColorDialog();
            SuspendLayout();

            _toolStripButtonColorPositive.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonColorPositive.Image = (Image)resources.GetObject("_toolStripButtonColorPositive.Image");
            _toolStripButtonColorPositive.ImageTransparentColor = Color.Magenta;
            _toolStripButtonColorPositive.Name = "_toolStripButtonColorPositive";
            _toolStripButtonColorPositive.Size = new Size(53, 22);
            _toolStripButtonColorPositive.Text = "+123,45";
            _toolStripButtonColorPositive.ToolTipText = "Farbe für positive Werte";
            _toolStripButtonColorPositive.Click += _toolStripButtonColorPositive_Click;

            _toolStripButtonColorZero.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonColorZero.ForeColor = Color.Silver;
            _toolStripButtonColorZero.Image = (Image)resources.GetObject("_toolStripButtonColorZero.Image");
            _toolStripButtonColorZero.ImageTransparentColor = Color.Magenta;
            _toolStripButtonColorZero.Name = "_toolStripButtonColorZero";
            _toolStripButtonColorZero.Size = new Size(33, 22);
            _toolStripButtonColorZero.Text = "0,00";
            _toolStripButtonColorZero.ToolTipText = "Farbe für 0 Werte";
            _toolStripButtonColorZero.Click += _toolStripButtonColorZero_Click;

            _toolStripButtonColorNegative.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStripButtonColorNegative.ForeColor = SystemColors.ControlText;
            _toolStripButtonColorNegative.Image = (Image)resources.GetObject("_toolStripButtonColorNegative.Image");
            _toolStripButtonColorNegative.ImageTransparentColor = Color.Magenta;
            _toolStripButtonColorNegative.Name = "_toolStripButtonColorNegative";
            _toolStripButtonColorNegative.Size = new Size(49, 22);
            _toolStripButtonColorNegative.Text = "-123,45";
            _toolStripButtonColorNegative.ToolTipText = "Farbe für negative Werte";
            _toolStripButtonColorNegative.Click += _toolStripButtonColorNegative_Click;

            ResumeLayout(false);
        }
    }
}
