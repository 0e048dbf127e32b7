using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the pages that read or write a file: the file name with a button that chooses it
    /// (by FileFilter), the settings below it (_groupBoxSettings inside _panelSettings, which the
    /// pages fill) and the buttons to execute and cancel. Execute is offered while the page is
    /// Ready and not Locked; it hands on the chosen file.
    /// </summary>
    public class ControlFileIO : ControlStandard
    {
        protected Button _buttonCancel;
        protected Button _buttonExecute;
        protected Button _buttonSelectFile;
        protected GroupBox _groupBoxSettings;
        protected Label _labelFileName;
        protected Panel _panelAdditionalButtons;
        protected Panel _panelButtons;
        protected Panel _panelFile;
        protected Panel _panelSettings;
        protected TextBox _textBoxFileName;
        private bool _isImport = true;
        private bool _locked;
        private bool _ready;
        private string[] _fileNames = new string[0];

        public ControlFileIO()
        {
            _labelFileName = new Label { Dock = DockStyle.Left, Name = "_labelFileName", Text = "&Datei", Width = 96, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            _textBoxFileName = new TextBox { Dock = DockStyle.Fill, Name = "_textBoxFileName" };
            _buttonSelectFile = new Button { Dock = DockStyle.Right, Name = "_buttonSelectFile", Text = "...", Width = 32 };
            _panelFile = new Panel { Dock = DockStyle.Top, Height = 29, Name = "_panelFile", Padding = new Padding(8, 4, 8, 4) };
            _panelFile.Controls.Add(_textBoxFileName);
            _panelFile.Controls.Add(_buttonSelectFile);
            _panelFile.Controls.Add(_labelFileName);

            _groupBoxSettings = new GroupBox { Dock = DockStyle.Fill, Name = "_groupBoxSettings", Text = "Einstellungen", Padding = new Padding(8) };
            _panelSettings = new Panel { Dock = DockStyle.Fill, Name = "_panelSettings", Padding = new Padding(8, 0, 8, 0) };
            _panelSettings.Controls.Add(_groupBoxSettings);

            _buttonExecute = new Button { Dock = DockStyle.Right, Enabled = false, Name = "_buttonExecute", Text = "&Ausführen", Width = 96 };
            _buttonCancel = new Button { Dock = DockStyle.Right, Enabled = false, Name = "_buttonCancel", Text = "Abbre&chen", Width = 96 };
            _panelAdditionalButtons = new Panel { Dock = DockStyle.Fill, Name = "_panelAdditionalButtons" };
            _panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 32, Name = "_panelButtons", Padding = new Padding(8, 4, 8, 4) };
            _panelButtons.Controls.Add(_panelAdditionalButtons);
            _panelButtons.Controls.Add(_buttonExecute);
            _panelButtons.Controls.Add(_buttonCancel);

            Controls.Add(_panelSettings);
            Controls.Add(_panelButtons);
            Controls.Add(_panelFile);

            _textBoxFileName.TextChanged += TextBoxFileName_TextChanged;
            _buttonSelectFile.Click += ButtonSelectFile_Click;
            _buttonExecute.Click += ButtonExecute_Click;
            _buttonCancel.Click += ButtonCancel_Click;
        }

        public event EventHandler Cancel;

        public event EventHandler<TypedEventArgs<FileInfo>> Execute;

        public event EventHandler FileNameChanged;

        public event EventHandler SettingChanged;

        /// <summary>
        /// The filter of the dialog that chooses the file ("description|pattern").
        /// </summary>
        public string FileFilter { get; set; } = string.Empty;

        /// <summary>
        /// True when the dialog of an import may choose several files (FileNames).
        /// </summary>
        public bool AllowMultiSelect { get; set; }

        /// <summary>
        /// The folder the dialog opens in when no file is chosen yet.
        /// </summary>
        public string InitialDirectory { get; set; } = string.Empty;

        /// <summary>
        /// The files chosen in the dialog; the file name typed in otherwise.
        /// </summary>
        public IEnumerable<string> FileNames => _fileNames.Length > 0 ? _fileNames : new[] { FileName };

        /// <summary>
        /// The width of the first column (the caption of the file).
        /// </summary>
        public float WidthFristColumn
        {
            get { return _labelFileName.Width; }
            set { _labelFileName.Width = (int)value; }
        }

        /// <summary>
        /// Whether the work that runs may be cancelled (the cancel button is offered).
        /// </summary>
        public bool CanCancel
        {
            get { return _buttonCancel.Enabled; }
            set { _buttonCancel.Enabled = value; }
        }

        public string FileName
        {
            get { return _textBoxFileName.Text; }
            set { _textBoxFileName.Text = value; }
        }

        /// <summary>
        /// True for an import (a file to open), false for an export (a file to save).
        /// </summary>
        public bool IsImport
        {
            get { return _isImport; }
            set { _isImport = value; }
        }

        /// <summary>
        /// While locked (the page's work runs) the file and the settings can't be changed and only
        /// the cancel button is offered.
        /// </summary>
        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
                _panelFile.Enabled = !value;
                _panelSettings.Enabled = !value;
                _buttonCancel.Enabled = value;
                UpdateButtons();
            }
        }

        /// <summary>
        /// True when the settings allow to execute.
        /// </summary>
        public bool Ready
        {
            get { return _ready; }
            set
            {
                _ready = value;
                UpdateButtons();
            }
        }

        protected virtual void OnSettingChanged()
        {
            SettingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Cancel?.Invoke(this, EventArgs.Empty);
        }

        private void ButtonExecute_Click(object sender, EventArgs e)
        {
            Execute?.Invoke(this, new TypedEventArgs<FileInfo>(new FileInfo(FileName.Trim())));
        }

        private void ButtonSelectFile_Click(object sender, EventArgs e)
        {
            using (FileDialog dialog = IsImport ? (FileDialog)new OpenFileDialog { CheckFileExists = false } : new SaveFileDialog { OverwritePrompt = false })
            {
                dialog.Filter = FileFilter ?? string.Empty;
                dialog.FileName = FileName;
                dialog.InitialDirectory = InitialDirectory ?? string.Empty;
                if (dialog is OpenFileDialog openFileDialog)
                {
                    openFileDialog.Multiselect = AllowMultiSelect;
                }
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    FileName = dialog.FileName;
                    _fileNames = dialog.FileNames;
                }
            }
        }

        private void TextBoxFileName_TextChanged(object sender, EventArgs e)
        {
            _fileNames = new string[0];
            FileNameChanged?.Invoke(this, EventArgs.Empty);
            // The file of an import is one of its settings; the file name of an export follows
            // its settings (379 suggests it when they change) and is no setting itself.
            if (IsImport)
            {
                OnSettingChanged();
            }
        }

        private void UpdateButtons()
        {
            _buttonExecute.Enabled = _ready && !_locked;
        }
    }
}
