using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the pages that import from or export to a file: the file name with a button to
    /// choose it (an open dialog for an import, a save dialog for an export, filtered by
    /// FileFilter), the settings of the page in between (_panelSettings, in derived pages often in
    /// _groupBoxSettings) and the buttons below: Execute hands the file on while the page is Ready,
    /// Cancel asks to stop a running task.
    /// </summary>
    public class ControlFileIO : ControlStandard
    {
        protected Button _buttonBrowse;
        protected Button _buttonCancel;
        protected Button _buttonExecute;
        protected GroupBox _groupBoxSettings;
        protected Label _labelFileName;
        protected Panel _panelButtons;
        protected Panel _panelFile;
        protected Panel _panelSettings;
        protected TextBox _textBoxFileName;
        private bool _isImport = true;
        private bool _ready;

        public ControlFileIO()
        {
            _labelFileName = new Label { Name = "_labelFileName", Text = "&Datei:", AutoSize = true, Location = new Point(8, 11) };
            _textBoxFileName = new TextBox { Name = "_textBoxFileName", Location = new Point(96, 8), Width = 380, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right, TabIndex = 0 };
            _buttonBrowse = new Button { Name = "_buttonBrowse", Text = "...", Size = new Size(32, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right, TabIndex = 1 };
            _panelFile = new Panel { Name = "_panelFile", Dock = DockStyle.Top, Height = 40, TabIndex = 0 };
            _panelFile.Controls.AddRange(new Control[] { _labelFileName, _textBoxFileName, _buttonBrowse });
            _panelFile.Layout += (sender, e) =>
            {
                _buttonBrowse.Location = new Point(_panelFile.ClientSize.Width - 40, 7);
                _textBoxFileName.Width = Math.Max(40, _buttonBrowse.Left - 8 - _textBoxFileName.Left);
            };

            _groupBoxSettings = new GroupBox { Name = "_groupBoxSettings", Text = "Einstellungen", Dock = DockStyle.Fill, TabIndex = 0 };
            _panelSettings = new Panel { Name = "_panelSettings", Dock = DockStyle.Fill, Padding = new Padding(8, 0, 8, 0), TabIndex = 1 };
            _panelSettings.Controls.Add(_groupBoxSettings);

            _buttonExecute = new Button { Name = "_buttonExecute", Text = "Exportieren", Size = new Size(96, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, TabIndex = 0 };
            _buttonCancel = new Button { Name = "_buttonCancel", Text = "Abbrechen", Size = new Size(96, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, TabIndex = 1 };
            _panelButtons = new Panel { Name = "_panelButtons", Dock = DockStyle.Bottom, Height = 40, TabIndex = 2 };
            _panelButtons.Controls.AddRange(new Control[] { _buttonExecute, _buttonCancel });
            _panelButtons.Layout += (sender, e) =>
            {
                _buttonCancel.Location = new Point(_panelButtons.ClientSize.Width - 104, _panelButtons.ClientSize.Height - 32);
                _buttonExecute.Location = new Point(_buttonCancel.Left - 104, _buttonCancel.Top);
            };

            Controls.Add(_panelSettings);
            Controls.Add(_panelButtons);
            Controls.Add(_panelFile);

            _textBoxFileName.TextChanged += (sender, e) => FileNameChanged?.Invoke(this, EventArgs.Empty);
            _buttonBrowse.Click += ButtonBrowse_Click;
            _buttonExecute.Click += (sender, e) => Execute?.Invoke(this, new TypedEventArgs<FileInfo>(new FileInfo(FileName)));
            _buttonCancel.Click += (sender, e) => Cancel?.Invoke(this, EventArgs.Empty);
            Ready = false;
        }

        public event EventHandler Cancel;

        public event EventHandler<TypedEventArgs<FileInfo>> Execute;

        public event EventHandler FileNameChanged;

        public event EventHandler SettingChanged;

        public string FileFilter { get; set; }

        public string FileName
        {
            get { return _textBoxFileName.Text; }
            set { _textBoxFileName.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// True for an import (a file to open), false for an export (a file to save).
        /// </summary>
        public bool IsImport
        {
            get { return _isImport; }
            set
            {
                _isImport = value;
                _buttonExecute.Text = value ? "Importieren" : "Exportieren";
            }
        }

        /// <summary>
        /// The page can execute: the execute button is enabled.
        /// </summary>
        public bool Ready
        {
            get { return _ready; }
            set
            {
                _ready = value;
                _buttonExecute.Enabled = value;
            }
        }

        protected void OnSettingChanged()
        {
            SettingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            using (FileDialog dialog = IsImport ? (FileDialog)new OpenFileDialog() : new SaveFileDialog { OverwritePrompt = false })
            {
                dialog.Filter = FileFilter ?? string.Empty;
                dialog.FileName = FileName;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    FileName = dialog.FileName;
                }
            }
        }
    }
}
