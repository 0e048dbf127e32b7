/*
 * A WinForms control for choosing an Allokist .xls file: it parses the file into pages for a
 * PayrollBuilder and shows problems in a read-only text box. Employees and Projects pass straight
 * through to the builder. Each edit of the file name re-parses the file, then UpdateButtons
 * refreshes Ready and the messages. GetPayrolls hands back whatever the builder produces.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.ImportAllokist
{
    public class ControlAllokist : ControlFileIO
    {
        private readonly PayrollBuilder _builder = new PayrollBuilder();
        private System.ComponentModel.IContainer components;
        private TextBox _textBoxErrors;

        public ControlAllokist()
        {
            InitializeComponent();
            UpdateButtons();

            _textBoxFileName.TextChanged += _textBoxFileName_TextChanged;
        }

        public IEnumerable<IInternalAccount> Employees
        {
            get { return _builder.Employees; }
            set { _builder.Employees = value; }
        }

        public IEnumerable<IInternalAccount> Projects
        {
            get { return _builder.Projects; }
            set { _builder.Projects = value; }
        }

        void _textBoxFileName_TextChanged(object sender, EventArgs e)
        {
            // Parsing must come first so that UpdateButtons reads Ready and Errors for the new
            // pages.
            ParseFile();
            UpdateButtons();
        }

        public IEnumerable<Payroll.Lib.Payroll> GetPayrolls()
        {
            return _builder.GetPayrolls();
        }

        private void ParseFile()
        {
            // This is cleared here because UpdateButtons only appends, so text from the previous
            // file would otherwise pile up.
            _textBoxErrors.Text = String.Empty;

            try
            {
                // If no file exists at the name, Pages keeps its previous value.
                if (File.Exists(FileName))
                {
                    _builder.Pages = AllokistParser.Parse(FileName);
                }
            }
            catch (Exception ex)
            {
                // After a failure the builder gets no pages and the exception text is shown.
                _builder.Pages = new AllokistPage[0];
                _textBoxErrors.Text = ex.ToString();
            }
        }

        private void UpdateButtons()
        {
            if (!String.IsNullOrEmpty(_builder.Errors))
            {
                _textBoxErrors.AppendText(_builder.Errors);
            }

            Ready = _builder.Ready;

            // This runs on every file-name change that leaves the builder ready, so the message
            // box can appear repeatedly.
            if (Ready)
            {
                MessageBox.Show(FindForm(), Properties.Resources.SuccessfulInspectionText, Properties.Resources.SuccessfulInspectionCaption);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Ready set to true here is overwritten by the constructor's UpdateButtons call.
        /// </summary>
        private void InitializeComponent()
        {
            _textBoxErrors = new TextBox();
            this._groupBoxSettings.SuspendLayout();
            this._panelSettings.SuspendLayout();
            this._panelFile.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // _groupBoxSettings
            // 
            this._groupBoxSettings.Controls.Add(_textBoxErrors);
            this._groupBoxSettings.Text = "Hinweise";
            // 
            // _textBoxErrors
            // 
            _textBoxErrors.Dock = DockStyle.Fill;
            _textBoxErrors.Location = new System.Drawing.Point(8, 21);
            _textBoxErrors.Multiline = true;
            _textBoxErrors.Name = "_textBoxErrors";
            _textBoxErrors.ReadOnly = true;
            _textBoxErrors.Size = new System.Drawing.Size(571, 130);
            _textBoxErrors.TabIndex = 0;
            // 
            // ControlAllokist
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.FileFilter = "Allokist-Datei|*.xls";
            this.Name = "ControlAllokist";
            this.Ready = true;
            this._groupBoxSettings.ResumeLayout(false);
            this._groupBoxSettings.PerformLayout();
            this._panelSettings.ResumeLayout(false);
            this._panelFile.ResumeLayout(false);
            this._panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
