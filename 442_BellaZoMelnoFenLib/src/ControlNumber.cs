/*
 * Wraps one TextBox as a number entry, with an optional left-docked Label as a prefix that never
 * enters Value. MaxLength, ReadOnly, selection and Value read and write the box's own state. Text
 * edits and key presses go on to the base through OnChanged and OnKeyDown, and focus given to the
 * control is handed to the box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Entry of a number (a text, e.g. an account number), optionally shown behind a fixed prefix.
    /// </summary>
    public class ControlNumber : ControlStandard
    {
        private readonly Label _labelPrefix;
        private readonly TextBox _textBox;

        public ControlNumber()
        {
            _textBox = new TextBox { Name = "_textBox", Dock = DockStyle.Fill };
            // Hidden at first; Prefix shows it only when given text.
            _labelPrefix = new Label { Name = "_labelPrefix", Dock = DockStyle.Left, AutoSize = true, Visible = false, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            _textBox.TextChanged += (sender, e) => OnChanged();
            _textBox.KeyDown += (sender, e) => OnKeyDown(e);
            Controls.Add(_textBox);
            // Added after the box: in WinForms the last-added control docks first, so the label
            // takes the left edge and the Fill box gets the rest.
            Controls.Add(_labelPrefix);
            // Matches the box's preferred height so no empty band shows below it.
            Height = _textBox.PreferredHeight;
        }

        [DefaultValue(32767)]
        public int MaxLength
        {
            get { return _textBox.MaxLength; }
            set { _textBox.MaxLength = value; }
        }

        /// <summary>
        /// Text shown before the number; not part of the value.
        /// </summary>
        [DefaultValue("")]
        public string Prefix
        {
            get { return _labelPrefix.Text; }
            set
            {
                _labelPrefix.Text = value ?? string.Empty;
                // Visibility is tested on the incoming value, so null and an empty string both
                // hide the label.
                _labelPrefix.Visible = !string.IsNullOrEmpty(value);
            }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _textBox.ReadOnly; }
            set { _textBox.ReadOnly = value; }
        }

        [Browsable(false)]
        public int SelectionLength
        {
            get { return _textBox.SelectionLength; }
            set { _textBox.SelectionLength = value; }
        }

        [Browsable(false)]
        public int SelectionStart
        {
            get { return _textBox.SelectionStart; }
            set { _textBox.SelectionStart = value; }
        }

        [DefaultValue("")]
        public string Value
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value ?? string.Empty; }
        }

        public void Clear() => _textBox.Clear();

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Moves focus into the box so typing goes straight into it.
            _textBox.Focus();
        }
    }
}
