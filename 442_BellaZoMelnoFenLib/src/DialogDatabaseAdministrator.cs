/*
 * Asks for an administrator login and password inside the FormDialog content panel and allows OK
 * only while the login is not blank. The password box has no change handler, so it never affects
 * whether the dialog can be accepted.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Asks for the login of a database administrator.
    /// </summary>
    public class DialogDatabaseAdministrator : FormDialog
    {
        private readonly TextBox _textBoxAdministrator = new TextBox { Name = "_textBoxAdministrator", Dock = DockStyle.Fill };
        private readonly TextBox _textBoxPassword = new TextBox { Name = "_textBoxPassword", Dock = DockStyle.Fill, UseSystemPasswordChar = true };

        public DialogDatabaseAdministrator()
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.Controls.Add(new Label { Text = "Administrator:", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 0, 0);
            table.Controls.Add(_textBoxAdministrator, 1, 0);
            table.Controls.Add(new Label { Text = "Passwort:", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 0, 1);
            table.Controls.Add(_textBoxPassword, 1, 1);
            _panelContent.Controls.Add(table);
            _textBoxAdministrator.TextChanged += (sender, e) => UpdateCanAccept();
            ClientSize = new Size(360, 140);
            Text = "Anmeldung des Datenbankadministrators";
            AcceptOnEnter = true;
        }

        public string Administrator
        {
            // Trimmed, so a login of spaces alone counts as empty and blocks OK.
            get { return _textBoxAdministrator.Text.Trim(); }
            set { _textBoxAdministrator.Text = value; }
        }

        public string Password
        {
            // Not trimmed: leading and trailing spaces stay part of the password.
            get { return _textBoxPassword.Text; }
            set { _textBoxPassword.Text = value; }
        }

        protected override void UpdateCanAccept()
        {
            // Uses the trimmed Administrator, so an all-space entry gets the refusal message.
            if (Administrator.Length == 0)
            {
                CanNotAccept("Bitte geben Sie den Administrator an.");
            }
            else
            {
                CanAccept(string.Empty);
            }
        }
    }
}
