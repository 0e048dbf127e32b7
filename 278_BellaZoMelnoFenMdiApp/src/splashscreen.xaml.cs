/*
 * Shows one splash window whose image, progress value, status text and colors are set from
 * outside, usually through the static Singleton property.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace BellaZo.MelnoFen.MdiApp
{
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            // Only one instance may exist, so a second construction throws while Singleton still
            // refers to an earlier window.
            if(Singleton!=null)
            {
                throw new InvalidOperationException("Es kann nur ein Splashscreen gestartet werden.");
            }
            Singleton = this;

            InitializeComponent();
        }

        /// <summary>
        /// Both color properties pass straight through to the progress bar control, which
        /// InitializeComponent creates in the constructor.
        /// </summary>
        public System.Windows.Media.Color ProgressBarColor
        {
            set
            {
                this._progressBar.ForegroundColor = value;
            }
            get { return _progressBar.ForegroundColor; }
        }

        public System.Windows.Media.Color ProgressTextColor
        {
            set
            {
                this._progressBar.TextColor = value;
            }
            get { return _progressBar.TextColor; }
        }
        public static SplashScreen Singleton { get; private set; }
 
        public void SetImage(System.Drawing.Image image)
        {
            // The System.Drawing image is encoded as PNG into memory so WPF can decode it as a
            // BitmapImage.
            MemoryStream memory = new MemoryStream();
            image.Save(memory, System.Drawing.Imaging.ImageFormat.Png);

            BitmapImage source = new BitmapImage();
            source.BeginInit();
            source.StreamSource = memory;
            source.CreateOptions = BitmapCreateOptions.PreservePixelFormat;//necessary to avoid the "The image file cannot be decoded" error
            source.EndInit();
            _image.Source = source;
            // The element is sized to the bitmap's pixel width and height, read as
            // device-independent units.
            _image.Width = image.Width;
            _image.Height = image.Height;
        }

        public void SetProgress(int progress, string status)
        {
            _progressBar.Value = progress;
            _progressBar.Text = status;
        }
    }
}
