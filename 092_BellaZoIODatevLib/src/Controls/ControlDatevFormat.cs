/*
 * Lets the user pick one IDatevFormat from a combo box shown beside a caption label in a
 * two-column table. Add appends choices, Set replaces them with a single one, and every combo-box
 * selection change is passed on through OnChanged.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.Lib.Controls
{
    public class ControlDatevFormat : BellaZo.MelnoFen.Lib.ControlStandard, IControlDatevFormat
    {
        public ControlDatevFormat()
        {
            InitializeComponent();
            _comboBoxFormat.SelectedChanged += ComboBoxFormat_SelectedChanged;
        }

        [Category(nameof(CategoryAttribute.Appearance))]
        [DefaultValue("")]
        public string TextLabelFormat
        {
            get => _labelFormat.Text;
            set => _labelFormat.Text = value;
        }

        public void Add(IDatevFormat[] formats)
        {
            Condition.ArgumentIsNotNull(formats, nameof(formats));
            Condition.ArgumentsAreNotEmpty(formats, nameof(formats), String.Empty);
            Condition.ArgumentsAreNotNull(formats, nameof(formats), null);

            _comboBoxFormat.Add(formats);

            // Only picks the first new format when nothing is selected yet, so an existing
            // selection survives later Add calls.
            if (!IsSelected)
            {
                _comboBoxFormat.Selected = formats.FirstOrDefault();
            }
        }

        public void Set(IDatevFormat format)
        {
            // Clearing first means a null argument leaves the list empty with no selection.
            _comboBoxFormat.Clear();

            if (format != null)
            {
                _comboBoxFormat.Add(format);
                _comboBoxFormat.Selected = format;
            }
        }

        private void ComboBoxFormat_SelectedChanged(object sender, EventArgs e)
        {
            // Forwards the combo box's selection change as this control's own change notification.
            OnChanged();
        }

        public bool IsSelected => _comboBoxFormat.Selected != null;

        /// <summary>
        /// The as cast yields null if the selected object is not an IDatevFormat.
        /// </summary>
        public IDatevFormat Selected { get => _comboBoxFormat.Selected as IDatevFormat; set => _comboBoxFormat.Selected = value; }

        protected override void Dispose(bool disposing)
        {
            // Owned components are disposed only on explicit disposal, not when called with
            // disposing false.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            _panelContent = new System.Windows.Forms.Panel();
            _tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _labelFormat = new System.Windows.Forms.Label();
            _comboBoxFormat = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            _panelContent.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelContent
            // 
            _panelContent.Controls.Add(_tableLayoutPanel);
            _panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            _panelContent.Location = new System.Drawing.Point(0, 0);
            _panelContent.Margin = new System.Windows.Forms.Padding(0);
            _panelContent.Name = "_panelContent";
            _panelContent.Size = new System.Drawing.Size(386, 24);
            _panelContent.TabIndex = 0;
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 97F));
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_labelFormat, 0, 0);
            _tableLayoutPanel.Controls.Add(_comboBoxFormat, 1, 0);
            _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tableLayoutPanel.Size = new System.Drawing.Size(386, 24);
            _tableLayoutPanel.TabIndex = 1;
            // 
            // _labelFormat
            // 
            _labelFormat.AutoSize = true;
            _labelFormat.Dock = System.Windows.Forms.DockStyle.Fill;
            _labelFormat.Location = new System.Drawing.Point(0, 0);
            _labelFormat.Margin = new System.Windows.Forms.Padding(0);
            _labelFormat.Name = "_labelFormat";
            _labelFormat.Size = new System.Drawing.Size(97, 24);
            _labelFormat.TabIndex = 0;
            _labelFormat.Text = "Format";
            _labelFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxFormat
            // 
            _comboBoxFormat.Dock = System.Windows.Forms.DockStyle.Fill;
            _comboBoxFormat.Location = new System.Drawing.Point(97, 0);
            _comboBoxFormat.Margin = new System.Windows.Forms.Padding(0);
            _comboBoxFormat.MinDropDownWidth = 220;
            _comboBoxFormat.Name = "_comboBoxFormat";
            _comboBoxFormat.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            _comboBoxFormat.SelectedIndex = -1;
            _comboBoxFormat.Size = new System.Drawing.Size(289, 24);
            _comboBoxFormat.TabIndex = 1;
            // 
            // ControlDatevFormat
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_panelContent);
            Name = "ControlDatevFormat";
            Size = new System.Drawing.Size(386, 24);
            _panelContent.ResumeLayout(false);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _labelFormat;
        protected BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxFormat;
        private System.Windows.Forms.Panel _panelContent;
    }
}
