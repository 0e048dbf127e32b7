/*
 * A resizable tool window that shows a read-only, multiline hint text; Set fills it, and the close
 * button, also the cancel button for Escape, closes the window.
 */
using System.Drawing;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.EnterAccountingCircle
{
    /// <summary>
    /// Shows the accounting hint of the circle taken into the booking form (for instance a note
    /// of the document it was booked from) in a window of its own, beside the booking form.
    /// </summary>
    public class FormShowAccountingHint : Form
    {
        private Button _buttonClose;
        private TextBox _textBoxHint;

        public FormShowAccountingHint()
        {
            InitializeComponent();
        }

        public void Set(string accountingHint)
        {
            // Null is rejected; an empty string gives an empty box.
            Condition.ArgumentIsNotNull(accountingHint, nameof(accountingHint));
            _textBoxHint.Text = accountingHint;
            // Puts the caret at the start with nothing selected.
            _textBoxHint.Select(0, 0);
        }

        private void ButtonClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            _textBoxHint = new TextBox();
            _buttonClose = new Button();
            SuspendLayout();
            // 
            // _textBoxHint
            // 
            _textBoxHint.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _textBoxHint.BackColor = SystemColors.Info;
            _textBoxHint.Location = new Point(12, 12);
            _textBoxHint.Multiline = true;
            _textBoxHint.Name = "_textBoxHint";
            _textBoxHint.ReadOnly = true;
            _textBoxHint.ScrollBars = ScrollBars.Vertical;
            _textBoxHint.Size = new Size(360, 158);
            _textBoxHint.TabIndex = 1;
            // 
            // _buttonClose
            // 
            _buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _buttonClose.DialogResult = DialogResult.Cancel;
            _buttonClose.Location = new Point(297, 176);
            _buttonClose.Name = "_buttonClose";
            _buttonClose.Size = new Size(75, 23);
            _buttonClose.TabIndex = 0;
            _buttonClose.Text = "Schließen";
            _buttonClose.UseVisualStyleBackColor = true;
            _buttonClose.Click += ButtonClose_Click;
            // 
            // FormShowAccountingHint
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = _buttonClose;
            ClientSize = new Size(384, 211);
            Controls.Add(_textBoxHint);
            Controls.Add(_buttonClose);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "FormShowAccountingHint";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Buchungshinweis";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
