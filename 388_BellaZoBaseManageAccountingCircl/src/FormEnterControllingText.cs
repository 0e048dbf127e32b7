using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ManageAccountingCircleControlling
{
    /// <summary>
    /// Asks for the text of a review (Prüfvermerk) that is added to the memo of the circles
    /// marked as not successfully checked; its length is limited to what still fits the memo.
    /// </summary>
    public partial class FormEnterControllingText : FormDialog
    {
        public FormEnterControllingText()
        {
            this.InitializeComponent();
        }

        public string ControllingText
        {
            get { return _textBox.Text; }
        }

        public void SetTtextMaxLength(int maxLength)
        {
            _textBox.MaxLength = maxLength;
        }
    }
}
