/*
 * Builds a tool strip with two image-only buttons that forward clicks to an
 * ISettingExpandAndCollapseAll target: one calls ExpandAll and the other CollapseAll. The target
 * is a plain settable property, and each click handler checks it with IsNotNull, so clicks on a
 * strip without a target do nothing. InitializeComponent creates the buttons and wires their
 * handlers, but the constructor adds them to Items.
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
    public sealed class ToolStripExpandAndCollapseAll : ToolStrip
    {
        private IContainer components;
        private ToolStripButton _toolStripButtonCollapseAll;
        private ToolStripButton _toolStripButtonExpandAll;

        public ToolStripExpandAndCollapseAll()
        {
            InitializeComponent();

            // This call sets the order on the strip, with expand before collapse.
            Items.AddRange(new ToolStripItem[] { _toolStripButtonExpandAll, _toolStripButtonCollapseAll });
        }

        [Category("Data"), Description("Das expandierbare Steuerelement")]
        public ISettingExpandAndCollapseAll ControlExpandAndCollapseAll
        { get; set; }

        private void _toolStripButtonCollapseAll_Click(object sender, EventArgs e)
        {
            if (ControlExpandAndCollapseAll.IsNotNull())
                ControlExpandAndCollapseAll.CollapseAll();
        }

        private void _toolStripButtonExpandAll_Click(object sender, EventArgs e)
        {
            if (ControlExpandAndCollapseAll.IsNotNull())
                ControlExpandAndCollapseAll.ExpandAll();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _toolStripButtonCollapseAll = new ToolStripButton();
            _toolStripButtonExpandAll = new ToolStripButton();
            SuspendLayout();

            _toolStripButtonCollapseAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _toolStripButtonCollapseAll.Image = Resources.Expanded;
            _toolStripButtonCollapseAll.ImageTransparentColor = Color.Magenta;
            _toolStripButtonCollapseAll.Name = "_toolStripButtonCollapseAll";
            _toolStripButtonCollapseAll.Size = new Size(82, 22);
            _toolStripButtonCollapseAll.Text = "Alle einklappen";
            _toolStripButtonCollapseAll.Click += _toolStripButtonCollapseAll_Click;

            _toolStripButtonExpandAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _toolStripButtonExpandAll.Image = Resources.Collapsed;
            _toolStripButtonExpandAll.ImageTransparentColor = Color.Magenta;
            _toolStripButtonExpandAll.Name = "_toolStripButtonExpandAll";
            _toolStripButtonExpandAll.Size = new Size(85, 22);
            _toolStripButtonExpandAll.Text = "Alle ausklappen";
            _toolStripButtonExpandAll.Click += _toolStripButtonExpandAll_Click;

            ResumeLayout(false);
        }
    }
}
