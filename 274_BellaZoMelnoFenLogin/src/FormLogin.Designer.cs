using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;


namespace BellaZo.MelnoFen.Login
{
    partial class FormLogin
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Erstellen

        /// <summary> Benutzername. </summary>
        private TextBox _textBoxUsername;

        /// <summary> Passwort. </summary>
        private TextBox _textBoxPassword;

        /// <summary> Beschriftung Benutzername. </summary>
        private Label _labelUsername;

        /// <summary> Beschriftung Passwort. </summary>
        private Label _labelPassword;

        /// <summary> Rahmen der Anmeldung. </summary>
        private GroupBox _groupBox;

        #endregion

        /// <summary> Resources des Fensters. </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _textBoxPassword = new TextBox();
            _textBoxUsername = new TextBox();
            _labelUsername = new Label();
            _labelPassword = new Label();
            _groupBox = new GroupBox();
            _panelContent.SuspendLayout();
            _groupBox.SuspendLayout();
            SuspendLayout();
            // 
            // _panelButtons
            // 
            _panelButtons.Location = new Point(0, 130);
            // 
            // _panelContent
            // 
            _panelContent.Controls.Add(_groupBox);
            _panelContent.Size = new Size(434, 130);
            // 
            // _textBoxPassword
            // 
            _textBoxPassword.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            _textBoxPassword.Location = new Point(112, 48);
            _textBoxPassword.Name = "_textBoxPassword";
            _textBoxPassword.PasswordChar = '*';
            _textBoxPassword.Size = new Size(298, 20);
            _textBoxPassword.TabIndex = 1;
            _textBoxPassword.Enter += _textBoxPassword_Enter;
            // 
            // _textBoxUsername
            // 
            _textBoxUsername.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            _textBoxUsername.Location = new Point(112, 24);
            _textBoxUsername.Name = "_textBoxUsername";
            _textBoxUsername.Size = new Size(298, 20);
            _textBoxUsername.TabIndex = 0;
            _textBoxUsername.TextChanged += _textBoxUsername_TextChanged;
            _textBoxUsername.Enter += _textBoxUsername_Enter;
            // 
            // _labelUsername
            // 
            _labelUsername.Location = new Point(8, 24);
            _labelUsername.Name = "_labelUsername";
            _labelUsername.Size = new Size(104, 20);
            _labelUsername.TabIndex = 6;
            _labelUsername.Text = "Benutzername:";
            _labelUsername.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _labelPassword
            // 
            _labelPassword.Location = new Point(8, 48);
            _labelPassword.Name = "_labelPassword";
            _labelPassword.Size = new Size(104, 20);
            _labelPassword.TabIndex = 5;
            _labelPassword.Text = "Passwort:";
            _labelPassword.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _groupBox
            // 
            _groupBox.Controls.Add(_labelUsername);
            _groupBox.Controls.Add(_textBoxUsername);
            _groupBox.Controls.Add(_labelPassword);
            _groupBox.Controls.Add(_textBoxPassword);
            _groupBox.Dock = DockStyle.Fill;
            _groupBox.FlatStyle = FlatStyle.System;
            _groupBox.Location = new Point(8, 8);
            _groupBox.Name = "_groupBox";
            _groupBox.Size = new Size(418, 114);
            _groupBox.TabIndex = 0;
            _groupBox.TabStop = false;
            _groupBox.Text = "Anmeldung";
            // 
            // FormLogin
            // 
            AcceptOnEnter = true;
            AutoScaleBaseSize = new Size(5, 13);
            ClientSize = new Size(434, 192);
            MaximumSize = new Size(440, 220);
            MinimumSize = new Size(440, 220);
            Name = "FormLogin";
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Login";
            Load += FormLogin_Load;
            _panelContent.ResumeLayout(false);
            _groupBox.ResumeLayout(false);
            _groupBox.PerformLayout();
            ResumeLayout(false);
        }
    }
}
