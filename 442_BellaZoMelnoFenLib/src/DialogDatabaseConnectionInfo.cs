/*
 * Edits a DatabaseConnectionInfo through six labelled text boxes in a table that AddRow grows one
 * row at a time. SetValues fills the boxes from an info and GetValues builds a new info from them.
 * Every text change reruns UpdateCanAccept, which checks the port first and then asks the built
 * info whether it IsSufficient. Text fields are trimmed on the way out; the password is passed as
 * typed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Dialog to enter or edit a database connection; OK while name, server, database and user
    /// are given and the port is a number.
    /// </summary>
    public class DialogDatabaseConnectionInfo : FormDialog
    {
        private readonly TextBox _textBoxDatabase = new TextBox { Name = "_textBoxDatabase" };
        private readonly TextBox _textBoxHost = new TextBox { Name = "_textBoxHost" };
        private readonly TextBox _textBoxName = new TextBox { Name = "_textBoxName" };
        private readonly TextBox _textBoxPassword = new TextBox { Name = "_textBoxPassword", UseSystemPasswordChar = true };
        private readonly TextBox _textBoxPort = new TextBox { Name = "_textBoxPort" };
        private readonly TextBox _textBoxUser = new TextBox { Name = "_textBoxUser" };

        public DialogDatabaseConnectionInfo()
        {
            // RowCount starts at 0 and serves AddRow as the index of the next free row.
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            AddRow(table, "Verbindungsname:", _textBoxName);
            AddRow(table, "Server:", _textBoxHost);
            AddRow(table, "Port:", _textBoxPort);
            AddRow(table, "Datenbank:", _textBoxDatabase);
            AddRow(table, "Benutzername:", _textBoxUser);
            AddRow(table, "Passwort:", _textBoxPassword);
            _panelContent.Controls.Add(table);
            ClientSize = new Size(434, 252);
            Text = "Datenbankverbindung";
            AcceptOnEnter = true;
        }

        public DatabaseConnectionInfo GetValues() => new DatabaseConnectionInfo
        {
            Name = _textBoxName.Text.Trim(),
            Host = _textBoxHost.Text.Trim(),
            Port = _textBoxPort.Text.Trim().Length == 0 ? (ushort?)null : ushort.Parse(_textBoxPort.Text.Trim()),
            DataBase = _textBoxDatabase.Text.Trim(),
            UserName = _textBoxUser.Text.Trim(),
            Password = _textBoxPassword.Text
        };

        public void SetValues(DatabaseConnectionInfo info)
        {
            Condition.ArgumentIsNotNull(info, nameof(info));
            _textBoxName.Text = info.Name;
            _textBoxHost.Text = info.Host;
            // A null port gives null text, which the TextBox shows as empty and GetValues turns
            // back into a null port.
            _textBoxPort.Text = info.Port?.ToString();
            _textBoxDatabase.Text = info.DataBase;
            _textBoxUser.Text = info.UserName;
            _textBoxPassword.Text = info.Password;
        }

        protected override void UpdateCanAccept()
        {
            // This check must come first, because the GetValues call below would throw on a port
            // such as 70000, beyond ushort's 65535.
            if (_textBoxPort.Text.Trim().Length > 0 && !ushort.TryParse(_textBoxPort.Text.Trim(), out _))
            {
                CanNotAccept("Der Port muss eine Zahl sein.");
            }
            else if (!GetValues().IsSufficient)
            {
                CanNotAccept("Bitte geben Sie Verbindungsname, Server, Datenbank und Benutzer an.");
            }
            else
            {
                CanAccept(string.Empty);
            }
        }

        private void AddRow(TableLayoutPanel table, string caption, TextBox textBox)
        {
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            table.Controls.Add(new Label { Text = caption, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 0, table.RowCount);
            textBox.Dock = DockStyle.Fill;
            // Every row, the password included, reruns the acceptance check on each change.
            textBox.TextChanged += (sender, e) => UpdateCanAccept();
            table.Controls.Add(textBox, 1, table.RowCount);
            // Moves the index on, so the third call fills row 2 and leaves RowCount at 3.
            table.RowCount++;
        }
    }
}
