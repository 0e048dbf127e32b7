/*
 * A dialog that collects a login, first name, surname and a password typed twice, and exposes each
 * value trimmed. Callers pass in existing users through Add. On activation and on every text
 * change, UpdateCanAccept re-checks the input and calls CanAccept or CanNotAccept with a status
 * message. Name and surname are not checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.CreateUser.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.CreateUser
{
	public sealed class FormCreateUser : FormDialog
	{
		private readonly List<User> _users = new List<User>();
		private IContainer components;
		private TextBox textBoxRepeat;
		private Label _labelRepeat;
		private TextBox _textBoxPassword;
		private Label _labelPassword;
		private TextBox _textBoxSurname;
		private TextBox _textBoxName;
		private TextBox _textBoxLogin;
		private Label _labelSurname;
		private Label _labelName;
		private Label _labelLogin;
		private TableLayoutPanel _tableLayoutPanel;

		public string UserLogin => _textBoxLogin.Text.Trim();

		public string UserName => _textBoxName.Text.Trim();

		public string UserPassword => _textBoxPassword.Text.Trim();

		public string UserSurname => _textBoxSurname.Text.Trim();

		public FormCreateUser() => InitializeComponent();

		[AddData(AddDataEnum.Users)]
		public void Add(
			IEnumerable<User> users)
		{
			if(users == null)
				throw new ArgumentNullException("users");
			// Repeated calls accumulate, and duplicates are kept.
			_users.AddRange(users);
		}

		private void FormCreateUser_Activated(object sender, EventArgs e)
		{
			// Evaluating here sets the status before any typing.
			_textBoxLogin.Select();
			UpdateCanAccept();
		}

		private void _textBox_TextChanged(object sender, EventArgs e) => UpdateCanAccept();

		protected override void UpdateCanAccept()
		{
			// Checks run in order and the first failure wins, so a blank login such as "  " hides
			// a collision or a mismatch.
			if(string.IsNullOrEmpty(_textBoxLogin.Text.Trim()))
			{
				CanNotAccept(Resources.StatusEnterLogin);
			}
			else if(_users.Available().Any(u => u.Login == UserLogin))
			{
				// The trimmed login is compared exactly with each user's Login, and the message
				// names the first matching user.
				CanNotAccept(string.Format(Resources.StatusLoginCollision, UserLogin, _users.Available()
					.First(u => u.Login == UserLogin)));
			}
			else if(textBoxRepeat.Text.Trim().Equals(_textBoxPassword.Text.Trim()))
			{
				// Both boxes are trimmed, so "abc " matches "abc", and two empty boxes also pass.
				CanAccept(Resources.StatusReady);
			}
			else
			{
				CanNotAccept(Resources.StatusPasswordMismatch);
			}
		}

		protected override void Dispose(
			bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			textBoxRepeat = new TextBox();
			_labelRepeat = new Label();
			_textBoxPassword = new TextBox();
			_labelPassword = new Label();
			_textBoxSurname = new TextBox();
			_textBoxName = new TextBox();
			_textBoxLogin = new TextBox();
			_labelSurname = new Label();
			_labelName = new Label();
			_labelLogin = new Label();
			_tableLayoutPanel = new TableLayoutPanel();
			_panelContent.SuspendLayout();
			_tableLayoutPanel.SuspendLayout();
			SuspendLayout();
			_panelButtons.Location = new System.Drawing.Point(0, 145);
			_panelButtons.Size = new System.Drawing.Size(424, 40);
			_panelContent.Controls.Add(_tableLayoutPanel);
			_panelContent.Size = new System.Drawing.Size(424, 145);
			_panelContent.TabIndex = 0;
			textBoxRepeat.Dock = DockStyle.Fill;
			textBoxRepeat.Location = new System.Drawing.Point(104, 96);
			textBoxRepeat.Margin = new Padding(0);
			textBoxRepeat.Name = "textBoxRepeat";
			textBoxRepeat.PasswordChar = '*';
			textBoxRepeat.Size = new System.Drawing.Size(304, 20);
			textBoxRepeat.TabIndex = 9;
			textBoxRepeat.TextChanged += _textBox_TextChanged;
			_labelRepeat.Dock = DockStyle.Fill;
			_labelRepeat.Location = new System.Drawing.Point(0, 96);
			_labelRepeat.Margin = new Padding(0, 0, 0, 4);
			_labelRepeat.Name = "_labelRepeat";
			_labelRepeat.Size = new System.Drawing.Size(104, 20);
			_labelRepeat.TabIndex = 8;
			_labelRepeat.Text = "Wiederholung:";
			_labelRepeat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			_textBoxPassword.Dock = DockStyle.Fill;
			_textBoxPassword.Location = new System.Drawing.Point(104, 72);
			_textBoxPassword.Margin = new Padding(0);
			_textBoxPassword.Name = "_textBoxPassword";
			_textBoxPassword.PasswordChar = '*';
			_textBoxPassword.Size = new System.Drawing.Size(304, 20);
			_textBoxPassword.TabIndex = 7;
			_textBoxPassword.TextChanged += _textBox_TextChanged;
			_labelPassword.Dock = DockStyle.Fill;
			_labelPassword.Location = new System.Drawing.Point(0, 72);
			_labelPassword.Margin = new Padding(0, 0, 0, 4);
			_labelPassword.Name = "_labelPassword";
			_labelPassword.Size = new System.Drawing.Size(104, 20);
			_labelPassword.TabIndex = 6;
			_labelPassword.Text = "Passwort:";
			_labelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			_textBoxSurname.Dock = DockStyle.Fill;
			_textBoxSurname.Location = new System.Drawing.Point(104, 48);
			_textBoxSurname.Margin = new Padding(0);
			_textBoxSurname.Name = "_textBoxSurname";
			_textBoxSurname.Size = new System.Drawing.Size(304, 20);
			_textBoxSurname.TabIndex = 5;
			_textBoxSurname.TextChanged += _textBox_TextChanged;
			_textBoxName.Dock = DockStyle.Fill;
			_textBoxName.Location = new System.Drawing.Point(104, 24);
			_textBoxName.Margin = new Padding(0);
			_textBoxName.Name = "_textBoxName";
			_textBoxName.Size = new System.Drawing.Size(304, 20);
			_textBoxName.TabIndex = 3;
			_textBoxName.TextChanged += _textBox_TextChanged;
			_textBoxLogin.Dock = DockStyle.Fill;
			_textBoxLogin.Location = new System.Drawing.Point(104, 0);
			_textBoxLogin.Margin = new Padding(0);
			_textBoxLogin.MaxLength = 32;
			_textBoxLogin.Name = "_textBoxLogin";
			_textBoxLogin.Size = new System.Drawing.Size(304, 20);
			_textBoxLogin.TabIndex = 1;
			_textBoxLogin.TextChanged += _textBox_TextChanged;
			_labelSurname.Dock = DockStyle.Fill;
			_labelSurname.Location = new System.Drawing.Point(0, 48);
			_labelSurname.Margin = new Padding(0, 0, 0, 4);
			_labelSurname.Name = "_labelSurname";
			_labelSurname.Size = new System.Drawing.Size(104, 20);
			_labelSurname.TabIndex = 4;
			_labelSurname.Text = "Nachname:";
			_labelSurname.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			_labelName.Dock = DockStyle.Fill;
			_labelName.Location = new System.Drawing.Point(0, 24);
			_labelName.Margin = new Padding(0, 0, 0, 4);
			_labelName.Name = "_labelName";
			_labelName.Size = new System.Drawing.Size(104, 20);
			_labelName.TabIndex = 2;
			_labelName.Text = "Vorname:";
			_labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			_labelLogin.Dock = DockStyle.Fill;
			_labelLogin.Location = new System.Drawing.Point(0, 0);
			_labelLogin.Margin = new Padding(0, 0, 0, 4);
			_labelLogin.Name = "_labelLogin";
			_labelLogin.Size = new System.Drawing.Size(104, 20);
			_labelLogin.TabIndex = 0;
			_labelLogin.Text = "Login:";
			_labelLogin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			_tableLayoutPanel.ColumnCount = 2;
			_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104f));
			_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			_tableLayoutPanel.Controls.Add(textBoxRepeat, 1, 4);
			_tableLayoutPanel.Controls.Add(_labelLogin, 0, 0);
			_tableLayoutPanel.Controls.Add(_textBoxPassword, 1, 3);
			_tableLayoutPanel.Controls.Add(_labelRepeat, 0, 4);
			_tableLayoutPanel.Controls.Add(_textBoxSurname, 1, 2);
			_tableLayoutPanel.Controls.Add(_labelName, 0, 1);
			_tableLayoutPanel.Controls.Add(_textBoxName, 1, 1);
			_tableLayoutPanel.Controls.Add(_labelSurname, 0, 2);
			_tableLayoutPanel.Controls.Add(_textBoxLogin, 1, 0);
			_tableLayoutPanel.Controls.Add(_labelPassword, 0, 3);
			_tableLayoutPanel.Dock = DockStyle.Fill;
			_tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
			_tableLayoutPanel.Name = "_tableLayoutPanel";
			_tableLayoutPanel.RowCount = 6;
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			_tableLayoutPanel.Size = new System.Drawing.Size(408, 121);
			_tableLayoutPanel.TabIndex = 0;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			CanAcceptDialog = true;
			ClientSize = new System.Drawing.Size(424, 207);
			Name = "FormCreateUser";
			Text = "Benutzer anlegen";
			Activated += FormCreateUser_Activated;
			_panelContent.ResumeLayout(false);
			_tableLayoutPanel.ResumeLayout(false);
			_tableLayoutPanel.PerformLayout();
			ResumeLayout(false);
		}
	}
}
