namespace BellaZo.MelnoFen.Lib
{
    public partial class FormStandard
    {
        private string _formNameAddOn = string.Empty;

        /// <summary>
        /// An addition to the window's name for a mode of the window (e.g. ".Draft"), so that the
        /// settings stored under its name are kept apart for that mode.
        /// </summary>
        public string FormNameAddOn
        {
            get { return _formNameAddOn; }
            set
            {
                var name = Name ?? string.Empty;
                if (_formNameAddOn.Length > 0 && name.EndsWith(_formNameAddOn))
                {
                    name = name.Substring(0, name.Length - _formNameAddOn.Length);
                }
                _formNameAddOn = value ?? string.Empty;
                Name = name + _formNameAddOn;
            }
        }
    }
}
