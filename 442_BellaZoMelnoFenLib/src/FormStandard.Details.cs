namespace BellaZo.MelnoFen.Lib
{
    public partial class FormStandard
    {
        private string _details = string.Empty;

        /// <summary>
        /// A detail of what the window shows (e.g. its mode), shown after its caption in the title:
        /// "Buchungserfassung - Entwurf". Empty shows the caption alone.
        /// </summary>
        public string Details
        {
            get { return _details; }
            set
            {
                var caption = Text ?? string.Empty;
                if (_details.Length > 0 && caption.EndsWith(" - " + _details))
                {
                    caption = caption.Substring(0, caption.Length - _details.Length - 3);
                }
                _details = value ?? string.Empty;
                Text = _details.Length > 0 ? caption + " - " + _details : caption;
            }
        }
    }
}
