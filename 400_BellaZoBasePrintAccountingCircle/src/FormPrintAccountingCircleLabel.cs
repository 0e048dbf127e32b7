/*
 * Dialog that picks one of two label templates and sets whether to ask after each posting. The
 * combo box entries and _templates share their order, so the selected index picks the resource
 * name whose bytes the Label property loads. UpdateCanAccept runs on every selection change and
 * accepts only when those bytes exist. The ask option is read from user settings when the dialog
 * is built and written back only when it closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.Base.PrintAccountingCircleLabel.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.PrintAccountingCircleLabel
{
    /// <summary>
    /// Wählt die Etikettenvorlage, auf die ein Buchungsetikett gedruckt wird, und ob nach jeder
    /// Buchung nach einem Etikett gefragt wird.
    /// </summary>
    public sealed class FormPrintAccountingCircleLabel : FormDialog
    {
        /// <summary>
        /// The label files of the templates, in the order of the choices.
        /// </summary>
        private static readonly string[] _templates = { "Template_99010", "Template_99012" };

        private ComboBox _comboBoxTemplate;
        private CheckBox _checkBoxAsk;
        private Label _labelTemplate;

        public FormPrintAccountingCircleLabel()
        {
            InitializeComponent();

            // Keep these entries in the same order and number as _templates, because Label indexes
            // that array with SelectedIndex.
            _comboBoxTemplate.Items.AddRange(new object[]
            {
                "Dymo 99010 (Adressetikett 28 x 89 mm)",
                "Dymo 99012 (Adressetikett 36 x 89 mm)"
            });
            _checkBoxAsk.Checked = Settings.Default.Ask;
        }

        /// <summary>
        /// Die gewählte Etikettenvorlage (Dymo-Etikettendatei), null ohne Wahl.
        /// </summary>
        public byte[] Label
        {
            get
            {
                var index = _comboBoxTemplate.SelectedIndex;
                // Also returns null when the resource is missing or is not a byte array, which
                // UpdateCanAccept reports with its own status.
                return index < 0 ? null : Resources.ResourceManager.GetObject(_templates[index], Resources.Culture) as byte[];
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Any other result leaves the stored setting unchanged.
            if (DialogResult == DialogResult.OK)
            {
                Settings.Default.Ask = _checkBoxAsk.Checked;
                Settings.Default.Save();
            }

            base.OnFormClosed(e);
        }

        protected override void UpdateCanAccept()
        {
            if (_comboBoxTemplate.SelectedItem == null)
                CanNotAccept(Resources.StatusSelectTemplate);
            else if (Label == null)
                CanNotAccept(Resources.StatusTemplateNotExists);
            else
                CanAccept(Resources.StatusReady);
        }

        private void _comboBoxTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        private void InitializeComponent()
        {
            _labelTemplate = new Label();
            _comboBoxTemplate = new ComboBox();
            _checkBoxAsk = new CheckBox();
            _panelContent.SuspendLayout();
            SuspendLayout();
            // 
            // _panelContent
            // 
            _panelContent.Controls.Add(_checkBoxAsk);
            _panelContent.Controls.Add(_comboBoxTemplate);
            _panelContent.Controls.Add(_labelTemplate);
            // 
            // _labelTemplate
            // 
            _labelTemplate.Location = new Point(8, 19);
            _labelTemplate.Name = "_labelTemplate";
            _labelTemplate.Size = new Size(96, 20);
            _labelTemplate.TabIndex = 0;
            _labelTemplate.Text = "&Vorlage:";
            // 
            // _comboBoxTemplate
            // 
            _comboBoxTemplate.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxTemplate.Location = new Point(104, 16);
            _comboBoxTemplate.Name = "_comboBoxTemplate";
            _comboBoxTemplate.Size = new Size(280, 21);
            _comboBoxTemplate.TabIndex = 1;
            _comboBoxTemplate.SelectedIndexChanged += new EventHandler(_comboBoxTemplate_SelectedIndexChanged);
            // 
            // _checkBoxAsk
            // 
            _checkBoxAsk.Location = new Point(104, 48);
            _checkBoxAsk.Name = "_checkBoxAsk";
            _checkBoxAsk.Size = new Size(280, 20);
            _checkBoxAsk.TabIndex = 2;
            _checkBoxAsk.Text = "Nach jeder &Buchung fragen";
            // 
            // FormPrintAccountingCircleLabel
            // 
            AutoScaleBaseSize = new Size(5, 13);
            ClientSize = new Size(400, 150);
            Icon = Resources.MainIcon;
            Name = "FormPrintAccountingCircleLabel";
            Text = "Buchungsetikett drucken";
            _panelContent.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
