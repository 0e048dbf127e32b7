/*
 * A dialog that lets the user pick an invoice template, either the default or a chosen .frx file,
 * and choose whether to add a tag for automatic letter dispatch. The filename box is bound to the
 * TemplateRechnung setting and updates it whenever its text changes. The setting is saved when the
 * form closes. The designer button does not open anything itself; it raises DemandDesigner for the
 * caller to handle.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ZennoVel.CreateInvoice
{
	public class FormDialogCreateInvoice : FormDialog
	{
	    private IContainer components;
		private GroupBox _groupBox;
	    private RadioButton _radioButtonDefault;
	    private Button _buttonOther;
	    private TextBox _textBoxOther;
		private RadioButton _radioButtonOther;
		private Button _buttonDesigner;
		private OpenFileDialog _openFileDialog;
	    private CheckBox _checkBoxIncludeTag;

	    /// <summary>
	    /// Raised through StartDesigner and OnDemandDesigner when the designer button is clicked;
	    /// with no subscriber the click does nothing.
	    /// </summary>
	    public event EventHandler DemandDesigner;

	    #region Constructor

		public FormDialogCreateInvoice()
		{
		    InitializeComponent();
		}

	    #endregion

	    #region Properties

	    public bool DefaultFile
	    {
	        get { return _radioButtonDefault.Checked; }
	        set { _radioButtonDefault.Checked = value; }
	    }

	    /// <summary>
	    /// Because of the binding set up in InitializeComponent, assigning this also changes the
	    /// TemplateRechnung setting.
	    /// </summary>
	    public string Filename
	    {
	        get { return _textBoxOther.Text; }
	        set
	        {
	            _textBoxOther.Text = value;
	        }
	    }

        public bool IncludeTag => _checkBoxIncludeTag.Checked;

	    #endregion

        #region Protected Methods

	    protected override void UpdateCanAccept()
	    {
	        base.CanAccept(string.Empty);
	    }

        #endregion 

        #region Print

	    private void OnDemandDesigner( EventArgs e )
	    {
	        if (DemandDesigner != null)
	            DemandDesigner(this, e);
	    }

        #endregion
        #region Private Methods

	    private void _buttonDesigner_Click(object sender, EventArgs e)
	    {
	        StartDesigner();
	    }

	    private void _buttonOther_Click(object sender, EventArgs e)
	    {
	        // An existing file opens the picker in its folder with its name preselected, and an
	        // existing directory opens it there. Any other text leaves the dialog's previous
	        // settings.
	        if (File.Exists (_textBoxOther.Text))
	        {
	            FileInfo fileInfo = new FileInfo(_textBoxOther.Text);
	            _openFileDialog.InitialDirectory = fileInfo.Directory.FullName;
	            _openFileDialog.FileName = fileInfo.Name;
	        
	        }
            else if (Directory.Exists (_textBoxOther.Text))
            {
                _openFileDialog.InitialDirectory = _textBoxOther.Text;
            }

            // Only OK replaces the text, so cancelling keeps the old path.
            if (_openFileDialog.ShowDialog() == DialogResult.OK)
            {
                _textBoxOther.Text = _openFileDialog.FileName;
            }
        }

	    private void FormDialogCreateInvoice_FormClosed(object sender, FormClosedEventArgs e)
	    {
	        // Persists the template path that the binding wrote into the settings, so the dialog
	        // shows it again next time.
	        ZennoVel.CreateInvoice.Properties.Settings.Default.Save();
	    }

        #endregion

        #region Private Methods

        private void StartDesigner()
	    {
            OnDemandDesigner(EventArgs.Empty);
        }

        #endregion

        #region Disposing

        protected override void Dispose(bool disposing)
	    {
	        if (disposing && components != null)
	        {
	            components.Dispose();
	        }
	        base.Dispose(disposing);
	    }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
		{
		    this._groupBox = new System.Windows.Forms.GroupBox();
		    this._checkBoxIncludeTag = new System.Windows.Forms.CheckBox();
		    this._buttonDesigner = new System.Windows.Forms.Button();
		    this._radioButtonDefault = new System.Windows.Forms.RadioButton();
		    this._buttonOther = new System.Windows.Forms.Button();
		    this._textBoxOther = new System.Windows.Forms.TextBox();
		    this._radioButtonOther = new System.Windows.Forms.RadioButton();
		    this._openFileDialog = new System.Windows.Forms.OpenFileDialog();
		    this._panelContent.SuspendLayout();
		    this._groupBox.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // _panelButtons
		    // 
		    this._panelButtons.Location = new System.Drawing.Point(0, 181);
		    // 
		    // _panelContent
		    // 
		    this._panelContent.Controls.Add(this._groupBox);
		    this._panelContent.Size = new System.Drawing.Size(434, 181);
		    // 
		    // _groupBox
		    // 
		    this._groupBox.Controls.Add(this._checkBoxIncludeTag);
		    this._groupBox.Controls.Add(this._buttonDesigner);
		    this._groupBox.Controls.Add(this._radioButtonDefault);
		    this._groupBox.Controls.Add(this._buttonOther);
		    this._groupBox.Controls.Add(this._textBoxOther);
		    this._groupBox.Controls.Add(this._radioButtonOther);
		    this._groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
		    this._groupBox.Location = new System.Drawing.Point(8, 16);
		    this._groupBox.Name = "_groupBox";
		    this._groupBox.Size = new System.Drawing.Size(418, 157);
		    this._groupBox.TabIndex = 1;
		    this._groupBox.TabStop = false;
		    this._groupBox.Text = "Vorlage";
		    // 
		    // _checkBoxIncludeTag
		    // 
		    this._checkBoxIncludeTag.AutoSize = true;
		    this._checkBoxIncludeTag.Dock = System.Windows.Forms.DockStyle.Bottom;
		    this._checkBoxIncludeTag.Location = new System.Drawing.Point(3, 129);
		    this._checkBoxIncludeTag.Name = "_checkBoxIncludeTag";
		    this._checkBoxIncludeTag.Padding = new System.Windows.Forms.Padding(12, 0, 0, 8);
		    this._checkBoxIncludeTag.Size = new System.Drawing.Size(412, 25);
		    this._checkBoxIncludeTag.TabIndex = 7;
		    this._checkBoxIncludeTag.Text = "Markierung für automatischen Briefversand erstellen";
		    this._checkBoxIncludeTag.UseVisualStyleBackColor = true;
		    // 
		    // _buttonDesigner
		    // 
		    this._buttonDesigner.Location = new System.Drawing.Point(126, 72);
		    this._buttonDesigner.Name = "_buttonDesigner";
		    this._buttonDesigner.Size = new System.Drawing.Size(256, 23);
		    this._buttonDesigner.TabIndex = 6;
		    this._buttonDesigner.Text = "Designer starten";
		    this._buttonDesigner.UseVisualStyleBackColor = true;
		    this._buttonDesigner.Click += new System.EventHandler(this._buttonDesigner_Click);
		    // 
		    // _radioButtonDefault
		    // 
		    this._radioButtonDefault.AutoSize = true;
		    this._radioButtonDefault.Location = new System.Drawing.Point(16, 24);
		    this._radioButtonDefault.Name = "_radioButtonDefault";
		    this._radioButtonDefault.Size = new System.Drawing.Size(68, 17);
		    this._radioButtonDefault.TabIndex = 1;
		    this._radioButtonDefault.TabStop = true;
		    this._radioButtonDefault.Text = "Standard";
		    this._radioButtonDefault.UseVisualStyleBackColor = true;
		    // 
		    // _buttonOther
		    // 
		    this._buttonOther.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		    this._buttonOther.Location = new System.Drawing.Point(388, 46);
		    this._buttonOther.Name = "_buttonOther";
		    this._buttonOther.Size = new System.Drawing.Size(24, 20);
		    this._buttonOther.TabIndex = 5;
		    this._buttonOther.Text = "...";
		    this._buttonOther.UseVisualStyleBackColor = true;
		    this._buttonOther.Click += new System.EventHandler(this._buttonOther_Click);
		    // 
		    // _textBoxOther
		    // 
		    this._textBoxOther.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::BellaZo.ZennoVel.CreateInvoice.Properties.Settings.Default, "TemplateRechnung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
		    this._textBoxOther.Location = new System.Drawing.Point(126, 46);
		    this._textBoxOther.Name = "_textBoxOther";
		    this._textBoxOther.Size = new System.Drawing.Size(256, 20);
		    this._textBoxOther.TabIndex = 4;
		    this._textBoxOther.Text = global::BellaZo.ZennoVel.CreateInvoice.Properties.Settings.Default.TemplateRechnung;
		    // 
		    // _radioButtonOther
		    // 
		    this._radioButtonOther.Location = new System.Drawing.Point(16, 47);
		    this._radioButtonOther.Name = "_radioButtonOther";
		    this._radioButtonOther.Size = new System.Drawing.Size(104, 17);
		    this._radioButtonOther.TabIndex = 3;
		    this._radioButtonOther.Text = "Andere Vorlage:";
		    this._radioButtonOther.UseVisualStyleBackColor = true;
		    // 
		    // _openFileDialog
		    // 
		    this._openFileDialog.FileName = "_openFileDialog";
		    this._openFileDialog.Filter = "Vorlagen|*.frx";
		    // 
		    // FormDialogCreateInvoice
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.ClientSize = new System.Drawing.Size(434, 243);
		    this.Name = "FormDialogCreateInvoice";
		    this.Text = "Beleg erstellen...";
		    this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormDialogCreateInvoice_FormClosed);
		    this._panelContent.ResumeLayout(false);
		    this._groupBox.ResumeLayout(false);
		    this._groupBox.PerformLayout();
		    this.ResumeLayout(false);

		}
		#endregion
    }
}
