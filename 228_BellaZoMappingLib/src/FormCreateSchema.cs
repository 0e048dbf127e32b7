/*
 * Collects the number, name, description, optional template file path and client for a new schema
 * in a dialog, and enables accepting only when the input passes validation. Callers hand in the
 * existing schemas and the selectable clients through the two AddRange overloads before the form
 * loads, because the Load handler uses those schemas to suggest a number. After that, every edit
 * in the number/name/description control or in the template box reruns UpdateCanAccept, which sets
 * the status text and the accept state. The status strings are public fields that the caller must
 * fill in.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Mapping.Lib
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class FormCreateSchema<TSchema> : FormDialog where TSchema : IUserDeletableObject, INumberNameDescriptionObject
    {
        /// <summary>
        /// StatusNumberCollision is used as a format string: {0} receives the entered number and
        /// {1} the schema that already holds it.
        /// </summary>
        public string StatusEnterName;
        public string StatusEnterNumber;
        public string StatusNumberCollision;
        public string StatusReady;
        public string StatusTemplateNotExists;

        /// <summary>
        /// Filled only by AddRange; it is the pool that the collision check and the number
        /// suggestion look into, always through Available().
        /// </summary>
        private readonly List<TSchema> _schemas = new List<TSchema>();

        public FormCreateSchema()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The cast assumes that the combo box holds only IMandatoryClient items, which AddRange
        /// guarantees.
        /// </summary>
        public IMandatoryClient SchemaClient { get { return (IMandatoryClient)this._comboBoxClients.Selected; } }

        public string SchemaDescription
        {
            get { return this._controlNumberNameDescription.DisplayDescription; }
        }

        public string SchemaName
        {
            get { return this._controlNumberNameDescription.DisplayName; }
        }

        public string SchemaNumber
        {
            get { return this._controlNumberNameDescription.DisplayNumber; }
            set { this._controlNumberNameDescription.DisplayNumber = value; }
        }

        public string SchemaTemplate
        {
            // Trimmed, so a path padded with spaces is validated and returned without them.
            get { return this._controlButtonTextBoxTemplate.TextBoxText.Trim(); }
            set { this._controlButtonTextBoxTemplate.TextBoxText = value; }
        }

        protected override void UpdateCanAccept()
        {
            // Checks run in a fixed order and stop at the first failure, so only one status
            // message shows: number missing, number taken, name missing, template invalid.
            if (string.IsNullOrWhiteSpace(this.SchemaNumber))
            {
                this.CanNotAccept(this.StatusEnterNumber);
                return;
            }

            // Only schemas returned by Available() count as taken, so other schemas in the list
            // never block a number.
            if (this._schemas.Available().IsOccupied(this.SchemaNumber))
            {
                var collision = this._schemas.Available().ByNumber(this.SchemaNumber);
                this.CanNotAccept(string.Format(this.StatusNumberCollision, this.SchemaNumber, collision));
                return;
            }

            if (string.IsNullOrWhiteSpace(this.SchemaName))
            {
                this.CanNotAccept(this.StatusEnterName);
                return;
            }

            // An empty template is allowed; a non-empty one must pass Util.IsFilePath.
            if (!string.IsNullOrWhiteSpace(this.SchemaTemplate) && !BellaZo.MelnoFen.Lib.Util.IsFilePath(this.SchemaTemplate))
            {
                this.CanNotAccept(this.StatusTemplateNotExists);
                return;
            }

            this.CanAccept(this.StatusReady);
        }

        private void _controlButtonTextBoxTemplate_ButtonClick(object sender, EventArgs e)
        {
            if (this._openFileDialogTemplate.ShowDialog() == DialogResult.OK)
            {
                this.SchemaTemplate = this._openFileDialogTemplate.FileName;
            }
        }

        private void _controlButtonTextBoxTemplate_Changed(object sender, EventArgs e)
        {
            this.UpdateCanAccept();
        }

        private void _controlNumberNameDescription_Changed(object sender, EventArgs e)
        {
            this.UpdateCanAccept();
        }

        private void FormCreateRowSchema_Load(object sender, EventArgs e)
        {
            // Suggest before validating, so the first status reflects the proposed number rather
            // than the blank " " set in InitializeComponent.
            this.SuggestNumber();
            this.UpdateCanAccept();
        }

        [AddData(AddDataEnum.OneToOne)]
        public void AddRange(IEnumerable<TSchema> schemas)
        {
            this._schemas.AddRange(schemas);
        }

        [AddData(AddDataEnum.OneToOne)]
        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            this._comboBoxClients.Add(mandatoryClients);
        }

        /// <summary>
        /// Overwrites whatever number is currently shown, and it runs only from the Load handler.
        /// </summary>
        private void SuggestNumber()
        {
            this.SchemaNumber = BellaZo.MelnoFen.Lib.Util.NextNumber<TSchema>(this._schemas.Available());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._openFileDialogTemplate = new System.Windows.Forms.OpenFileDialog();
            this._labelTemplate = new System.Windows.Forms.Label();
            this._labelClient = new System.Windows.Forms.Label();
            this._comboBoxClients = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._controlButtonTextBoxTemplate = new BellaZo.Base.Lib.ControlButtonTextBox();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            this._panelButtons.Location = new System.Drawing.Point(0, 144);
            this._panelContent.Controls.Add(this._tableLayoutPanel);
            this._panelContent.Size = new System.Drawing.Size(434, 144);
            this._labelTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelTemplate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._labelTemplate.Location = new System.Drawing.Point(0, 72);
            this._labelTemplate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelTemplate.Name = "_labelTemplate";
            this._labelTemplate.Size = new System.Drawing.Size(104, 20);
            this._labelTemplate.TabIndex = 1;
            this._labelTemplate.Text = "&Vorlage:";
            this._labelTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._labelClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelClient.Location = new System.Drawing.Point(0, 96);
            this._labelClient.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelClient.Name = "_labelClient";
            this._labelClient.Size = new System.Drawing.Size(104, 20);
            this._labelClient.TabIndex = 3;
            this._labelClient.Text = "Mandant";
            this._labelClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._comboBoxClients.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxClients.Location = new System.Drawing.Point(104, 96);
            this._comboBoxClients.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxClients.MinDropDownWidth = 200;
            this._comboBoxClients.Name = "_comboBoxClients";
            this._comboBoxClients.SelectedIndex = -1;
            this._comboBoxClients.Size = new System.Drawing.Size(314, 24);
            this._comboBoxClients.TabIndex = 4;
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._tableLayoutPanel.SetColumnSpan(this._controlNumberNameDescription, 2);
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.DisplayNumber = " ";
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._tableLayoutPanel.SetRowSpan(this._controlNumberNameDescription, 3);
            this._controlNumberNameDescription.Size = new System.Drawing.Size(418, 72);
            this._controlNumberNameDescription.TabIndex = 0;
            this._controlNumberNameDescription.UseEnterAsTab = false;
            this._controlNumberNameDescription.Changed += new System.EventHandler(this._controlNumberNameDescription_Changed);
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Controls.Add(this._controlNumberNameDescription, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._labelTemplate, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._labelClient, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._comboBoxClients, 1, 4);
            this._tableLayoutPanel.Controls.Add(this._controlButtonTextBoxTemplate, 1, 3);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 6;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(418, 120);
            this._tableLayoutPanel.TabIndex = 1;
            this._controlButtonTextBoxTemplate.AutoCreateMenuForContext = false;
            this._controlButtonTextBoxTemplate.ContextMain = null;
            this._controlButtonTextBoxTemplate.DefaultContextMenuStrip = null;
            this._controlButtonTextBoxTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlButtonTextBoxTemplate.Location = new System.Drawing.Point(104, 72);
            this._controlButtonTextBoxTemplate.Margin = new System.Windows.Forms.Padding(0);
            this._controlButtonTextBoxTemplate.Name = "_controlButtonTextBoxTemplate";
            this._controlButtonTextBoxTemplate.Size = new System.Drawing.Size(314, 24);
            this._controlButtonTextBoxTemplate.TabIndex = 2;
            this._controlButtonTextBoxTemplate.TextBoxReadOnly = false;
            this._controlButtonTextBoxTemplate.TextBoxText = "";
            this._controlButtonTextBoxTemplate.ButtonClick += new System.EventHandler(this._controlButtonTextBoxTemplate_ButtonClick);
            this._controlButtonTextBoxTemplate.Changed += new System.EventHandler(this._controlButtonTextBoxTemplate_Changed);
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(434, 206);
            this.Name = "FormCreateSchema";
            this.Load += new System.EventHandler(this.FormCreateRowSchema_Load);
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _labelTemplate;
        private System.Windows.Forms.Label _labelClient;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxClients;
        private System.Windows.Forms.OpenFileDialog _openFileDialogTemplate;
        private TableLayoutPanel _tableLayoutPanel;
        private ControlNumberNameDescription _controlNumberNameDescription;
        private ControlButtonTextBox _controlButtonTextBoxTemplate;
    }
}
