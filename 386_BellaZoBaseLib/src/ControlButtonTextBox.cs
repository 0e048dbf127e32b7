/*
 * A composite control with a text box and a "..." button side by side in a two-column table
 * layout. The text box starts read-only. The ReadOnly property drives both children, and the
 * control forwards button clicks and text edits outward.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Implements a ControlStandard composed of a TextBox and a Button.
    /// </summary>
    public class ControlButtonTextBox : BellaZo.MelnoFen.Lib.ControlStandard
    {
        private IContainer components;
        private TableLayoutPanel _tableLayoutPanel;
        private Button _button;
        private TextBox _textBox;

        public ControlButtonTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Occurs when the button is clicked.
        /// </summary>
        public event EventHandler ButtonClick;

        /// <summary>
        /// Starts false while the text box itself starts read-only, so ReadOnly and TextBoxReadOnly
        /// can disagree until ReadOnly is first changed.
        /// </summary>
        private bool _readonly;
        /// <summary>
        /// Gets or sets a value indicating whether the control is read only (not editable).
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _readonly; }
            set
            {
                // Children are updated only on a real change, so assigning the current value keeps
                // any separate TextBoxReadOnly setting.
                if (_readonly != value)
                {
                    _readonly = value;
                    SetReadOnlyStateOnControls();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates that the TextBox is read-only.
        /// </summary>
        [DefaultValue(true)]
        public bool TextBoxReadOnly
        {
            get { return _textBox.ReadOnly; }
            set { _textBox.ReadOnly = value;  }
        }

        /// <summary>
        /// Gets or sets the text of the TextBox to edit.
        /// </summary>
        public string TextBoxText
        {
            get { return _textBox.Text;  }
            set { _textBox.Text = value; }
        }

        /// <summary>
        /// Raises the ButtonClick event.
        /// </summary>
        protected virtual void OnButtonClick(EventArgs e)
        {
            if (ButtonClick != null)
                ButtonClick(this, e);
        }

        private void SetReadOnlyStateOnControls()
        {
            // This overwrites whatever TextBoxReadOnly held: ReadOnly false makes the text box
            // editable and enables the button.
            TextBoxReadOnly = ReadOnly;
            _button.Enabled = !ReadOnly;
        }

        private void _buttonAccount_Click(object sender, EventArgs e)
        {
            // The click is re-raised with this control as sender rather than the inner button.
            OnButtonClick(EventArgs.Empty);
        }

        private void _textBox_TextChanged(object sender, EventArgs e)
        {
            // Every text change reaches the base class through OnChanged, including text assigned
            // through TextBoxText.
            OnChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column 0 takes all remaining width and column 1 is fixed at 24 pixels for the button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this._tableLayoutPanel = new TableLayoutPanel();
            this._button = new Button();
            this._textBox = new TextBox();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            this._tableLayoutPanel.Controls.Add(this._button, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._textBox, 0, 0);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new Size(400, 24);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _button
            // 
            this._button.Dock = DockStyle.Fill;
            this._button.Location = new Point(376, 0);
            this._button.Margin = new Padding(0, 0, 0, 4);
            this._button.Name = "_button";
            this._button.Size = new Size(24, 20);
            this._button.TabIndex = 1;
            this._button.Text = "...";
            this._button.UseVisualStyleBackColor = true;
            this._button.Click += new EventHandler(this._buttonAccount_Click);
            // 
            // _textBox
            // 
            this._textBox.BackColor = SystemColors.Window;
            this._textBox.Dock = DockStyle.Fill;
            this._textBox.Location = new Point(0, 0);
            this._textBox.Margin = new Padding(0, 0, 8, 0);
            this._textBox.Name = "_textBox";
            this._textBox.ReadOnly = true;
            this._textBox.Size = new Size(368, 20);
            this._textBox.TabIndex = 0;
            this._textBox.TextChanged += new EventHandler(this._textBox_TextChanged);
            // 
            // ControlButtonTextBox
            // 
            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.LabelWidth = 100;
            this.Name = "ControlButtonTextBox";
            this.Size = new Size(400, 24);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
