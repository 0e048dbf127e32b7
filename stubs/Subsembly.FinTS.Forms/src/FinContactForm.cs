// Part of the Subsembly.FinTS.Forms stand-in written for this project (not the real library, whose
// contact wizard talks to a real bank): a plain dialog for a contact's access data. On OK the
// given check runs (the synchronisation with the stand-in bank); when it fails, its message is
// shown and the dialog stays open.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Subsembly.FinTS.Forms
{
    internal sealed class FinContactForm : Form
    {
        private readonly TextBox _bankCode = new TextBox();
        private readonly TextBox _userId = new TextBox();
        private readonly TextBox _customerId = new TextBox();
        private readonly TextBox _contactName = new TextBox();
        private readonly Func<FinContactForm, string> _check;

        public FinContactForm(string caption, FinContact contact, Func<FinContactForm, string> check)
        {
            _check = check;
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 170);

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 5, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, "Bankleitzahl", _bankCode, contact?.BankCode);
            AddRow(table, "Benutzerkennung", _userId, contact?.UserId);
            AddRow(table, "Kunden-ID", _customerId, contact?.CustomerId);
            AddRow(table, "Bezeichnung", _contactName, contact?.ContactName);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            table.Controls.Add(buttons, 0, 4);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string BankCode => _bankCode.Text.Trim();

        public string UserId => _userId.Text.Trim();

        public string CustomerId => _customerId.Text.Trim();

        public string ContactName => _contactName.Text.Trim();

        /// <summary>
        /// Fills a contact with the access data entered.
        /// </summary>
        public void Apply(FinContact contact)
        {
            contact.BankCode = BankCode;
            contact.UserId = UserId;
            contact.CustomerId = CustomerId.Length == 0 ? null : CustomerId;
            contact.ContactName = ContactName.Length == 0 ? null : ContactName;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult != DialogResult.OK)
                return;

            var error = _check(this);
            if (error != null)
            {
                MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        private static void AddRow(TableLayoutPanel table, string label, TextBox box, string value)
        {
            box.Text = value ?? string.Empty;
            box.Dock = DockStyle.Fill;
            table.Controls.Add(new Label { Text = label, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft });
            table.Controls.Add(box);
        }
    }
}
