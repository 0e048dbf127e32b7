/*
 * Dialog for editing one multiline text, where accepting is allowed only after the user has
 * changed the text box; AccountingText reads and writes that text directly.
 */
using System;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.EditAccountingText
{
    public partial class FormEditAccountingText : FormDialog
    {
        public FormEditAccountingText()
        {
            this.InitializeComponent();

            // Re-checks acceptance on every text change so the dialog state follows the text box.
            _textBox.TextChanged += new EventHandler(this._textBox_TextChanged);
        }

        public string AccountingText
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        protected override void UpdateCanAccept()
        {
            // Acceptance depends on the Modified flag rather than comparing text values.
            if (_textBox.Modified)
                CanAccept(String.Empty);
            else
                CanNotAccept(String.Empty);
        }

        private void _textBox_TextChanged(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }
    }
}
