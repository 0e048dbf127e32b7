/*
 * Dialog for entering a server, port, administrator credentials, a database user and password, a
 * database name and a connection name. All of these fields are bound through one BindingSource to
 * a ViewModelCreateDatabase. A second BindingSource is chained onto the first for the view model's
 * Templates list and is refreshed whenever that collection changes. The form's CanAcceptDialog and
 * Status follow the view model's CanAccept and Status. ViewModel is set after construction to
 * supply the data, and closing the form saves the application settings.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.MelnoFen.CreateDatabase.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.CreateDatabase
{
    /// <summary>
    /// Windows-Formular zum Anlegen einer Datenbank und ggf. eines Datenbankbenutzers in MariaDB/MySQL.
    /// </summary>
    public class FormCreateDatabase : FormDialog
    {
        /// <summary>
        /// Initialisert eine Instanz.
        /// </summary>
        public FormCreateDatabase()
        {
            // Builds the controls and all data bindings; the fields show data only once ViewModel
            // is assigned.
            InitializeComponent();
        }

        /// <summary>
        /// Viewmodel, welches im Formular angezeigt und bearbeitet wird.
        /// </summary>
        public ViewModelCreateDatabase ViewModel
        {
            get
            {
                return (ViewModelCreateDatabase)_bindingSource.DataSource;
            }
            set
            {
                // Assigning the DataSource rebinds every text box and the form's CanAcceptDialog
                // and Status bindings to the new view model.
                _bindingSource.DataSource = value;

                if (value != null)
                {
                    value.Templates.CollectionChanged += Templates_CollectionChanged;
                }
            }
        }

        /// <summary>
        /// Wird beim Schließen des Formulars ausgelöst, sorgt für die Speicherung der Einstellungen.
        /// </summary>
        /// <param name="sender">Objeknt, das das Ereignis auslöst.</param>
        /// <param name="e">Argumente zum Ereignis.</param>
        private void FormCreateDatabase_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Persists Settings.Default, from which the Server and Administrator boxes take their
            // initial text in InitializeComponent.
            Settings.Default.Save();
        }

        /// <summary>
        /// Wird ausgelöst, wenn sich Templates ändern.
        /// </summary>
        /// <param name="sender">Objekt, das das Ereignis auslöst.</param>
        /// <param name="e">Argumente zum Ereignis.</param>
        private void Templates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Makes controls bound through templatesBindingSource reread the Templates list; false
            // because only the items changed, not the property schema.
            templatesBindingSource.ResetBindings(false);
        }

        #region Windows-Formular-Designer-generierter Code

        /// <summary>
        /// Gibt verwendete Ressourcen frei.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns both binding sources, so they are disposed here together.
            if (disposing && (components != null)) { components.Dispose(); }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialisiert die Komponenten des Formulars.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _tableLayoutPanel = new TableLayoutPanel();
            _textBoxCreationPassword = new TextBox();
            _bindingSource = new BindingSource(components);
            _textBoxCreationUser = new TextBox();
            _textBoxDatabase = new TextBox();
            _labelPort = new Label();
            _labelName = new Label();
            _labelDatabase = new Label();
            _maskedTextBoxPort = new MaskedTextBox();
            _textBoxName = new TextBox();
            _textBoxPassword = new TextBox();
            _labelDBHost = new Label();
            _labelPassword = new Label();
            _textBoxUser = new TextBox();
            _textBoxDbHost = new TextBox();
            _labelUser = new Label();
            _labelCreationUser = new Label();
            _labelCreationPassword = new Label();
            templatesBindingSource = new BindingSource(components);
            _panelContent.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)_bindingSource).BeginInit();
            ((ISupportInitialize)templatesBindingSource).BeginInit();
            SuspendLayout();
            // 
            // _panelButtons
            // 
            _panelButtons.Location = new System.Drawing.Point(0, 194);
            // 
            // _panelContent
            // 
            _panelContent.Controls.Add(_tableLayoutPanel);
            _panelContent.Size = new System.Drawing.Size(434, 194);
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 5;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 52F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 52F));
            _tableLayoutPanel.Controls.Add(_textBoxCreationPassword, 1, 2);
            _tableLayoutPanel.Controls.Add(_textBoxCreationUser, 1, 1);
            _tableLayoutPanel.Controls.Add(_textBoxDatabase, 1, 5);
            _tableLayoutPanel.Controls.Add(_labelPort, 3, 0);
            _tableLayoutPanel.Controls.Add(_labelName, 0, 6);
            _tableLayoutPanel.Controls.Add(_labelDatabase, 0, 5);
            _tableLayoutPanel.Controls.Add(_maskedTextBoxPort, 4, 0);
            _tableLayoutPanel.Controls.Add(_textBoxName, 1, 6);
            _tableLayoutPanel.Controls.Add(_textBoxPassword, 1, 4);
            _tableLayoutPanel.Controls.Add(_labelDBHost, 0, 0);
            _tableLayoutPanel.Controls.Add(_labelPassword, 0, 4);
            _tableLayoutPanel.Controls.Add(_textBoxUser, 1, 3);
            _tableLayoutPanel.Controls.Add(_textBoxDbHost, 1, 0);
            _tableLayoutPanel.Controls.Add(_labelUser, 0, 3);
            _tableLayoutPanel.Controls.Add(_labelCreationUser, 0, 1);
            _tableLayoutPanel.Controls.Add(_labelCreationPassword, 0, 2);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 8;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tableLayoutPanel.Size = new System.Drawing.Size(418, 170);
            _tableLayoutPanel.TabIndex = 1;
            // 
            // _textBoxCreationPassword
            // 
            _tableLayoutPanel.SetColumnSpan(_textBoxCreationPassword, 4);
            _textBoxCreationPassword.DataBindings.Add(new Binding("Text", _bindingSource, "CreationPassword", true));
            _textBoxCreationPassword.Dock = DockStyle.Fill;
            _textBoxCreationPassword.Location = new System.Drawing.Point(104, 48);
            _textBoxCreationPassword.Margin = new Padding(0);
            _textBoxCreationPassword.MaxLength = 16;
            _textBoxCreationPassword.Name = "_textBoxCreationPassword";
            _textBoxCreationPassword.Size = new System.Drawing.Size(314, 20);
            _textBoxCreationPassword.TabIndex = 7;
            _textBoxCreationPassword.UseSystemPasswordChar = true;
            // 
            // _bindingSource
            // 
            _bindingSource.DataSource = typeof(ViewModelCreateDatabase);
            // 
            // _textBoxCreationUser
            // 
            _tableLayoutPanel.SetColumnSpan(_textBoxCreationUser, 4);
            _textBoxCreationUser.DataBindings.Add(new Binding("Text", _bindingSource, "CreationUser", true));
            _textBoxCreationUser.Dock = DockStyle.Fill;
            _textBoxCreationUser.Location = new System.Drawing.Point(104, 24);
            _textBoxCreationUser.Margin = new Padding(0);
            _textBoxCreationUser.MaxLength = 16;
            _textBoxCreationUser.Name = "_textBoxCreationUser";
            _textBoxCreationUser.Size = new System.Drawing.Size(314, 20);
            _textBoxCreationUser.TabIndex = 5;
            _textBoxCreationUser.Text = Settings.Default.CreationUser;
            // 
            // _textBoxDatabase
            // 
            _tableLayoutPanel.SetColumnSpan(_textBoxDatabase, 4);
            _textBoxDatabase.DataBindings.Add(new Binding("Text", _bindingSource, "Database", true));
            _textBoxDatabase.Dock = DockStyle.Fill;
            _textBoxDatabase.Location = new System.Drawing.Point(104, 120);
            _textBoxDatabase.Margin = new Padding(0);
            _textBoxDatabase.MaxLength = 100;
            _textBoxDatabase.Name = "_textBoxDatabase";
            _textBoxDatabase.Size = new System.Drawing.Size(314, 20);
            _textBoxDatabase.TabIndex = 15;
            // 
            // _labelPort
            // 
            _labelPort.Dock = DockStyle.Fill;
            _labelPort.Location = new System.Drawing.Point(314, 0);
            _labelPort.Margin = new Padding(0, 0, 0, 4);
            _labelPort.Name = "_labelPort";
            _labelPort.Size = new System.Drawing.Size(52, 20);
            _labelPort.TabIndex = 2;
            _labelPort.Text = "Port:";
            _labelPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelName
            // 
            _labelName.Dock = DockStyle.Fill;
            _labelName.Location = new System.Drawing.Point(0, 144);
            _labelName.Margin = new Padding(0, 0, 0, 4);
            _labelName.Name = "_labelName";
            _labelName.Size = new System.Drawing.Size(104, 20);
            _labelName.TabIndex = 16;
            _labelName.Text = "Verbindungsname:";
            _labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelDatabase
            // 
            _labelDatabase.Dock = DockStyle.Fill;
            _labelDatabase.Location = new System.Drawing.Point(0, 120);
            _labelDatabase.Margin = new Padding(0, 0, 0, 4);
            _labelDatabase.Name = "_labelDatabase";
            _labelDatabase.Size = new System.Drawing.Size(104, 20);
            _labelDatabase.TabIndex = 14;
            _labelDatabase.Text = "Datenbank:";
            _labelDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _maskedTextBoxPort
            // 
            _maskedTextBoxPort.DataBindings.Add(new Binding("Text", _bindingSource, "Port", true));
            _maskedTextBoxPort.Dock = DockStyle.Fill;
            _maskedTextBoxPort.Location = new System.Drawing.Point(366, 0);
            _maskedTextBoxPort.Margin = new Padding(0);
            _maskedTextBoxPort.Name = "_maskedTextBoxPort";
            _maskedTextBoxPort.Size = new System.Drawing.Size(52, 20);
            _maskedTextBoxPort.TabIndex = 3;
            // 
            // _textBoxName
            // 
            _tableLayoutPanel.SetColumnSpan(_textBoxName, 4);
            _textBoxName.DataBindings.Add(new Binding("Text", _bindingSource, "Name", true));
            _textBoxName.Dock = DockStyle.Fill;
            _textBoxName.Location = new System.Drawing.Point(104, 144);
            _textBoxName.Margin = new Padding(0);
            _textBoxName.MaxLength = 100;
            _textBoxName.Name = "_textBoxName";
            _textBoxName.Size = new System.Drawing.Size(314, 20);
            _textBoxName.TabIndex = 17;
            // 
            // _textBoxPassword
            // 
            _tableLayoutPanel.SetColumnSpan(_textBoxPassword, 4);
            _textBoxPassword.DataBindings.Add(new Binding("Text", _bindingSource, "DatabasePassword", true));
            _textBoxPassword.Dock = DockStyle.Fill;
            _textBoxPassword.Location = new System.Drawing.Point(104, 96);
            _textBoxPassword.Margin = new Padding(0);
            _textBoxPassword.MaxLength = 16;
            _textBoxPassword.Name = "_textBoxPassword";
            _textBoxPassword.PasswordChar = '*';
            _textBoxPassword.Size = new System.Drawing.Size(314, 20);
            _textBoxPassword.TabIndex = 13;
            // 
            // _labelDBHost
            // 
            _labelDBHost.Dock = DockStyle.Fill;
            _labelDBHost.Location = new System.Drawing.Point(0, 0);
            _labelDBHost.Margin = new Padding(0, 0, 4, 0);
            _labelDBHost.Name = "_labelDBHost";
            _labelDBHost.Size = new System.Drawing.Size(100, 24);
            _labelDBHost.TabIndex = 0;
            _labelDBHost.Text = "Server:";
            _labelDBHost.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelPassword
            // 
            _labelPassword.Dock = DockStyle.Fill;
            _labelPassword.Location = new System.Drawing.Point(0, 96);
            _labelPassword.Margin = new Padding(0, 0, 0, 4);
            _labelPassword.Name = "_labelPassword";
            _labelPassword.Size = new System.Drawing.Size(104, 20);
            _labelPassword.TabIndex = 12;
            _labelPassword.Text = "Passwort:";
            _labelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxUser
            // 
            _tableLayoutPanel.SetColumnSpan(_textBoxUser, 4);
            _textBoxUser.DataBindings.Add(new Binding("Text", _bindingSource, "DatabaseUser", true));
            _textBoxUser.Dock = DockStyle.Fill;
            _textBoxUser.Location = new System.Drawing.Point(104, 72);
            _textBoxUser.Margin = new Padding(0);
            _textBoxUser.MaxLength = 16;
            _textBoxUser.Name = "_textBoxUser";
            _textBoxUser.Size = new System.Drawing.Size(314, 20);
            _textBoxUser.TabIndex = 11;
            // 
            // _textBoxDbHost
            // 
            _textBoxDbHost.DataBindings.Add(new Binding("Text", _bindingSource, "Server", true));
            _textBoxDbHost.Dock = DockStyle.Fill;
            _textBoxDbHost.Location = new System.Drawing.Point(104, 0);
            _textBoxDbHost.Margin = new Padding(0);
            _textBoxDbHost.MaxLength = 0;
            _textBoxDbHost.Name = "_textBoxDbHost";
            _textBoxDbHost.Size = new System.Drawing.Size(202, 20);
            _textBoxDbHost.TabIndex = 1;
            _textBoxDbHost.Text = Settings.Default.Server;
            // 
            // _labelUser
            // 
            _labelUser.Dock = DockStyle.Fill;
            _labelUser.Location = new System.Drawing.Point(0, 72);
            _labelUser.Margin = new Padding(0, 0, 0, 4);
            _labelUser.Name = "_labelUser";
            _labelUser.Size = new System.Drawing.Size(104, 20);
            _labelUser.TabIndex = 10;
            _labelUser.Text = "Benutzername:";
            _labelUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelCreationUser
            // 
            _labelCreationUser.AutoSize = true;
            _labelCreationUser.Dock = DockStyle.Fill;
            _labelCreationUser.Location = new System.Drawing.Point(0, 24);
            _labelCreationUser.Margin = new Padding(0, 0, 0, 4);
            _labelCreationUser.Name = "_labelCreationUser";
            _labelCreationUser.Size = new System.Drawing.Size(104, 20);
            _labelCreationUser.TabIndex = 4;
            _labelCreationUser.Text = "Administrator:";
            _labelCreationUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelCreationPassword
            // 
            _labelCreationPassword.AutoSize = true;
            _labelCreationPassword.Dock = DockStyle.Fill;
            _labelCreationPassword.Location = new System.Drawing.Point(0, 48);
            _labelCreationPassword.Margin = new Padding(0, 0, 0, 4);
            _labelCreationPassword.Name = "_labelCreationPassword";
            _labelCreationPassword.Size = new System.Drawing.Size(104, 20);
            _labelCreationPassword.TabIndex = 6;
            _labelCreationPassword.Text = "Passwort:";
            _labelCreationPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // templatesBindingSource
            // 
            templatesBindingSource.DataMember = "Templates";
            templatesBindingSource.DataSource = _bindingSource;
            // 
            // FormCreateDatabase
            // 
            AcceptButton = _buttonOK;
            AcceptOnEnter = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CanAcceptDialog = true;
            CancelButton = _buttonCancel;
            ClientSize = new System.Drawing.Size(434, 256);
            DataBindings.Add(new Binding("CanAcceptDialog", _bindingSource, "CanAccept", true, DataSourceUpdateMode.OnPropertyChanged));
            DataBindings.Add(new Binding("Status", _bindingSource, "Status", true, DataSourceUpdateMode.OnPropertyChanged));
            Name = "FormCreateDatabase";
            Text = "Datenbank anlegen";
            FormClosed += FormCreateDatabase_FormClosed;
            _panelContent.ResumeLayout(false);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ((ISupportInitialize)_bindingSource).EndInit();
            ((ISupportInitialize)templatesBindingSource).EndInit();
            ResumeLayout(false);
        }

        private IContainer components;
        private BindingSource _bindingSource;
        private TableLayoutPanel _tableLayoutPanel;
        private TextBox _textBoxCreationPassword;
        private TextBox _textBoxCreationUser;
        private TextBox _textBoxDatabase;
        private Label _labelPort;
        private Label _labelName;
        private Label _labelDatabase;
        private MaskedTextBox _maskedTextBoxPort;
        private TextBox _textBoxName;
        private TextBox _textBoxPassword;
        private Label _labelDBHost;
        private Label _labelPassword;
        private TextBox _textBoxUser;
        private TextBox _textBoxDbHost;
        private Label _labelUser;
        private Label _labelCreationUser;
        private Label _labelCreationPassword;
        /// <summary>
        /// Bound to the Templates member of _bindingSource, so it follows whichever view model is
        /// current.
        /// </summary>
        private BindingSource templatesBindingSource;

        #endregion Windows-Formular-Designer-generierter Code
    }
}
