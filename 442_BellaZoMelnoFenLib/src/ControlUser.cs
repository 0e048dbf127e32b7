/*
 * Edits a user's login, fore name and surname in a two-column table whose rows AddRow builds, each
 * a caption plus a TextBox that calls the base's OnChanged on every edit. Getters return trimmed
 * text, while setters store null as empty. The ReadOnly and LoginReadOnly flags are combined in
 * UpdateReadOnly, so the login can be locked alone or the whole control at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Login, fore and surname of a user in three text boxes; every edit raises Changed.
    /// </summary>
    public class ControlUser : ControlStandard
    {
        private readonly TextBox _textBoxForeName;
        private readonly TextBox _textBoxLogin;
        private readonly TextBox _textBoxSurName;
        private bool _loginReadOnly;
        private bool _readOnly;

        public ControlUser()
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4 };
            // Caption column fixed at 104 pixels; the text boxes take the remaining width.
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104f));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _textBoxLogin = AddRow(table, 0, "Login:", "_textBoxLogin");
            _textBoxForeName = AddRow(table, 1, "Vorname:", "_textBoxForeName");
            _textBoxSurName = AddRow(table, 2, "Nachname:", "_textBoxSurName");
            // The fourth row takes the leftover height, keeping the three 24-pixel rows at the
            // top.
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            Controls.Add(table);
        }

        public bool LoginReadOnly
        {
            get { return _loginReadOnly; }
            set
            {
                _loginReadOnly = value;
                // Both setters go through UpdateReadOnly so neither flag overwrites the other; the
                // login box stays read-only while either is set.
                UpdateReadOnly();
            }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                UpdateReadOnly();
            }
        }

        public string UserForeName
        {
            // Trimmed on read, so " x " set here reads back as "x".
            get { return _textBoxForeName.Text.Trim(); }
            set { _textBoxForeName.Text = value ?? string.Empty; }
        }

        public string UserLogin
        {
            get { return _textBoxLogin.Text.Trim(); }
            set { _textBoxLogin.Text = value ?? string.Empty; }
        }

        public string UserSurName
        {
            get { return _textBoxSurName.Text.Trim(); }
            set { _textBoxSurName.Text = value ?? string.Empty; }
        }

        private TextBox AddRow(TableLayoutPanel table, int row, string caption, string name)
        {
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
            // The bottom margin of 4 keeps the caption off the next row; the box has no margin so
            // it fills its cell.
            var label = new Label { Text = caption, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Margin = new Padding(0, 0, 0, 4) };
            var textBox = new TextBox { Name = name, Dock = DockStyle.Fill, Margin = new Padding(0) };
            textBox.TextChanged += (sender, e) => OnChanged();
            table.Controls.Add(label, 0, row);
            table.Controls.Add(textBox, 1, row);
            return textBox;
        }

        private void UpdateReadOnly()
        {
            // Login is locked by either flag; the name boxes follow ReadOnly only.
            _textBoxLogin.ReadOnly = _readOnly || _loginReadOnly;
            _textBoxForeName.ReadOnly = _readOnly;
            _textBoxSurName.ReadOnly = _readOnly;
        }
    }
}
