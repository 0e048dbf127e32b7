/*
 * Wraps a progress bar and a label as one control, passing its colour, caption and progress
 * properties straight through to those two inner elements.
 */
namespace BellaZo.MelnoFen.MdiApp
{
    /// <summary>
    /// Interaction logic for LabeledProgressBar.xaml
    /// </summary>
    public partial class LabeledProgressBar
    {
        public LabeledProgressBar()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Each set installs a new solid brush, so the next get returns exactly that colour.
        /// </summary>
        public System.Windows.Media.Color ForegroundColor
        {
            get
            {
                // Throws InvalidCastException if Foreground holds any other brush type.
                System.Windows.Media.SolidColorBrush brush = (System.Windows.Media.SolidColorBrush)this._progressBar.Foreground;
                return brush.Color;
            }
            set
            {
                this._progressBar.Foreground = new System.Windows.Media.SolidColorBrush(value);
            }
        }

        public string Text
        {
            get
            {
                // Null Content reads back as null; non-string Content makes the cast throw.
                return (string)this._label.Content;
            }
            set
            {
                this._label.Content = value;
            }
        }

        public System.Windows.Media.Color TextColor
        {
            get
            {
                // Like ForegroundColor, this only reads back a solid brush.
                System.Windows.Media.SolidColorBrush brush = (System.Windows.Media.SolidColorBrush)this._label.Foreground;
                return brush.Color;
            }
            set
            {
                this._label.Foreground = new System.Windows.Media.SolidColorBrush(value);
            }
        }

        public double Value
        {
            get
            {
                // No clamping here; the inner bar's Minimum and Maximum coercion applies.
                return this._progressBar.Value;
            }
            set
            {
                this._progressBar.Value = value;
            }
        }
    }
}
